/// <summary>
/// Guide step marks (Table_Guide.iExtraMark) that the race controls test with GuideStatic.IsGuideMark.
/// </summary>
public static class GuideConfig
{
    public const int Mark_TestAppear_25 = 25;   //行李箱
    public const int Mark_TestAppear_28 = 28;   //并车
    public const int Mark_TestAppear_42 = 42;
    public const int Mark_TestAppear_43 = 43;
    public const int Mark_TestAppear_44 = 44;
    public const int Mark_TestAppear_45 = 45;
}
