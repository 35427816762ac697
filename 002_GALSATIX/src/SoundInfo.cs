/*
 * Fades FMOD mixer buses toward target volumes, and tracks FMOD event instances so that they can
 * be played, stopped, paused and resumed as a group. Each BusVolume eases one bus fader toward a
 * target on each Update call. SoundInfo wraps one event instance, and Init must run after
 * eventDescription is set. The first such Init builds shared static state: the bus list, the level
 * map and the level cache. Play and Stop add instances to and remove them from a shared playing
 * list. The static Pause and Resume walk that list and a paused list, and Reset empties both lists
 * and the id map.
 */
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;
using System;
using static TableInit;

/// <summary>
/// Fades one bus fader toward a target, one step per Update call. It does nothing when the bus
/// handle was null or invalid at construction.
/// </summary>
public class BusVolume
{
    private FMOD.Studio.Bus _bus;

    private float _target;

    /// <summary>
    /// Fraction of the remaining gap closed per Update, passed to Mathf.Lerp as its t value.
    /// </summary>
    private float _dir;

    public string name;

    /// <summary>
    /// True when no fade is pending. It starts true so that Update is idle until SetTarget is
    /// called.
    /// </summary>
    public bool finish;
    /// <summary>
    /// Seconds left before a fade begins. Update subtracts Time.deltaTime from it until it is no
    /// longer positive.
    /// </summary>
    private float _delay;
    private bool _enabled;
    public BusVolume(FMOD.Studio.Bus bus,string name)
    {
        _bus = bus;
        finish = true;
        _dir = 0f;
        this.name = name;
        _enabled = (_bus != null && _bus.isValid());
    }

    /// <summary>
    /// Starts a fade toward v, compared against the fader level read at call time.
    /// </summary>
    public void SetTarget(float v)
    {
        if (!_enabled)
        {
            return;
        }
        _target = v;
        float now = 0;
        finish = false;
        _bus.getFaderLevel(out now);
        // Lowering is immediate and fast, closing 90% of the gap per update. Raising waits 2
        // seconds, then closes 5% per update.
        if (_target < now)
        {
            _dir = 0.9f;
            _delay = 0f;
        }
        else
        {
            _delay = 2f;
            _dir = 0.05f;
        }
    }
    public void Update()
    {
        if (!_enabled)
        {
            return;
        }
        if (finish)
        {
            return;
        }
        // While the delay runs, the fader is left untouched.
        if (_delay > 0f)
        {
            _delay -= Time.deltaTime;
            return;
        }
        float now = 0;
        _bus.getFaderLevel(out now);
        float nextLevel = 0;
        // Example lowering from 1.0 to 0.2: the fader goes to 0.28, then 0.208. The next step
        // would be about 0.0072, below 0.01, so the fader snaps to 0.2.
        nextLevel = Mathf.Lerp(now, _target, _dir);
        // Without this snap the exponential approach would never reach the target exactly, and
        // finish would stay false.
        if (Mathf.Abs(nextLevel - now) < 0.01f)
        {
            finish = true;
            nextLevel = _target;
        }
        _bus.setFaderLevel(nextLevel);
    }
}


public class SoundInfo
{
    public string strSoundEvent = string.Empty;
    /// <summary>
    /// Only indices 0 to 2 are reset to 1.0 by the first Init. Indices 3 and 4 keep their
    /// initializer values.
    /// </summary>
    public static List<float> globalBusVolumeList = new List<float> { 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };
    private static List<float> targetBusVolumeList = new List<float> { 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };
    private static FMOD.Studio.Bus bus_SFX = null;
    private static FMOD.Studio.Bus bus_MUSIC = null;
    private static FMOD.Studio.Bus bus_Test = null;
    private static List<BusVolume> busList;

    public static bool autoVolume = true;
    public FMOD.Studio.EventInstance _SFXEvent;
    //发动机转速
    private FMOD.Studio.ParameterInstance sndParaEngineRPM;
    //发动机负荷
    private FMOD.Studio.ParameterInstance sndParaEngineLoad;
    //漂移效果
    public FMOD.Studio.ParameterInstance sndSkidFactor;

