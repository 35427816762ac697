/// <summary>
/// State values of the loading dialog (UIPublicManager.OpenDialogLoading, UITipFrame).
/// </summary>
public static class Loading_CountDown
{
    /// <summary>
    /// Blocks input with no background, the plain wait.
    /// </summary>
    public const int NO_TIME = 0;
}
