/*
 * Loads, owns and plays the particle effects attached to one car, keyed by ECarEffect. The
 * constructor starts InitFront as a coroutine, which loads effect prefabs one after another,
 * clones each under a named child of the car and registers it in dicEffect; on low quality nothing
 * is loaded. Play, Stop and Get return false or null for ids not yet registered, so callers may
 * run before loading ends. Paired helpers drive left and right instances together, and
 * StopAllEffect calls destory on every entry and empties the dictionary.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Resource;

/// <summary>
/// One level-configured effect: id, asset name and hang-point path; InitFront loads one per entry
/// in the level's _listEffectInfo.
/// </summary>
public class EffectInfo
{
	public ECarEffect _effectId;
	public string _strname;
	public string _strPath;
}

public class EffectManager {
    private GameObject mParent = null;
    private CarControl mcarControl = null;
    /// <summary>
    /// Holds one object per id; AddEffect keeps only the first load registered under an id.
    /// </summary>
    private Dictionary<ECarEffect, XEffectObject> dicEffect = null;
	public XEffect_BackLight backLight { get; private set; }
	public EffectManager(GameObject go, CarControl control)
	{
        mParent = go;
        mcarControl = control;
		dicEffect = new Dictionary<ECarEffect, XEffectObject>();
		// The back light is built at once, unlike the other effects, which arrive later through
		// the coroutine.
		backLight = new XEffect_BackLight(go.transform);
		// The constructor returns before any effect is loaded.
		CoroutineManager.StartCoroutine (InitFront());
	}
    public bool Play(ECarEffect name)
    {
        if (!dicEffect.ContainsKey(name))
            return false;
        dicEffect[name].Play();
        return true;
    }
    public bool Play(ECarEffect name, Vector3 vPos)
    {
        if(!dicEffect.ContainsKey(name))
            return false;
        dicEffect[name].Play(vPos);
        return true;
    }
    public bool Stop(ECarEffect name)
    {
        if(!dicEffect.ContainsKey(name))
            return false;
        dicEffect[name].Stop();
        return true;
    }
    /// <summary>
    /// Returns null both for an unregistered id and for an object that is not a T.
    /// </summary>
    public T Get<T>(ECarEffect name) where T : XEffectObject
	{
		if(!dicEffect.ContainsKey(name))
			return null;
		return dicEffect[name] as T;
	}

	public void PlayNitrogen()
	{
        Play(ECarEffect.Car_Nitrogen_L);
        Play(ECarEffect.Car_Nitrogen_R);
    }

    public void StopNitrogen()
    {
        Stop(ECarEffect.Car_Nitrogen_L);
        Stop(ECarEffect.Car_Nitrogen_R);
        StopPefectNitrogen();
    }

	public void PlayPefectNitrogen()
	{
		// The extra perfect-nitro effects play only at the Fantastic effect level.
		if(QualityManager.EffectLevel!=eEffectLevel.Fantastic)
			return ;

		Play(ECarEffect.Car_Nitrogen_Lasi1);
		Play(ECarEffect.Car_Nitrogen_Lasi2);
		Play(ECarEffect.Car_Nitrogen_Lasi3);
        Play(ECarEffect.Car_Nitrogen_Speedline);
    }

	public void StopPefectNitrogen()
	{
		Stop(ECarEffect.Car_Nitrogen_Lasi1);
		Stop(ECarEffect.Car_Nitrogen_Lasi2);
		Stop(ECarEffect.Car_Nitrogen_Lasi3);
        Stop(ECarEffect.Car_Nitrogen_Speedline);
    }

    public void SetNitrogenColor( int level)
    {
        XEffect_Nitrogen nitrogenEffect = Get<XEffect_Nitrogen>(ECarEffect.Car_Nitrogen_L);
        if (nitrogenEffect != null)
            nitrogenEffect.SetNitrogenColor(level);
        nitrogenEffect = Get<XEffect_Nitrogen>(ECarEffect.Car_Nitrogen_R);
        if (nitrogenEffect != null)
            nitrogenEffect.SetNitrogenColor(level);
    }
	public void PlayWrecked()
	{
        // Every registered effect is stopped first, so only the crash effect stays playing.
        foreach(KeyValuePair<ECarEffect,XEffectObject> pair in dicEffect)
        {
            pair.Value.Stop();
        }
        Play(ECarEffect.Car_Wrecked);
    }
    public void StopWrecked()
    {
        Stop(ECarEffect.Car_Wrecked);
    }
    public void PlayCarCollide(Vector3 vPos)
    {
        Play(ECarEffect.Car_Collide, vPos);
    }
    public void StopCarCollide()
    {
        Stop(ECarEffect.Car_Collide);
    }

    public void PlaylandingEffect()
	{
		Play(ECarEffect.Car_Landing);
	}

	public void StoplandingEffect()
	{
		Stop(ECarEffect.Car_Landing);
	}

	public void PlayBackFire()
	{
        Play(ECarEffect.CarBackfire_L);
        Play(ECarEffect.CarBackfire_R);
	}

    public void StopBackFire()
    {
        Stop(ECarEffect.CarBackfire_L);
        Stop(ECarEffect.CarBackfire_R);
    }
    public void PlayFireRoll()
    {
        Play(ECarEffect.CarFireRoll_RL);
        Play(ECarEffect.CarFireRoll_RR);
    }
    public void StopFireRoll()
    {
        Stop(ECarEffect.CarFireRoll_RL);
        Stop(ECarEffect.CarFireRoll_RR);
    }

	public void StopAllEffect()
	{
		foreach (KeyValuePair<ECarEffect,XEffectObject> pair in dicEffect) {
			if(pair.Value!=null)
				pair.Value.destory ();
		}

		// Play and Stop then return false for these ids unless a load still running registers them
		// again.
		dicEffect.Clear ();
	}
    /// <summary>
    /// Loads the asset by name and clones it under the child at path; if that child or the asset is
    /// missing, the effect is skipped with no error.
    /// </summary>
    IEnumerator AddEffect(string path, ECarEffect effect,string name)
    {
        yield return CoroutineManager.StartCoroutine(
            ResourceManager.AsyncLoadResource<GameObject>(
            name,
            LoadedAssetType.AssetType_CarFX,
            delegate(GameObject go)
            {
                Transform tParaent = mParent.transform.Find(path);
                if (tParaent != null && go != null)
                {
                    go = GameObject.Instantiate(go) as GameObject;
                    XEffectObject xEffectObject = UIUtils.GetCustomComponent<XEffectObject>(go);
                    Utils.AddChild(tParaent.gameObject, go);
                    if (!dicEffect.ContainsKey(effect))
                    {
                        dicEffect.Add(effect, xEffectObject);
                        xEffectObject.SetCarControl(mcarControl);
                        xEffectObject.SetCarEffect(effect);
                        // New instances are registered in an inactive state.
                        xEffectObject.gameObject.SetActive(false);
                    }
                }
            }));
    }
    IEnumerator InitFront()
    {
        // Low quality leaves dicEffect empty, so every Play and Stop returns false.
        if (QualityManager.bIsLow)
        {
            CAppLogPrint.InfoFormat("特效管理器不开");
            yield break;
        }

        // Each yield waits for the previous load, so effects are registered in this order.
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_flame_L", ECarEffect.Car_Nitrogen_L, "fx_nitro_flame"));
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_flame_R", ECarEffect.Car_Nitrogen_R, "fx_nitro_flame"));

        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_huohua_L", ECarEffect.Car_HuoHua_L, "fx_fire"));
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_huohua_R", ECarEffect.Car_HuoHua_R, "fx_fire"));

        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_danqixiaoguo", ECarEffect.Car_danqixiaoguo, "fx_nitro_ping"));


        
        InGamingControl control = ControlManager.GetControl<InGamingControl>();

        // Level effects load before the fixed ones below; because the first id wins, a level entry
        // with, say, Car_Wrecked keeps the later fx_carcrash from being registered.
        foreach(var it in control._initMatch.levelInfoData._listEffectInfo)
        {
            yield return CoroutineManager.StartCoroutine(AddEffect(it._strPath, it._effectId, it._strname));
        }

        //small wheel smoke
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_yanwu", ECarEffect.CarWheel_Smoke, "fx_smoke"));

        //fx_smokeDust
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_yanwu", ECarEffect.CarWheel_DustSmoke, "fx_smokeDust"));

        // Several smoke variants share the same FX_yanwu hang point.
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_yanwu", ECarEffect.CarWheel_GrassSmoke, "fx_smokeGrass"));
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/FX_yanwu", ECarEffect.CarWheel_WoodSmoke, "fx_smokeWood"));

        yield return CoroutineManager.StartCoroutine(AddEffect("CarBody", ECarEffect.Car_Wrecked, "fx_carcrash"));

        //config fx
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_flame_L", ECarEffect.CarBackfire_L, "fx_backfire"));
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_flame_R", ECarEffect.CarBackfire_R, "fx_backfire"));


        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/RR", ECarEffect.CarFireRoll_RR, "fx_fireroll"));
        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/RL", ECarEffect.CarFireRoll_RL, "fx_fireroll"));

        yield return CoroutineManager.StartCoroutine(AddEffect("CarBody", ECarEffect.Car_Collide, "fx_CarCollidefire"));

        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_lasi_1", ECarEffect.Car_Nitrogen_Lasi1, "fx_nitro_lasi"));

        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_lasi_2", ECarEffect.Car_Nitrogen_Lasi2, "fx_nitro_lasi"));

        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_lasi2_1", ECarEffect.Car_Nitrogen_Lasi3, "fx_nitro_lasi2"));

        yield return CoroutineManager.StartCoroutine(AddEffect("HangPoint/Nitrogen/fx_nitro_speedline", ECarEffect.Car_Nitrogen_Speedline, "fx_nitro_speedline"));

        // Runs only after every load finishes, and never on low quality.
        InitDont();
    }

	void InitDont()
	{
        //初始化好了之后,开启道具特效里的一些粒子特效
        PlaySmallWater();
    }

	//小水花
    void PlaySmallWater()
	{
		// These water ids are not in the fixed list above, so they play only when the level list
		// supplied them.
		Play(ECarEffect.CarWheel_FL_Water1);
        Play(ECarEffect.CarWheel_FR_Water1);
        Play(ECarEffect.CarWheel_RL_Water1);
        Play(ECarEffect.CarWheel_RR_Water1);
    }
}