    /// <summary>
    /// Maps an event GUID string to the first SoundInfo initialized for that event. Later instances
    /// of the same event do not replace it.
    /// </summary>
    private static Dictionary<string, SoundInfo> _idMap = new Dictionary<string, SoundInfo>();
    private static List<SoundInfo> _playingList = new List<SoundInfo>();    //保存记录正在播放的sound对象
    private static List<SoundInfo> _pauseList = new List<SoundInfo>();        //暂时pasue的集合  游戏暂停时 放入该集合
    public static bool _playListDirty = false;
    public FMOD.Studio.EventDescription eventDescription;
    public  bool is3D = false;
    private Dictionary<string,USER_PROPERTY> _userData = null;

    private int volumeLevel;
    /// <summary>
    /// Records the event path and, when eventDescription is set, fetches the RPM, Load and
    /// skidfactor parameters. It then registers the GUID and assigns this instance's volume level.
    /// If eventDescription is null it returns early, and no static setup happens.
    /// </summary>
    public void Init(string soundEvent)
    {
        strSoundEvent = soundEvent;
        if (eventDescription == null)
        {
            return;
        }
        //获取发动机参数
        if (_SFXEvent != null)
        {
            _SFXEvent.getParameter("RPM", out sndParaEngineRPM);
            _SFXEvent.getParameter("Load", out sndParaEngineLoad);
            _SFXEvent.getParameter("skidfactor", out sndSkidFactor);
        }
        _userData = new Dictionary<string, USER_PROPERTY>();
        Guid soundId;
        eventDescription.getID(out soundId);
        string gid = soundId.ToString();
        if (!_idMap.ContainsKey(gid))
        {
            _idMap[gid] = this;
        }
        // Static setup runs only once, because Reset does not clear busList or the level maps.
        if (busList == null)
        {
            _currentLevels = new List<int>();
            globalBusVolumeList[0] = 1.0f;
            globalBusVolumeList[1] = 1.0f;
            globalBusVolumeList[2] = 1.0f;
            targetBusVolumeList[0] = 1.0f;
            targetBusVolumeList[1] = 1.0f;
            targetBusVolumeList[2] = 1.0f;


            busList = new List<BusVolume>();
            bus_MUSIC = FMODUnity.RuntimeManager.GetBus("bus:/MUSIC");
            bus_SFX = FMODUnity.RuntimeManager.GetBus("bus:/SFX");
            bus_Test = FMODUnity.RuntimeManager.GetBus("bus:/Test");        //测试BUS
            // The order fixes the indices used by SetBusTargetValue: 0 is Test, 1 is SFX and 2 is
            // MUSIC.
            busList.Add(new BusVolume(bus_Test, "Test"));
            busList.Add(new BusVolume(bus_SFX, "SFX"));
            busList.Add(new BusVolume(bus_MUSIC, "MUSIC"));

            _currentLevels.Add(0);
            _currentLevels.Add(0);
            _currentLevels.Add(0);
            // Each entry is "prefix:level", with entries separated by "|". A non-empty constant
            // table value replaces this default.
            string levelConfig = "CarEngine:2|CarSFX:2|Music:3|NewUI:1|UISFX:1";
            if (TableInit.ConstantData.Exist(EConstant_ID.sound_type))
            {
                string LevelStr = ConstantData.GetStringConstantById(EConstant_ID.sound_type);
                if (!string.IsNullOrEmpty(LevelStr))
                {
                    levelConfig = LevelStr;
                }
            }
            _volumeLevelMap = new Dictionary<string, int>();
            _cacheLevel = new Dictionary<string, int>();
            string[] entries = levelConfig.Split("|".ToCharArray());
            int pos = entries.Length;
            // The entries are walked from last to first and the first key seen is kept, so a later
            // duplicate prefix in the string wins over an earlier one.
            while (pos-- > 0)
            {
                
                string entry = entries[pos];
                string[] pair = entry.Split(":".ToCharArray());
                string eventStr = pair[0];
                int vol = Utils.ToInt32(pair[1]);
                
                
                if (!_volumeLevelMap.ContainsKey(eventStr))
                {
                    _volumeLevelMap[eventStr] = vol;
                }
            }
        }
        volumeLevel = getVolumeLevel(strSoundEvent);
    }

