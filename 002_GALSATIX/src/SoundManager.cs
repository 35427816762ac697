/********************************************************************
filename: SoundManager.cs
purpose : 声音管理器
*********************************************************************/
using UnityEngine;
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;

/// <summary>
/// 事件的执行者
/// </summary>
public class SoundManager : Singleton<SoundManager>, EventManager.EventProcessInterface
{
    #region 加载声音
    //策划提供的声音表
    public static string carBGMinGame = "Music/InGameMusic/Game001";                                                         //游戏声音
    /// <summary>
    /// Each path in this table is relative to the FMOD event root. AddSound and PlayOneShot put
    /// "event:/" in front of it, and the bare path becomes the dictionary key that GetSoundByName,
    /// PlaySoundSfx, StopSoundSfx and IsPlaying use to find the instance. PlayUIBGMMusic picks this
    /// Main track for index 1 and for every index other than 0.
    /// </summary>
    public static string carBGMUI_Main = "Music/UIMusic/Main";                                                               //主界面声音
    /// <summary>
    /// PlayUIBGMMusic uses this track only for index 0.
    /// </summary>
    public static string carBGMUI_Start = "Music/UIMusic/Start";                                                             //开始界面声音

    /// <summary>
    /// PlayGrindSFX starts this event only when it is not already playing, and StopGrindSFX stops
    /// it.
    /// </summary>
    public static string carImpactWall = "CarSFX/Collisions/ImpactWall";                                                     //车祸声音
    public static string carImpactMetal = "CarSFX/Collisions/ImpactMetal";

    /// <summary>
    /// LoadCarInGameAllSound preloads carCrash but not carCrash3D. A ProcessEvent request with load
    /// false for carCrash3D therefore misses in PlaySoundSfx and falls back to creating and playing
    /// it.
    /// </summary>
    public static string carCrash = "CarSFX/Collisions/Crash";
    public static string carCrash3D = "CarSFX/Collisions/Crash3D";

    /// <summary>
    /// PlayLandingSFX plays this with no is-playing check, so a second landing restarts the same
    /// instance.
    /// </summary>
    public static string carLand = "CarSFX/Collisions/Land"; 
    /// <summary>
    /// PlayImpactCar skips the call while this event is still playing, so repeated contacts do not
    /// restart it.
    /// </summary>
    public static string carImpactCar = "CarSFX/Collisions/ImpactCar";                                                      //碰撞车辆声音 


    /// <summary>
    /// StopNitroSound plays this after it stops every boost entry.
    /// </summary>
    public static string carNitroOff = "CarSFX/Nitro/NitroOff";                                                             //氮气关的声音
    public static string carNitroOn = "CarSFX/Nitro/NitroOn";                                                               //氮气开的声音
    /// <summary>
    /// carNitro2 and carNitro3 hold the same path as carNitroOn. AddSound keys by path, so all
    /// three resolve to one shared SoundInfo, and boost levels 1 to 3 play, and stop, the same
    /// instance. Only carNitro4 is a separate event.
    /// </summary>
    public static string carNitro2 = "CarSFX/Nitro/NitroOn";
    public static string carNitro3 = "CarSFX/Nitro/NitroOn";
    public static string carNitro4 = "CarSFX/Nitro/SP_NitroOn";
        /// <summary>
        /// LoadCarInGameAllSound creates the skid and roll instances without playing them. Nothing
        /// in this class starts them.
        /// </summary>
        public static string carSkid = "CarSFX/Typres/skid";                                                                //轮子在地面滑动音效
    public static string carRoll = "CarSFX/Typres/Roll";                                                                    //轮子在地面滚动音效

    /// <summary>
    /// LoadCarInGameAllSound creates this instance without playing it.
    /// </summary>
    public static string carBackfire = "CarSFX/BackFire/BackFire";                                                          //放烟火声音  

    /// <summary>
    /// The two pickup events are created with the other car sounds, so StopAndReleaseAllCarSFX also
    /// releases them.
    /// </summary>
    public static string shiquN20blue = "CarSFX/Pickup/Blue";                                                               //拾取氮气声音
    public static string shiquN20yellow = "CarSFX/Pickup/Yellow";                                                           //尖锐声音

    //策划提供的UI音效
    public static string sfx_menu_back = "UISFX/Back";                                                                       //UI返回按钮的声音
    /// <summary>
    /// Most entries from here to sfx_menu_slot_roll are created ahead of time by LoadCarUISFX as
    /// eUI_SFX. A later PlaySoundSfx call then finds them in _UIdicSound without creating anything.
    /// </summary>
    public static string sfx_menu_buy = "UISFX/Buy";                                                                         //UI购买按钮的声音
    public static string sfx_menu_click = "UISFX/Click";                                                                     //UI点击按钮的声音
    public static string sfx_menu_confirm = "UISFX/Confirm";                                                                 //UI确定按钮的声音
    public static string sfx_menu_denied = "UISFX/Denied";                                                                   //UI钱不够或者位置不在范围内的声音
    public static string sfx_menu_engine_slider = "UISFX/Slider";                                                            //UI滑动数值的声音
    public static string sfx_menu_levelup = "UISFX/Levelup";                                                                 //UI车辆升级或者车辆属性升级的声音
    public static string sfx_menu_combine = "UISFX/Combine";                                                                 //UI车辆拼装的声音
    public static string sfx_menu_upgrade = "UISFX/Upgrade";                                                                  //UI车辆属性升级的声音
    public static string sfx_menu_upgrade_fail = "UISFX/Upgrade_fail";                                                                  //UI车辆属性升级失败的声音
    public static string sfx_menu_addMaterial = "UISFX/Xp";                                                                  //UI车辆升级的声音
    /// <summary>
    /// LoadCarUISFX does not preload this entry. The first ProcessEvent play request creates it
    /// under the sfxType carried by that request.
    /// </summary>
    public static string sfx_menu_xp_increase = "UISFX/Increase";
    
