/*
 * Collects scene names and object tag or name strings as constants so that callers share one
 * spelling.
 */
using UnityEngine;

public class Tags
{
    //场景的名称标签
    public const string scene_Loading = "01_Test_LoadingScene";
    public const string scene_Login = "02_Test_LoginScene";
    public const string scene_GameHall = "03_Test_HallScene";
    public const string scene_Map = "04_MapScene";
    public const string scene_GameBattle = "05_Test_GameScene";
    public const string scene_Balance = "06_Balance_Scene";
    /// <summary>
    /// Unlike the other members, this is a writable public static, so any code can change it at run
    /// time.
    /// </summary>
    public static int scene_TestID = 0; //for test

    //用于FUI
    public const string WindowTag = "_Window";
    public const string CarTag = "Car";
    public const string Show3DCarCamTag = "Show3DCarCam";
    public const string MiniMapCamera = "MiniMapCamera";
    public const string MiniMapPlaneTag = "MiniMapPlane";
    public const string PlayerTag = "Player";
    public const string AITag = "AI";
    public const string UtilityCarTag = "UtilityCar";
    public const string WallTag = "Wall";
    public const string JumpingTag = "jumping";
    public const string GroundTag = "Ground";
}