    private static Dictionary<string, int> _volumeLevelMap;
    private static Dictionary<string, int> _cacheLevel;

    /// <summary>
    /// Has no effect until the first Init has built busList. The index follows the order in which
    /// buses were added.
    /// </summary>
    public static void SetBusTargetValue(int index, float v)
    {
        if (busList == null)    //如果busList没有实例化 返回
        {
            return;     
        }
        if (busList[index] == null)
        {
            return;
        }
        busList[index].SetTarget(v);
    }

    /// <summary>
    /// Picks the longest configured prefix that the path starts with, stores its level minus one,
    /// clamps the result at 0 and caches it per path. For example, with the entries Car:3 and
    /// CarEngine:2, the path "CarEngine/Idle" gives 1. A path with no matching prefix gives 0.
    /// </summary>
    private int getVolumeLevel(string path)    //根据path 给予不同的等级
    {
        if (_cacheLevel.ContainsKey(path))    //level已经缓存过 
        {
            return _cacheLevel[path];
        }
        int bestLen = -1;
        int bestLevel = 0;
        foreach (var item in _volumeLevelMap)
        {
            string namePath = item.Key;
            int level = item.Value;
            if (path.StartsWith(namePath))    //如果当前的event,以namePath开头  更加细化,直到找到 最名名的path
            {
                int thisLen = namePath.Length;
                if (thisLen > bestLen)
                {
                    bestLen = thisLen;
                    bestLevel = level - 1;
                }
            }
        }
        if (bestLevel < 0) bestLevel = 0;

        if (!_cacheLevel.ContainsKey(path))
        {
            _cacheLevel[path] = bestLevel;
        }
        return bestLevel;
    }

    private static List<int> _currentLevels;
    private static List<int> _configVolumeList;

    /// <summary>
    /// 设置引擎发动机的转速  0-1 因为FMOD中最大值设置为1
    /// </summary>
    /// <param name="value"></param>
    public void SetEngineRPM(float value)
    {
        if (_SFXEvent != null && sndParaEngineRPM != null)
        {
            sndParaEngineRPM.setValue(value);
        }
    }

    /// <summary>
    /// 设置引擎发动机负荷
    /// </summary>
    /// <param name="value"></param>
    public void SetEngineLoad(float value)
    {
        if (_SFXEvent != null && sndParaEngineLoad != null)
        {
            sndParaEngineLoad.setValue(value);
        }
    }
   
    /// <summary>
    /// 设置转弯漂移音效
    /// </summary>
    /// <param name="value"></param>
    public void SetkidFactor(float value)
    {
        if (_SFXEvent != null && sndSkidFactor != null)
        {
            sndSkidFactor.setValue(value);
        }
    }

    /// <summary>
    /// 播放Sound
    /// </summary>
    /// <param name="reset">是否重新开始</param>

    public void Play(bool reset=true)
    {
        // Resuming clears the paused flag and removes the instance from the paused list. Then,
        // unless the event is still playing and reset is false, the user data is read and the
        // event is started again.
        if ( _SFXEvent != null && _SFXEvent.isValid())
        {
            bool paused;
            _SFXEvent.getPaused(out paused);
            if (paused)
            {
                _SFXEvent.setPaused(false);
            }
            _pauseList.Remove(this);
            if (!IsPlaying() || reset)    //没有播放或者重新播放
            {
                CAppLogPrint.InfoFormat("播放：{0}", strSoundEvent);
                if (eventDescription != null)
                {
                    readUserData();
                }
              _SFXEvent.start();
              // The volume list is loaded lazily and shared by every instance. If the table has no
              // entry for it, it stays null and the lookup is tried again on the next Play.
              if (_configVolumeList == null)    //配置文件音量等级为空
              {
                if (ConstantData.Exist(EConstant_ID.CarEventSountVolumeLevel))
                {
                        _configVolumeList = ConstantData.GetListIntConstantById(EConstant_ID.CarEventSountVolumeLevel);
                        if (_configVolumeList == null)
                        {
                            _configVolumeList = new List<int> { 100, 10, 10 }; //默认音量
                        }
                }
            }
            }
            else
            {
                // Removing the instance here and adding it back below keeps exactly one entry for
                // it in the playing list.
                _playingList.Remove(this);    //移除 已经播放完成的
            }
            if (!_playingList.Contains(this))
            {
                _playingList.Add(this);
            }
            // The flag is set on every valid Play, whether or not the event was restarted.
            _playListDirty = true;
        }
        else
        {
            CAppLogPrint.ErrorFormat("声音播放出错：{0}", strSoundEvent);
        }
    }

