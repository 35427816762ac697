/*
 * Manages two trail effects hung under a car's HangPoint/RainbowTrail_L and
 * HangPoint/RainbowTrail_R points. The constructor puts a hidden copy of the fx_rainbow_trail
 * prefab under each point. Begin shows the copies and End hides them. When QualityManager.bIsLow
 * is set, nothing is created and each call only logs and returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Resource;
public class XEffect_BackLight
{
    private Transform _transform;
    private List<Transform> _listTrail;
    private List<GameObject> _listChild;
    private GameObject _tmpCache;

    public XEffect_BackLight(Transform parent)
    {
        _transform = parent;
        _listTrail = new List<Transform>();
        _listChild = new List<GameObject>();
        Init();
    }

    void Init()
    {
        if (QualityManager.bIsLow)
        {
            CAppLogPrint.InfoFormat("尾灯不开1");
            return;
        }
        Transform left = _transform.Find("HangPoint/RainbowTrail_L");
        Transform right = _transform.Find("HangPoint/RainbowTrail_R");
        _tmpCache = ResourceManager.LoadResource<GameObject>("fx_rainbow_trail", LoadedAssetType.AssetType_CarFX);
        // If the prefab or either hang point is missing, no copies are made; Begin and End then
        // find nothing to toggle.
        if (_tmpCache == null || left == null || right == null)
        {
            return;
        }
        _listTrail.Add(left);
        _listTrail.Add(right);
        foreach (Transform t in _listTrail)
        {
            GameObject o = NGUITools.AddChild(t.gameObject, _tmpCache);
            _listChild.Add(o);
            o.gameObject.SetActive(false);
        }
    }

    public void Begin()
    {
        if (QualityManager.bIsLow)
        {
            CAppLogPrint.InfoFormat("尾灯不开2");
            return;
        }
        if (_tmpCache == null)
        {
            return;
        }
        // If the prefab loaded but the copies were never made, this list is empty and the loop
        // does nothing.
        foreach (GameObject o in _listChild)
        {
            o.SetActive(true);
        }
    }

    public void End()
    {
        if (QualityManager.bIsLow)
        {
            CAppLogPrint.InfoFormat("尾灯不开3");
            return;
        }
        if (_listChild.Count <= 0)
        {
            return;
        }
        foreach (GameObject o in _listChild)
        {
            o.SetActive(false);
        }
    }
}
