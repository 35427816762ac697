/// <summary>
/// Kind of effect component on a car model.
/// </summary>
public enum eCarComponentType
{
    Flare,
    ChimneySmokeParticle,
}