    /// <summary>
    /// 读取FMOD中的UserData 字段
    /// </summary>
    private void readUserData()
    {
        // Fills _userData once per instance. An existing entry blocks another read, so properties
        // are fetched only on the first Play with autoVolume on.
        if (!autoVolume)
        {
            return;
        }
        Guid soundId;
        // User properties are read for each instance; an instance that already holds them skips
        // the read.
        if (eventDescription.getID(out soundId) != FMOD.RESULT.OK || _userData.Count > 0)
        {
            return;
        }
       
        USER_PROPERTY vol;
        int c = 0;
        if (eventDescription.getUserPropertyCount(out c) == FMOD.RESULT.OK)
        {
            // Indices are walked from high to low and the first name seen is kept, so for a
            // duplicate name the entry with the higher index is the one stored.
            while(c-- > 0)
            {
                if (eventDescription.getUserPropertyByIndex(c, out vol) == FMOD.RESULT.OK)
                {
                    if (_userData.ContainsKey(vol.name))
                    {
                        continue;
                    }
                    _userData[vol.name] = vol;
                }
            }
        }
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    /// <param name="AllowFadeout">是否CrossFade</param>
    public void Stop(bool AllowFadeout = false)
    {

        // The instance leaves the playing list even if it had already stopped. The dirty flag is
        // set only when a stop was actually issued.
        if (_SFXEvent != null && _SFXEvent.isValid())
        {
            _playingList.Remove(this);
            if (IsPlaying())
            {
                _SFXEvent.stop(AllowFadeout?STOP_MODE.ALLOWFADEOUT:STOP_MODE.IMMEDIATE);
                _playListDirty = true;
            }
        }
    }

    /// <summary>
    /// 是否正在播放
    /// </summary>
    /// <returns></returns>
    public bool IsPlaying()
    {
        FMOD.Studio.PLAYBACK_STATE state;
        if (_SFXEvent != null && _SFXEvent.isValid())
        {
            _SFXEvent.getPlaybackState(out state);
            // Every state except STOPPED counts as playing, including STARTING and STOPPING.
            return (state != PLAYBACK_STATE.STOPPED);
        }
        return false;
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Release()
    {
        // Frees the FMOD instance but leaves this object in the playing list, the paused list and
        // _idMap.
        if (_SFXEvent != null && _SFXEvent.isValid())
        {
            _SFXEvent.release();
        }
    }

    private static int playingCount = 0;

    /// <summary>
    /// Pauses music through SoundManager, then pauses each listed instance that is still playing
    /// and records it, so that Resume unpauses only those instances.
    /// </summary>
    public static void Pause()
    {
        Singleton<SoundManager>.Instance.SetMusicPaused(true);
        int c = _playingList.Count;
        while (c-- > 0)
        {
            SoundInfo info = _playingList[c];
            if (info.IsPlaying())
            {
                _pauseList.Add(info);
                info._SFXEvent.setPaused(true);
            }
        }
    }
    
    /// <summary>
    /// Unpauses the recorded instances that still report playing, then empties the record. An
    /// instance that stopped in the meantime is dropped without being unpaused.
    /// </summary>
    public static void Resume()
    {
        Singleton<SoundManager>.Instance.SetMusicPaused(false);
        int c = _pauseList.Count;
        while (c-- > 0)
        {
            SoundInfo info = _pauseList[c];
            if (info.IsPlaying())  //开始手里暂停的音乐
            {
                info._SFXEvent.setPaused(false);
            }
        }
        _pauseList.Clear();  //清理
    }

    /// <summary>
    /// Clears only the instance tracking. The bus list, the level map, the level cache and the
    /// loaded volume list survive for the life of the process.
    /// </summary>
    public static void Reset()
    {
        _pauseList.Clear();
        _playingList.Clear();
        _idMap.Clear();
    }

}