    public static string sfx_menu_pause = "UISFX/Pause";
    public static string sfx_menu_scroll = "UISFX/Scroll";
    public static string sfx_menu_slot = "UISFX/Slot";
    public static string sfx_menu_gacha = "UISFX/gacha";
    public static string sfx_menu_startGame = "UISFX/StartGame";

    public static string sfx_menu_shop = "UISFX/Shop";                                                                      //商店的声音
    public static string sfx_menu_crate = "UISFX/Crate";                                                                    //宝箱的声音
    public static string sfx_menu_challenges = "UISFX/Challenges";                                                          //挑战的声音
    public static string sfx_menu_garage = "UISFX/Garage";                                                                  //进入车库的声音
    public static string sfx_menu_lifeMode = "UISFX/LifeMode";                                                              //生涯模式声音
    public static string sfx_menu_draw = "UISFX/Draw";                                                                      //抽奖和购买宝箱的声音
    public static string sfx_menu_tune = "UISFX/Tune";                                                                      //调校的声音
    public static string sfx_menu_refuel = "UISFX/Refuel";                                                                  //补充氮气和刹车片的声音               
    public static string sfx_menu_changeCar = "UISFX/ChangeCar";                                                            //UI更换车辆的声音
    public static string sfx_StartRace = "UISFX/StartRace";                                                                 //比赛开始声音
    public static string sfx_lap_count = "UISFX/Lap";                                                                       //圈数声音
    public static string sfx_finish_win_1st = "UISFX/Win_1st";                                                              //第一名声音
    public static string sfx_finish_win_2nd = "UISFX/Win_2nd";                                                              //第二名声音
    public static string sfx_finish_win_3rd = "UISFX/Win_3rd";                                                              //第三名声音
    public static string sfx_finish_lose = "UISFX/Lose";                                                                    //第四名声音
    public static string sfx_countdown = "UISFX/Countdown";                                                                 //发车倒计时声音
    public static string sfx_go = "UISFX/GO";                                                                                //发车GO声音
    public static string sfx_countdown_elimanation = "UISFX/Elimate_countdown";                                             //淘汰倒计时声音
    public static string sfx_countdown_elimanation_start = "UISFX/Elimate_start";                                           //淘汰开始声音
    public static string sfx_countdown_elimanation_3210 = "UISFX/Elimanation_3210";                                         //淘汰倒计时数字声音
    public static string sfx_chapter_bonus = "UISFX/Chapter_bonus";                                                         //章节奖励声音
    public static string sfx_level_bonus = "UISFX/Level_bonus";                                                             //奖励声音  
    public static string sfx_task_finish = "UISFX/Task";                                                                    //任务已完成声音
    public static string sfx_pvp_match = "UISFX/PVP_match";                                                                 //PVP匹配声音
    public static string sfx_pvp_vs = "UISFX/PVP_vs";                                                                       //PVP easy声音
    /// <summary>
    /// LoadMaster creates this instance without playing it, filed in _UIdicSound.
    /// StopAndReleaseUISFX releases it with the other UI sounds, and LoadMaster does not create it
    /// again because bLoadMaster stays set.
    /// </summary>
    public static string sfx_start = "UISFX/Start";                                                                         //开始界面声音
    public static string sfx_menu_newcar = "UISFX/Newcar";                                                                  //车辆解锁
    public static string sfx_pvp_win = "UISFX/PVP_win";                                                                     //PVP胜利
    public static string sfx_pvp_lose = "UISFX/PVP_lose";                                                                   //PVP失败
    public static string sfx_menu_slot_roll = "UISFX/Slot_roll";                                                             //车辆升级滚动的声音
    //3.2版本新增UI
    public static string sfx_Action_P0_1_1 = "UISFX/Action_P0_1_1";                                                             
    /// <summary>
    /// The Action_P0 entries are not in LoadCarUISFX's preload list, so they are created on their
    /// first request.
    /// </summary>
    public static string sfx_Action_P0_1_2_1 = "UISFX/Action_P0_1_2_1";
    public static string sfx_Action_P0_1_2_2 = "UISFX/Action_P0_1_2_2";
    public static string sfx_Action_P0_1_3_1 = "UISFX/Action_P0_1_3_1";
    public static string sfx_Action_P0_1_3_1_1 = "UISFX/Action_P0_1_3_1_1";
    public static string sfx_Action_P0_1_3_2 = "UISFX/Action_P0_1_3_2";
    public static string sfx_Action_P0_1_4_0 = "UISFX/Action_P0_1_4_0";

    public static string sfx_welcome = "UISFX/Walcome";                                                                     //动画界面声音
    //Bank名称
    public static string sfxMasterBank = "Master";
    /// <summary>
    /// LoadCarUISFX loads this bank and StopAndReleaseUISFX unloads it, each guarded by bLoadUISFX.
    /// </summary>
    public static string sfxUIBank = "UISFX";
    /// <summary>
    /// LoadUIMusic loads this bank and StopAndReleaseUIMusic unloads it.
    /// </summary>
    public static string sfxUIMusicBank = "Menu_Music";
    /// <summary>
    /// This bank and the two below it are loaded through LoadCarBank, so LoadedBanksList records
    /// them and UnLoadCarBank unloads them together.
    /// </summary>
    public static string sfxInGameMusicBank = "Ingame_Music";
    public static string sfxEnviromentsBank = "Enviroments";
    public static string sfxCarSFXBank = "CarSFX";

#endregion // 加载声音
    #region // 辅助功能

