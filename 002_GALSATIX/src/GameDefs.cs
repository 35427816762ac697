/// <summary>
/// Holds fixed ids for the guide scene and the prohibited status.
/// </summary>
public class GameDefs
{
    public const int GUIDE_SCENE_ID = 2001;
    public const int PROHIBIT_STATUS_ID = 99999;
}
