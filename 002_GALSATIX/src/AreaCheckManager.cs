/// <summary>
/// Gives the area check of a level. No level of this client has one (nothing implements
/// IAreaCheck), so every level gets none and InGamingControl keeps a null check.
/// </summary>
public static class AreaCheckManager
{
    public static IAreaCheck GetAreaCheckControl(int iLevelTableId)
    {
        return null;
    }
}