    /// <summary>
    /// The four dictionaries share one key space, the event path. AddSound checks all four before
    /// it creates anything, so each path lives in exactly one dictionary: the one matching the type
    /// it was first added with.
    /// </summary>
    private Dictionary<string, SoundInfo> _dicSound = new Dictionary<string, SoundInfo>();                                      //管理整体声音
    /// <summary>
    /// Holds the eUI_SFX instances. The fallback branch in AddSound also puts instances with an
    /// unknown type here.
    /// </summary>
    private Dictionary<string, SoundInfo> _UIdicSound = new Dictionary<string, SoundInfo>();                                    //管理UI声音
    /// <summary>
    /// Holds the menu background tracks that PlayUIBGMMusic creates. StopAndReleaseUIMusic empties
    /// it.
    /// </summary>
    private Dictionary<string, SoundInfo> _UIBGMSound = new Dictionary<string, SoundInfo>();                                    //管理UI大厅背景声音
    /// <summary>
    /// Holds the in-game music from PlayInGameBGMMusic. StopAndReleaseCarInGameAllSound releases
    /// it.
    /// </summary>
    private Dictionary<string, SoundInfo> _GameBGMSound = new Dictionary<string, SoundInfo>();                                  //管理Game里面的背景声音

    /// <summary>
    /// Lists only the banks loaded through LoadCarBank. The Master, UI and menu music banks are
    /// tracked by the flags below instead.
    /// </summary>
    private List<string> LoadedBanksList = new List<string>();                                                                  //已加载的bank

    /// <summary>
    /// These flags make each load method run its body only once until the matching release method
    /// clears the flag. bLoadMaster is never cleared in this class.
    /// </summary>
    private bool bLoadUISFX = false;
    private bool bLoadUIMusic = false;
    private bool bLoadCarSFX = false;
    private bool bLoadMaster = false;
    /// <summary>
    /// Together with strCurrentUIMusic, this lets PlayUIBGMMusic fade out the previous menu track
    /// before it starts another one.
    /// </summary>
    private bool bIsPlayingUIMusic = false;
    private string strCurrentUIMusic = "";
    #endregion
    #region // 生命周期

