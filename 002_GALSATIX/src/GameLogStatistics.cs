/// <summary>
/// Reads GlobalUI.IsNeedStatistics once, statically; Login returns immediately when it is false.
/// </summary>
public class GameLogStatistics
{
    
    private static bool isNeed;

    static GameLogStatistics()
    {
        isNeed = GlobalUI.IsNeedStatistics();
    }
    
    public static void Login()
    {
        if(!isNeed)
        {
            return;
        }
        
    }
}
