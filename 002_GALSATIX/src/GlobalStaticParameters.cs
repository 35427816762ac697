/// <summary>
/// Values shared across modules.
/// </summary>
public class GlobalStaticParameters
{
    /// <summary>
    /// Guide steps that GuideStatic.CallBackAfterSave returns (a row's extra mark).
    /// </summary>
    public enum GuideStep
    {
        Step_UnLock = 48,
    }
}