    /// <summary>
    /// The constructor does nothing. Audio setup waits for an explicit call to Initial.
    /// </summary>
    public SoundManager() : base()
    {

    }
    #endregion // 生命周期
    /// <summary>
    /// 声音类型
    /// </summary>
    public enum nSFXType
    {
        /// <summary>
        /// The type decides which dictionary AddSound files a new instance in. StopSfx and
        /// StopAndReleaseSound use it to act on one group at a time. Ambient sounds and engine
        /// sounds are filed as eCar_SFX.
        /// </summary>
        eUI_SFX = 0,
        eCar_SFX = 1,
        eUI_BGM = 2,
        eCar_BGM = 3,
    };
    /// <summary>
    /// Run order: enforce FMOD library order, read the saved volumes (default 1.0), choose the bank
    /// directory, load Master, apply the volumes, and only then subscribe to sound events. After
    /// that, ProcessEvent can take play and stop requests.
    /// </summary>
    public void Initial()
    {
        // This runs before any other FMOD call in this method.
        RuntimeUtils.EnforceLibraryOrder();
        float musicVolume = Singleton<PlayerPrefsData>.Instance.GetPlayerFloatPrefs(ePlayerPrefs.MusicVolume, 1.0f);
        float sfxVolume = Singleton<PlayerPrefsData>.Instance.GetPlayerFloatPrefs(ePlayerPrefs.SoundVolume, 1.0f);
        // When resources come from asset bundles, banks are read from FileUtils.LocalSoundDir.
        // Otherwise RuntimeManager.soundPath is cleared.
        if (ConfigData.eResSource == EResSource.Res_Ab)
        {
            RuntimeManager.soundPath = FileUtils.LocalSoundDir;
        }
        else
        {
            RuntimeManager.soundPath = string.Empty;
        }
        LoadMaster();
        // The saved levels are applied after LoadMaster has run. Each setter clamps its value to
        // the range 0 to 1.
        SetSFXVolume(sfxVolume);
        SetMusicVolume(musicVolume);

        EventManager.RegisterEvent(eEventDefine.EventType_SoundEvent, this);
    }
    /// <summary>
    /// The on/off preferences map to full volume (1) or mute (0). Calling this replaces any
    /// fractional level that Initial applied from the saved floats.
    /// </summary>
    public void ReadPlayerPrefs()
    {
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen) == true)
        {
            Singleton<SoundManager>.Instance.SetMusicVolume(1f);
            
        }
        else
        {
            Singleton<SoundManager>.Instance.SetMusicVolume(0f);
        }
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen) == true)
        {
            Singleton<SoundManager>.Instance.SetSFXVolume(1f);
            
        }
        else
        {
            Singleton<SoundManager>.Instance.SetSFXVolume(0f);
        }
    }
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt == eEventDefine.EventType_SoundEvent)
        {
            // The param is cast with as and used without a null check, so callers must send a
            // SoundEventParam with this event type.
            SoundEventParam evtparam = param as SoundEventParam;

            if (evtparam.play) //播放
            {
                CAppLogPrint.InfoFormat("播放声音：{0}", evtparam.path);

                // With load set, LoadAndPlayCarSfx creates the instance if it is missing and then
                // plays it. If the instance already exists, AddSound returns it and it is simply
                // played.
                if (evtparam.load)
                {
                    LoadAndPlayCarSfx(evtparam.path, true, evtparam.sfxType);
                }
                else
                {
                    //增加逻辑不需要加载load就不会加载播放，需要加载的重新加载
                    if (!PlaySoundSfx(evtparam.path))
                    {
                        LoadAndPlayCarSfx(evtparam.path, true, evtparam.sfxType);
                    }
                }
                // A sound is tied to a position only when a target is given and the FMOD event
                // description says the event is 3D.
                if (evtparam.target != null)
                {
                    SoundInfo info = GetSoundByName(evtparam.path);
                    if (info != null && info.is3D)
                    {
                        Rigidbody rig = evtparam.target.GetComponent<Rigidbody>();
                        Transform trans = evtparam.target.GetComponent<Transform>();
                        // If the target has no Rigidbody, the method returns and the sound keeps
                        // playing without a position set here.
                        if (rig == null)
                        {
                            return;
                        }
                        // The position is written once right away. AttachInstanceToGameObject then
                        // keeps the instance following the target's transform and Rigidbody.
                        info._SFXEvent.set3DAttributes(RuntimeUtils.To3DAttributes(evtparam.target, rig));
                        RuntimeManager.AttachInstanceToGameObject(info._SFXEvent, trans, rig);
                    }
                }

            }
            else //关闭
            {
                CAppLogPrint.InfoFormat("停止声音：{0}", evtparam.path);
                // The stop uses the request's allowFadeout and leaves the instance in its
                // dictionary, so a later play request can reuse it.
                StopSoundSfx(evtparam.path, evtparam.allowFadeout);
            }
        }
        else if (evt == eEventDefine.EventType_TriggerSoundEffect)              //玩家使用氮气加速
        {
            SoundTriggerParam evtparam = param as SoundTriggerParam;
        }
    }
    /// <summary>
    /// Names that are not registered, or whose instance is no longer valid, are ignored without an
    /// error.
    /// </summary>
    public void StopSoundSfx(string soundName, bool AllowFadeout = false)
    {
        SoundInfo info = GetSoundByName(soundName);
        if (info != null && info._SFXEvent != null && info._SFXEvent.isValid())
        {
            info.Stop(AllowFadeout);
        }
    }
    /// <summary>
    /// Index 0 selects the Start track, and every other index selects Main. For example, with Main
    /// already playing, a call with 0 fades Main out and then creates or reuses the Start instance
    /// and plays it. Calling again with the same index stops the track and restarts it.
    /// </summary>
    public void PlayUIBGMMusic(int nIndex)
    {
        try
        {
            if (bIsPlayingUIMusic == true)
            {
                // strCurrentUIMusic still holds the previous track here, because it is reassigned
                // only after this stop.
                StopSoundSfx(strCurrentUIMusic, true);
            }
            switch (nIndex)
            {
                case 0:
                    strCurrentUIMusic = carBGMUI_Start;
                    break;
                case 1:
                    {
                        strCurrentUIMusic = carBGMUI_Main;
                        break;
                    }
                default:
                    {
                        strCurrentUIMusic = carBGMUI_Main;
                        break;
                    }
            }
            LoadAndPlayCarSfx(strCurrentUIMusic, true, nSFXType.eUI_BGM);
            bIsPlayingUIMusic = true;
        }
        catch (System.Exception e)//异常级别最大
        {
            // Any exception from loading or playing is caught and logged with its stack trace.
            // bIsPlayingUIMusic is then left as it was.
            CAppLogPrint.ErrorFormat("播放背景音效失败,{0}", e.StackTrace);
        }

    }


    /// <summary>
    /// 将场景中的指定环境音效，作为背景
    /// </summary>
    /// <param name="strAmbientSFX"></param>
    public void PlayAmbientSFX(string strAmbientSFX)
    {
        // Ambient sounds are filed as eCar_SFX, so they are released together with the car sounds
        // by StopAndReleaseAllCarSFX.
        LoadAndPlayCarSfx(strAmbientSFX, true, nSFXType.eCar_SFX);
    }
    /// <summary>
    /// 车辆初始化
    /// </summary>
    public void PlayInGameBGMMusic()
    {
        // The in-game track goes into _GameBGMSound. Only StopAndReleaseSound(eCar_BGM) releases
        // it.
        LoadAndPlayCarSfx(carBGMinGame, true, nSFXType.eCar_BGM);
    }

    public void LoadCarBank(string strBank)
    {
        try
        {
            // The bank name is recorded only when LoadBank returns without throwing. Loading the
            // same name twice records it twice.
            RuntimeManager.LoadBank(strBank);
            LoadedBanksList.Add(strBank);
        }
        catch (BankLoadException e)
        {
            // A BankLoadException is logged and swallowed, so the caller carries on creating
            // instances as if the load had worked.
            Debug.LogException(e);
        }
    }
    public void UnLoadCarBank()
    {
        for (int i = 0; i < LoadedBanksList.Count; i++)
        {
            // Each recorded entry gets one UnloadBank call, and then the list is cleared.
            RuntimeManager.UnloadBank(LoadedBanksList[i]);
        }
        LoadedBanksList.Clear();
    }
    /// <summary>
    /// 初始化加载主bank，加载音效
    /// </summary>
    public void LoadMaster()
    {
        if (bLoadMaster) return;
        // The flag is set before the load, so a failed Master load is logged once and not retried.
        bLoadMaster = true;
        try
        {
            RuntimeManager.LoadBank(sfxMasterBank);
        }
        catch (BankLoadException e)
        {
            Debug.LogException(e);
        }
        // This creates the sfx_start instance in _UIdicSound without playing it.
        LoadAndPlayCarSfx(sfx_start, false, nSFXType.eUI_SFX);
    }
    /// <summary>
    /// 加载UI音效
    /// </summary>
    public void LoadCarUISFX()
    {
        if (bLoadUISFX) return;
        // The flag is set even if the bank load below fails. LoadCarUISFX then does nothing until
        // StopAndReleaseUISFX clears the flag.
        bLoadUISFX = true;
        try
        {
            RuntimeManager.LoadBank(sfxUIBank);
        }
        catch (BankLoadException e)
        {
            Debug.LogException(e);
        }
        // bPlay false only creates the instances, so later PlaySoundSfx calls from the UI find
        // them ready.
        LoadAndPlayCarSfx(sfx_menu_back, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_buy, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_click, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_confirm, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_denied, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_addMaterial, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_combine, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_scroll, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_engine_slider, false, nSFXType.eUI_SFX);

        LoadAndPlayCarSfx(sfx_StartRace, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_countdown, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_go, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_slot, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_gacha, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_countdown_elimanation_start, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_countdown_elimanation, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_countdown_elimanation_3210, false, nSFXType.eUI_SFX);

        LoadAndPlayCarSfx(sfx_lap_count, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_levelup, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_upgrade, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_upgrade_fail, false, nSFXType.eUI_SFX);

        LoadAndPlayCarSfx(sfx_finish_win_1st, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_finish_win_2nd, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_finish_win_3rd, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_finish_lose, false, nSFXType.eUI_SFX);

        LoadAndPlayCarSfx(sfx_menu_pause, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_startGame, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_shop, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_crate, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_challenges, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_garage, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_lifeMode, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_draw, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_tune, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_refuel, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_changeCar, false, nSFXType.eUI_SFX);

        LoadAndPlayCarSfx(sfx_chapter_bonus, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_level_bonus, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_task_finish, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_pvp_match, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_pvp_vs, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_menu_newcar, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_pvp_win, false, nSFXType.eUI_SFX);
        LoadAndPlayCarSfx(sfx_pvp_lose, false, nSFXType.eUI_SFX);

        LoadAndPlayCarSfx(sfx_menu_slot_roll, false, nSFXType.eUI_SFX);
    }
    /// <summary>
    /// 关闭最后界面释放资源
    /// </summary>
    public void StopAndReleaseUISFX()
    {
        // Clearing the flag first lets a later LoadCarUISFX load the bank and recreate the
        // instances. The instances are released before their bank is unloaded.
        bLoadUISFX = false;
        StopAndReleaseSound(nSFXType.eUI_SFX);
        RuntimeManager.UnloadBank(sfxUIBank);
    }
    /// <summary>
    /// 加载UI音乐
    /// </summary>
    public void LoadUIMusic()
    {
        // Master is checked first even when the music bank is already loaded. No music instance is
        // created here; PlayUIBGMMusic creates it.
        LoadMaster();
        if (bLoadUIMusic == true)
            return;
        bLoadUIMusic = true;
        try
        {
            RuntimeManager.LoadBank(sfxUIMusicBank);
        }
        catch (BankLoadException e)
        {
            Debug.LogException(e);
        }
    }

    public void StopAndReleaseUIMusic()
    {
        // Clearing bIsPlayingUIMusic keeps the next PlayUIBGMMusic call from trying to stop
        // strCurrentUIMusic, because that instance has just been released.
        bIsPlayingUIMusic = false;
        bLoadUIMusic = false;
        StopAndReleaseSound(nSFXType.eUI_BGM);
        RuntimeManager.UnloadBank(sfxUIMusicBank);
    }

    public void LoadSceneSFX()
    {                                                                               //背景音乐
        InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
        // The level's ambient entry is passed to PlayAmbientSFX as an event path, which creates it
        // if needed and plays it.
        string strBankName = inGamingControl._initMatch.levelInfoData._strSceneAmbientSFX;
        PlayAmbientSFX(strBankName);
    }

    /// <summary>
    /// 汽车界面初始化加载所有汽车音效
    /// </summary>
    public void LoadCarInGameAllSound()
    {
        // Repeat calls are ignored until StopAndReleaseAllCarSFX or
        // StopAndReleaseCarInGameAllSound clears bLoadCarSFX.
        if (bLoadCarSFX) return;
        bLoadCarSFX = true;
        try
        {  
            // The three content banks are loaded through LoadCarBank, so UnLoadCarBank unloads
            // them later.
            LoadCarBank(sfxCarSFXBank);                                        //汽车音效
            LoadCarBank(sfxInGameMusicBank);                                   //背景音乐         
            LoadCarBank(sfxEnviromentsBank);                                   //环境音效         
            // Each engine bank is loaded before its event is created under "CarEngine/" plus the
            // bank name. For example, 4cyl_Engine yields the key "CarEngine/4cyl_Engine", which
            // GetCarEngineSfxParam and SetParameter use.
            string name4 = "4cyl_Engine";
            string name6 = "6cyl_Engine";
            string name8 = "8cyl_Engine";
            LoadCarBank(name4);
            LoadAndPlayCarSfx("CarEngine/" + name4, false, nSFXType.eCar_SFX);
            LoadCarBank(name6);
            LoadAndPlayCarSfx("CarEngine/" + name6, false, nSFXType.eCar_SFX);
            LoadCarBank(name8);
            LoadAndPlayCarSfx("CarEngine/" + name8, false, nSFXType.eCar_SFX);
        }
        catch (BankLoadException e)
        {
            Debug.LogException(e);
        }
        // These instances are created without playing them. carNitro2 and carNitro3 resolve to the
        // entry already created for carNitroOn.
        LoadAndPlayCarSfx(carImpactWall, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carCrash, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carLand, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carNitroOn, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carNitro2, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carNitro3, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carNitro4, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carNitroOff, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carSkid, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carRoll, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carBackfire, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(carImpactCar, false, nSFXType.eCar_SFX);

        LoadAndPlayCarSfx(shiquN20blue, false, nSFXType.eCar_SFX);
        LoadAndPlayCarSfx(shiquN20yellow, false, nSFXType.eCar_SFX);
    }
    /// <summary>
    /// 根据类型停止音效
    /// </summary>
    /// <param name="nTypeSFX"></param>
    public void StopSfx(nSFXType nTypeSFX)
    {

        // Unlike StopAndReleaseSound, this stops every instance in the group with no fadeout but
        // keeps the instances, so they can be played again without being recreated.
        switch (nTypeSFX)
        {
            case nSFXType.eUI_SFX:
                {
                    foreach (var item in _UIdicSound)
                    {
                        item.Value.Stop(false);
                    }
                }
                break;
            case nSFXType.eCar_SFX:
                {
                    foreach (var item in _dicSound)
                    {
                        item.Value.Stop(false);
                    }
                }
                break;
            case nSFXType.eUI_BGM:
                {
                    foreach (var item in _UIBGMSound)
                    {
                        item.Value.Stop(false);
                    }
                }
                break;
            case nSFXType.eCar_BGM:
                foreach (var item in _GameBGMSound)
                {
                    item.Value.Stop(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 关闭所有的汽车音乐
    /// </summary>
    public void StopAndReleaseCarInGameAllSound()
    {
        // Everything is released before the car banks are unloaded. SoundInfo.Reset comes first,
        // and then car SFX (including ambient and engine sounds) and game music are stopped and
        // released. UI sounds are only stopped, since their bank is not unloaded here.
        bLoadCarSFX = false;
        SoundInfo.Reset();
        StopAndReleaseAllCarSFX();
        StopAndReleaseSound(nSFXType.eCar_BGM);
        StopSfx(nSFXType.eUI_SFX);

        UnLoadCarBank();
    }
    
    /// <summary>
    /// 加载并播放需要播放的音效
    /// </summary>
    /// <param name="sfxName">音效的名字</param>
    /// <param name="bPlay">是否播放</param>

    public void LoadAndPlayCarSfx(string sfxName, bool bPlay, nSFXType nTypeSFX)
    {
        // AddSound returns an existing instance or makes a new one. It returns null only for a
        // null or empty name, so the error log below fires only in that case.
        SoundInfo sfx = AddSound(sfxName, nTypeSFX);
        if (sfx != null)
        {
            if (bPlay)
            {
                sfx.Play(true);
            }
        }
        else
        {
            CAppLogPrint.ErrorFormat("声音不存在：{0}", sfxName);
        }
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="sfxName">音效的名字</param>
    public bool PlaySoundSfx(string sfxName)
    {
        // A null or empty name counts as handled and returns true, so ProcessEvent does not try to
        // load it.
        if (string.IsNullOrEmpty(sfxName))
        {
            return true;
        }
        SoundInfo sfx = GetSoundByName(sfxName);
        if (sfx != null)
        {
            sfx.Play(true);
        }
        else
        {
            // False means the name is in none of the dictionaries, which is the signal
            // ProcessEvent uses to load the sound.
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取车辆引擎音效的内容
    /// </summary>
    /// <param name="sfxName"></param>
    /// <returns></returns>
    public SoundInfo GetCarEngineSfxParam(string sfxName)
    {
        // This is a plain lookup. It returns the registered instance, or null when the name was
        // never added.
        SoundInfo sfx = GetSoundByName(sfxName);
        if (sfx != null) return sfx;
        return null;
    }

    /// <summary>
    /// 立即播放音效
    /// </summary>
    /// <param name="sfxName">音效的名字</param>
    /// <param name="pos">三维坐标，二维设为0</param>
    public void PlayOneShot(string sfxName, Vector3 pos = default(Vector3))
    {
        // The one-shot is not stored in any dictionary, so StopSoundSfx and IsPlaying cannot see
        // it. When pos is omitted, it defaults to the origin.
        RuntimeManager.PlayOneShot("event:/" + sfxName, pos);
    }

    public void PlayImpactCar()
    {
        if (IsPlaying(SoundManager.carImpactCar)) return;
        PlaySoundSfx(SoundManager.carImpactCar);
    }

    public void PlayGrindSFX()
    {
        if (IsPlaying(SoundManager.carImpactWall)) return;
        PlaySoundSfx(SoundManager.carImpactWall);
    }
    
    public void PlayWreckSFX()
    {
        PlaySoundSfx(SoundManager.carCrash);
    }
    
    public void PlayLandingSFX()
    {
        PlaySoundSfx(SoundManager.carLand);
    }
    
    public void PlayNitroSound(int level = 0)
    {
        // All four boost entries are stopped first, so only one level can sound at a time. A level
        // of 0, or anything outside 1 to 4, just stops them.
        StopSoundSfx(carNitroOn);
        StopSoundSfx(carNitro2);
        StopSoundSfx(carNitro3);
        StopSoundSfx(carNitro4);

        if (level == 1)
        {                                                                                                                                   //根据氮气等级播放不同氮气音效
            PlaySoundSfx(carNitroOn);
            // For example, level 2 plays carNitro2, which is the same instance as carNitroOn. It
            // then posts a SoundTriggerParam with "2级氮气" and 13 on EventType_TriggerSoundEffect.
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("1级氮气", 12, true));
        }
        else if (level == 2)
        {
            PlaySoundSfx(carNitro2);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("2级氮气", 13, true));
        }
        else if (level == 3)
        {
            PlaySoundSfx(carNitro3);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("3级氮气", 14, true));
        }
        else if (level == 4)
        {
            PlaySoundSfx(carNitro4);
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("4级氮气", 15, true));
        }
    }
    
    public void StopNitroSound()
    {                                                                               //关闭氮气音效，播放氮气瓶音效
        // Every boost level is stopped before the nitro-off sound plays.
        StopSoundSfx(carNitroOn);
        StopSoundSfx(carNitro2);
        StopSoundSfx(carNitro3);
        StopSoundSfx(carNitro4);
        PlaySoundSfx(carNitroOff);

    }

    public void StopGrindSFX()
    {
        StopSoundSfx(carImpactWall);
    }

    /// <summary>
    /// 告诉系统停止播放所有的音效
    /// </summary>
    public void StopAndReleaseAllCarSFX()
    {
        // Clearing bLoadCarSFX lets LoadCarInGameAllSound run again later.
        bLoadCarSFX = false;
        StopAndReleaseSound(nSFXType.eCar_SFX);
        StopSoundSfx(carNitro4);
    }
    /// <summary>
    /// 根据类型停止并释放音效
    /// </summary>
    /// <param name="nTypeSFX"></param>
    public void StopAndReleaseSound(nSFXType nTypeSFX)
    {
        // Each instance in the group is stopped without fadeout and then released, and the
        // dictionary is emptied. The next AddSound for any of those paths builds a new instance.
        switch (nTypeSFX)
        {
            case nSFXType.eUI_SFX:
                {
                    foreach (var item in _UIdicSound)
                    {
                        item.Value.Stop(false);
                        item.Value.Release();
                    }
                    _UIdicSound.Clear();
                }
                break;
            case nSFXType.eCar_SFX:
                {
                    foreach (var item in _dicSound)
                    {
                        item.Value.Stop(false);
                        item.Value.Release();
                    }
                    _dicSound.Clear();
                }
                break;
            case nSFXType.eUI_BGM:
                {
                    foreach (var item in _UIBGMSound)
                    {
                        item.Value.Stop(false);
                        item.Value.Release();
                    }
                    _UIBGMSound.Clear();
                }
                break;
            case nSFXType.eCar_BGM:
                foreach (var item in _GameBGMSound)
                {
                    item.Value.Stop(false);
                    item.Value.Release();
                }
                _GameBGMSound.Clear();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Music and SFX levels are applied in one call, SFX first, and each is clamped by its setter.
    /// </summary>
    public void LoadMusicSfxOnOff(float fMusicVolume, float fSfxVolume)
    {
        SetSFXVolume(fSfxVolume);
        SetMusicVolume(fMusicVolume);
    }


    #region // Volume
    public void SetSFXVolume(float fValue)
    {
        // Clamp01 keeps the level between 0 and 1. For example, 1.4 becomes 1 and -0.2 becomes 0.
        float fSFXv = Mathf.Clamp01(fValue);
        Bus busSfx = null;
        busSfx = RuntimeManager.GetBus("bus:/SFX");
        if (busSfx != null)
        {
            busSfx.setFaderLevel(fSFXv);
            // Slot 1 follows the SFX bus and slot 0 follows the Test bus. Both get the same SFX
            // level, but only when GetBus returned a bus.
            SoundInfo.globalBusVolumeList[1] = fSFXv;
        }
        busSfx = RuntimeManager.GetBus("bus:/Test");
        if (busSfx != null)
        {
            busSfx.setFaderLevel(fSFXv);
            SoundInfo.globalBusVolumeList[0] = fSFXv;
        }

        // The dirty flag and both bus targets are updated even if neither bus was found.
        SoundInfo._playListDirty = true;
        SoundInfo.SetBusTargetValue(0, fSFXv);
        SoundInfo.SetBusTargetValue(1, fSFXv);
    }
    public float GetSFXVolume()
    {
        // If the SFX bus is not found, this returns 0.
        float fSFXv = 0;
        Bus busSfx = null;
        busSfx = RuntimeManager.GetBus("bus:/SFX");
        if (busSfx != null)
        {
            busSfx.getFaderLevel(out fSFXv);
        }
        return fSFXv;
    }

    /// <summary>
    /// Pausing freezes the bus without touching its fader level or globalBusVolumeList.
    /// </summary>
    public void SetMusicPaused(bool bOn)
    {
        Bus busSfx = null;
        busSfx = RuntimeManager.GetBus("bus:/MUSIC");
        if (busSfx != null)
        {
            busSfx.setPaused(bOn);
        }
    }
    public void SetSfxPause(bool bOn)
    {
        Bus busSfx = null;
        busSfx = RuntimeManager.GetBus("bus:/SFX");
        if (busSfx != null)
        {
            busSfx.setPaused(bOn);
        }
    }

    public void SetMusicVolume(float fValue)
    {
        // Slot 2 tracks the music level. Unlike SetSFXVolume, the dirty flag and the target are
        // updated only when the MUSIC bus is found.
        float fBGMv = Mathf.Clamp01(fValue);
        Bus busSfx = null;
        busSfx = RuntimeManager.GetBus("bus:/MUSIC");
        if (busSfx != null)
        {
            busSfx.setFaderLevel(fBGMv);
            SoundInfo.globalBusVolumeList[2] = fBGMv;
            SoundInfo._playListDirty = true;
            SoundInfo.SetBusTargetValue(2, fBGMv);
        }
    }
    public float GetMusicVolume()
    {
        // If the MUSIC bus is not found, this returns 0.
        float fBGMv = 0;
        Bus busSfx = null;
        busSfx = RuntimeManager.GetBus("bus:/MUSIC");
        if (busSfx != null)
        {
            busSfx.getFaderLevel(out fBGMv);
        }
        return fBGMv;
    }
    #endregion

    #region // 内部函数
    /// <summary>
    /// 添加音效到管理里面（如果添加过直接从管理声音列表拿）
    /// </summary>
    /// <param name="strEventSound"></param>
    /// <returns></returns>
    private SoundInfo AddSound(string strEventSound, nSFXType nTypeSFX)
    {
        if (string.IsNullOrEmpty(strEventSound))
        {
            return null;
        }
        SoundInfo _soundEffect = null;
        // An existing entry is returned whatever nTypeSFX is asked for. For example, if
        // carBGMUI_Main was first added as eUI_BGM, a later request as eCar_SFX still gets the
        // entry in _UIBGMSound.
        if (_UIdicSound.ContainsKey(strEventSound))
        {
            _UIdicSound.TryGetValue(strEventSound, out _soundEffect);
            return _soundEffect;
        }
        if (_dicSound.ContainsKey(strEventSound))
        {
            _dicSound.TryGetValue(strEventSound, out _soundEffect);
            return _soundEffect;
        }
        if (_UIBGMSound.ContainsKey(strEventSound))
        {
            _UIBGMSound.TryGetValue(strEventSound, out _soundEffect);
            return _soundEffect;
        }
        if (_GameBGMSound.ContainsKey(strEventSound))
        {
            _GameBGMSound.TryGetValue(strEventSound, out _soundEffect);
            return _soundEffect;
        }

        // If the FMOD lookup below throws, the error is logged but the SoundInfo is still
        // initialized and stored. Later calls then find this entry instead of trying to create the
        // event again.
        _soundEffect = new SoundInfo();
        try
        {
            _soundEffect.eventDescription = RuntimeManager.GetEventDescription("event:/" + strEventSound);

            // The 3D flag read here is what ProcessEvent checks before it attaches a sound to a
            // target.
            _soundEffect.eventDescription.is3D(out _soundEffect.is3D);
            _soundEffect.eventDescription.createInstance(out _soundEffect._SFXEvent);
        }
        catch (System.Exception)
        {
            CAppLogPrint.ErrorFormat("声音初始化失败：{0}", strEventSound);
        }
        _soundEffect.Init(strEventSound);
        if (nTypeSFX == nSFXType.eUI_SFX)
        {
            _UIdicSound.Add(strEventSound, _soundEffect);
        }
        else if (nTypeSFX == nSFXType.eCar_SFX)
        {
            _dicSound.Add(strEventSound, _soundEffect);
        }
        else if (nTypeSFX == nSFXType.eUI_BGM)
        {
            _UIBGMSound.Add(strEventSound, _soundEffect);
        }
        else if (nTypeSFX == nSFXType.eCar_BGM)
        {
            _GameBGMSound.Add(strEventSound, _soundEffect);
        }
        else
        {
            // An unrecognized type is logged and filed with the UI sounds.
            Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!!error SFX type!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            _UIdicSound.Add(strEventSound, _soundEffect);
        }

        return _soundEffect;
    }

    /// <summary>
    /// The dictionaries are searched in the same order as in AddSound, but nothing is created. A
    /// missing name returns null.
    /// </summary>
    private SoundInfo GetSoundByName(string strSound)
    {
        SoundInfo _soundEffect = null;
        if (_UIdicSound.ContainsKey(strSound))
        {
            _UIdicSound.TryGetValue(strSound, out _soundEffect);
            return _soundEffect;
        }
        if (_dicSound.ContainsKey(strSound))
        {
            _dicSound.TryGetValue(strSound, out _soundEffect);
            return _soundEffect;
        }
        if (_UIBGMSound.ContainsKey(strSound))
        {
            _UIBGMSound.TryGetValue(strSound, out _soundEffect);
            return _soundEffect;
        }
        if (_GameBGMSound.ContainsKey(strSound))
        {
            _GameBGMSound.TryGetValue(strSound, out _soundEffect);
            return _soundEffect;
        }
        return null;
    }

    #endregion // 内部函数
    #region // 公共函数
    /// <summary>
    /// 设置音效参数（用于控制汽车音效）
    /// </summary>
    /// <param name="soundName">对应的音效临时名字</param>
    /// <param name="value">值</param>
    public void SetParameter(string soundName, string name, float value)
    {
        // The parameter is set by name on the stored instance. Unknown sounds, or sounds without
        // an instance, are ignored.
        SoundInfo sfx = GetSoundByName(soundName);
        if (sfx != null && sfx._SFXEvent != null)
        {
            sfx._SFXEvent.setParameterValue(name, value);
        }
    }
    /// <summary>
    /// 根据名字判断音效是否在播放
    /// </summary>
    /// <param name="soundName"></param>
    /// <returns></returns>
    public bool IsPlaying(string soundName)
    {
        // Unregistered names report false instead of failing.
        SoundInfo sfx = GetSoundByName(soundName);
        if (sfx != null)
        {
            return IsPlaying(sfx._SFXEvent);
        }
        return false;
    }
    /// <summary>
    /// 判断事件实例是否在播放
    /// </summary>
    /// <param name="sfxEvent"></param>
    /// <returns></returns>
    public bool IsPlaying(EventInstance sfxEvent)
    {
        // Any state other than STOPPED counts as playing, including STARTING and STOPPING. An
        // invalid instance reports false.
        PLAYBACK_STATE playbackState;
        if (sfxEvent != null && sfxEvent != null && sfxEvent.isValid())
        {
            sfxEvent.getPlaybackState(out playbackState);
            return playbackState != PLAYBACK_STATE.STOPPED;
        }
        return false;
    }

    #endregion // 公共函数
}
