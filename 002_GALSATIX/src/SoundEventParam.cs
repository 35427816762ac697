/*
 * Event payloads for sound: SoundEventParam normalises an event path and picks a sound category
 * from it, while SoundTriggerParam carries a numeric trigger id and logs its creation.
 */
using System.Collections.Generic;
using static EventManager;
using UnityEngine;

public class SoundEventParam : EventParamInterface
{
    public bool play { get; private set; }
    public string path { get; private set; }
    public bool load = false;
    public bool allowFadeout;
    public GameObject target;

    public SoundManager.nSFXType sfxType;

    public SoundEventParam(string path, bool play = true, bool allowFadeout = false)
    {
        // path must be non-null; every "event:/" is removed, then the first of UISFX, CarSFX,
        // Music found decides sfxType, e.g. "event:/UISFX/Click" gives eUI_SFX; no match leaves
        // the default.
        this.path = path.Replace("event:/", string.Empty);
        this.play = play;
        this.allowFadeout = allowFadeout;
        if (this.path.IndexOf("UISFX") != -1)
            sfxType = SoundManager.nSFXType.eUI_SFX;
        else if (this.path.IndexOf("CarSFX") != -1)
            sfxType = SoundManager.nSFXType.eCar_SFX;
        else if (this.path.IndexOf("Music") != -1)
            sfxType = SoundManager.nSFXType.eCar_BGM;
    }
}

public class SoundTriggerParam : EventParamInterface
{
    static private Dictionary<int, float> timeMap = new Dictionary<int, float>();
    public bool play = true;
    public int id = 0;

    public SoundTriggerParam(string desc, int id, bool play = true)
    {
        this.id = id;
        this.play = play;

        CAppLogPrint.ErrorFormat("------------------{0} {1} {2}", desc, this.id, this.play);
    }
}
