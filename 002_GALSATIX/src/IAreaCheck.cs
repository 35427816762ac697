/// <summary>
/// A level's area check, handed to InGamingControl when the level starts; it listens for the
/// events it checks once registered.
/// </summary>
public interface IAreaCheck
{
    void RegisterEvent();
}
