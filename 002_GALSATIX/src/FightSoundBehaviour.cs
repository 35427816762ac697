/*
 * Plays one-shot sounds while car control actions are active. FightSoundBehaviour receives
 * CarRacing events and, outside guide mode, passes each action's begin and end to SoundStates,
 * which keeps one SoundState per control type. Each frame SoundStates refreshes every state from
 * the local player's state value and lets it play the sounds whose thresholds have been reached.
 * All states share one static clock, so sounds from different actions are spaced at least minTime
 * seconds apart. Init must run before Start, since Start clears the collection that Init creates.
 */
using System.Collections.Generic;
using UnityEngine;


internal class SoundState
{
    /// <summary>
    /// Shared by every SoundState; FightSoundBehaviour.Start overwrites it from the constant table.
    /// </summary>
    static public float minTime = 1.0f;
    /// <summary>
    /// Static, so the spacing applies across all states together rather than per action.
    /// </summary>
    static private float _lastSoundTime = 0.0f;

    public SoundState(Table_CarControlSound data)
    {
        this.data = data;
        this._time = Time.time;
        this._nextTime = _time + data.minPassTime;
        this._values = new List<float>();
        this._sounds = new List<string>();
        // Copies thresholds and sounds in reverse order, e.g. values [10, 20, 30] become [30, 20,
        // 10]; sounds must have at least as many entries as values.
        int i = data.values.Count;
        while (i-- > 0)
        {
            _values.Add(data.values[i]);
            _sounds.Add(data.sounds[i]);
        }
        this._checking = true;
    }

    // return true, if need remove
    public bool Update(Character_Me me)
    {
        this._time = Time.time;
        this._value = me.GetStateValue(data.carControlType);
        return true;
    }

    public void Enter()
    {
        _value = 0.0f;
    }

    // return true, if need remove
    public bool Trigger()
    {
        if (!_checking) { return true; }

        // Epilogue states play their first configured sound once and then stop checking.
        if (data.soundType == ECarControlSoundType.Epilogue)
        {
            Play(data.sounds[0]);
            _checking = false;
            return true;
        }

        // Walks backwards so RemoveAt does not shift entries still to be visited. Each reached
        // threshold is removed, so it plays at most once; with [30, 20, 10] and a value of 25, 10
        // plays, 20 is removed but its sound is suppressed in the same frame when minTime is above
        // zero, and 30 stays.
        int i = _values.Count;
        while (i-- > 0)
        {
            if (_value >= _values[i])
            {
                _values.RemoveAt(i);
                string sound = _sounds[i];
                _sounds.RemoveAt(i);
                Play(sound);
            }
        }

        // Once every threshold is consumed, later calls return at the first check.
        _checking = _values.Count > 0;
        return true;
    }
    public bool Remove(ECarControlType v) { return true; }
    public void Play(string sound)
    {
        if (sound == string.Empty) { return; }

        // A suppressed sound is not retried, because the caller has already removed its threshold.
        if (Time.time - _lastSoundTime < minTime) { return; }

        SoundEventParam param = new SoundEventParam(sound, true, false);
        EventManager.SendEvent(eEventDefine.EventType_SoundEvent, param);

        _lastSoundTime = Time.time;
    }

    float _time;
    float _value;
    float _nextTime;
    List<float> _values;
    List<string> _sounds;
    bool _checking;

    public Table_CarControlSound data;
}

internal class SoundStates
{
    public SoundStates()
    {
        _list = new List<SoundState>();
        _table = TableInit.carControlSound;
        // The local player is captured once here, so SoundStates must be built after the scene
        // model exists.
        _Me = ControlManager.GetControl<InGamingControl>().sceneModel._MySelf;
    }

    public void Clear()
    {
        _list.Clear();
    }

    public void Update()
    {
        int veryI = _list.Count;
        if (veryI < 1) { return;  }
        while (veryI-- > 0)
        {
            SoundState state = _list[veryI];

            state.Update(_Me);
            // Finished states stay in the list until End removes them; their Trigger returns at
            // once.
            state.Trigger();
        }
    }

    public void Start(CarControlParam param)
    {
        ECarControlType type = param._eType;
        // Only one state per control type; a second begin for an active type is ignored.
        if (exist(type)) { return;  }

        Table_CarControlSound soundData = _table.GetData(type);
        if (soundData == null) { return; }

        SoundState state = new SoundState(soundData);
        _list.Add(state);
        state.Enter();
    }

    public void End(CarControlParam param)
    {
        ECarControlType type = param._eType;

        // A type with no table row returns here, before any list entry is touched.
        Table_CarControlSound soundData = _table.GetData(type);
        if (soundData == null) { return; }

        int index = _list.Count;
        // Removes every state of this type, walking backwards so removals don't skip entries.
        while (index-- > 0)
        {
            SoundState state = _list[index];
            if (type == state.data.carControlType)
            {
                _list.RemoveAt(index);
            }
        }
    }

    bool exist(ECarControlType type)
    {
        int index = _list.Count;
        while (index-- > 0)
        {
            SoundState state = _list[index];
            if (state.data.carControlType == type) { return true; }
        }

        return false;
    }

    private List<SoundState> _list;
    private CarControlSound_TableLoader _table;
    private Character_Me _Me;
}

public class FightSoundBehaviour : EventManager.EventProcessInterface
{
    SoundStates _states;

    Dictionary<ECarControlType, bool> _started = new Dictionary<ECarControlType, bool>();

    public void Init()
    {
        _states = new SoundStates();
    }

    public void Start()
    {
        EventManager.RegisterEvent(eEventDefine.EventType_CarRacing, this);

        _states.Clear();
        _started.Clear();

        // Sets the shared spacing that SoundState.Play uses for all states.
        SoundState.minTime = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.CarEventSountMinTime);
    }

    public void Stop()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_CarRacing, this);
    }

    /// <summary>
    /// 事件处理入口，派生类自己做事件过滤(消息ID、事件ID都可以用来进行事件过滤)
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt == eEventDefine.EventType_CarRacing)
        {
            CarControlParam cop = param as CarControlParam;
            if (cop != null)
            {
                OnCarControl(cop);
            }
            return;
        }
    }

    public void Update()
    {
        _states.Update();
    }

    void OnCarControl(CarControlParam param)
    {
        // Both begin and end events are dropped during the guide, so a state started earlier stays
        // until an end arrives outside the guide.
        if (GuideStatic.IsGuiding()) { return; }

        ECarControlType type = param._eType;
        // release current
        if (param._bActionBegin)
        {
            _states.Start(param);
        }
        else
        {
            _states.End(param);
        }
    }
}
