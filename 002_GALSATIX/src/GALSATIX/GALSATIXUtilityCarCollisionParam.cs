namespace GALSATIX
{
    public class GALSATIXUtilityCarCollisionParam : EventManager.EventParamInterface
    {
    }
}
