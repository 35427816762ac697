/// <summary>
/// A task that UpdateComponentManager steps once a frame while it is added.
/// </summary>
public interface UpdateComponent
{
    void update(float deltaTime, float fixedDeltaTime, float realDeltaTime);
}
