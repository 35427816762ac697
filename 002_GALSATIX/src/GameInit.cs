using UnityEngine;

/// <summary>
/// The start object of the init scene "00_Test_GameInit": it sets the game going in the order the
/// callees need, and steps each frame the module updates that no other object calls.
/// </summary>
public class GameInit : MonoBehaviour
{
    void Start()
    {
        // The pumps below and the coroutines run on this object, so it outlives the scene loads.
        DontDestroyOnLoad(gameObject);
        // Settings first: the channel, the resource source and the web addresses come from them.
        ConfigData.InitConfigData();
        CoroutineManager.Init(this);
        // The platform exists before the logo panel asks it to hide the splash.
        Singleton<PlatformManager>.Instance.InitPlatform();
        // The local folders are named after the platform's package, and the log files go in them.
        FileUtils.InitDir();
        CAppLogPrint.Init();
        // Reads Camera.main, so the scene's camera must exist already.
        SingletonManagers.Init();
        Client.StartEngine(this);
        // The daily tasks at midnight and six o'clock.
        Client.retask();
        LoadConfigs.Init();
        // Opens the logo panel, which goes on to the configs, the resource check and the login.
        Singleton<SceneManager>.Instance.Init();
    }

    float m_fSecond;

    void Update()
    {
        // The events posted since the last frame.
        EventManager.Update();
        ControlManager.Update();
        ViewManager.Update();
        // The once-a-second module updates: the server-full dialog's countdown, a room's time
        // sync, a network race's heartbeat, and after the login the web keep-alive and the chat
        // beat, which brings the chats after the last one held.
        m_fSecond += Time.deltaTime;
        if (m_fSecond >= 1f)
        {
            m_fSecond -= 1f;
            ControlManager.GetControl<LoginControl>().Update_1Second();
            ControlManager.GetControl<RoomManagerControl>().Update_1Second();
            ControlManager.GetControl<PVPManagerControl>().Update_1_Second();
            WebHeartBeatControl.HeartBeat();
            WebHeartBeatControl.ChatHearBeat();
        }
        // The web requests and replies and the race server's socket are pumped once a frame.
        Singleton<WebManager>.Instance.HeartBeat();
        Singleton<WebManager>.Instance.HeartBeat_DealRecvPacket();
        Singleton<ClientNetManager>.Instance.HeartBeat();
    }
}
