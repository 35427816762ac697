namespace GALSATIX
{
    /// <summary>
    /// Base of the track triggers that a sensor (GALSATIXSensorBase.Notify) is told about.
    /// </summary>
    public class GALSATIXTriggerBase : GALSATIXBaseItem
    {
    }
}
