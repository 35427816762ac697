/*
 * Manages full-screen input-blocking layers, one per panel depth, created under the GUIManager's
 * UI root. AddStopTouchLayer turns on the existing layer for a depth, or builds one: a UIPanel at
 * that depth whose child widget carries a trigger BoxCollider and a click handler that does
 * nothing, so clicks land on it. RemoveStopTouchLayer only deactivates a layer,
 * ClearStopTouchLayers destroys them all and empties the dictionary, and IsStopTouchLayerActive
 * reports whether any layer is on.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UIStopTouchLayer
{
    /// <summary>
    /// Keyed by panel depth; entries stay, active or not, until ClearStopTouchLayers.
    /// </summary>
    private static Dictionary<int, GameObject> mSTLayerDic = new Dictionary<int, GameObject>();
    private const int mDefaultStopTouchLayerDepth = 1000;

    public static bool IsStopTouchLayerActive()
    {
        foreach (KeyValuePair<int, GameObject> kvPair in mSTLayerDic)
        {
            // activeSelf reads only the layer's own flag, so a layer counts as active even if a
            // parent is inactive.
            if (kvPair.Value.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    public static void AddStopTouchLayer(int stLayerDepth = mDefaultStopTouchLayerDepth)
    {
        CAppLogPrint.InfoFormat("UIStopTouchLayer 开启遮挡");
        // A depth already built is reused by switching it on, so the dictionary never gets a
        // duplicate key.
        if (mSTLayerDic.ContainsKey(stLayerDepth))
        {
            Utils.SetGameObjectActive(mSTLayerDic[stLayerDepth], true);
            return;
        }

        CreateStopTouchLayer(stLayerDepth);
    }

    /// <summary>
    /// Unknown depths are ignored; the layer object is kept so a later Add can switch it back on.
    /// </summary>
    public static void RemoveStopTouchLayer(int stLayerDepth = mDefaultStopTouchLayerDepth)
    {
        CAppLogPrint.InfoFormat("UIStopTouchLayer 关闭遮挡");
        if (mSTLayerDic.ContainsKey(stLayerDepth))
        {
            Utils.SetGameObjectActive(mSTLayerDic[stLayerDepth], false);
        }
    }

    public static void ClearStopTouchLayers()
    {
        foreach (KeyValuePair<int, GameObject> kvPair in mSTLayerDic)
        {
            // Object.Destroy takes effect at the end of the frame, but the entries are removed at
            // once, so a later Add for the same depth builds a new layer.
            Object.Destroy(kvPair.Value);
        }
        mSTLayerDic.Clear();
    }

    private static void CreateStopTouchLayer(int stLayerDepth)
    {
        GameObject goUIRoot = Singleton<GUIManager>.Instance.UIRoot;
        // Without a UI root nothing is built or recorded, so the next AddStopTouchLayer for that
        // depth tries again.
        if (null == goUIRoot)
        {
            return;
        }

        GameObject goStLayer = new GameObject("StopTouchLayer_" + stLayerDepth);
        if (null == goStLayer)
        {
            return;
        }

        goStLayer.transform.parent = goUIRoot.transform;
        goStLayer.transform.localScale = Vector3.one;
        goStLayer.layer = LayerMask.NameToLayer("UI");

        // The same size, in the widget's local units, is given to the widget and to its collider.
        Vector3 vSize = new Vector3(10000, 10000, 1);
        UIPanel goUIPanel = Utils.AddCompomentToGameObjectAndGetIt<UIPanel>(goStLayer, true);
        if (null != goUIPanel)
        {
            goUIPanel.alpha = 1;
            // The panel depth decides which panels this layer sits above in NGUI's ordering.
            goUIPanel.depth = stLayerDepth;
            goUIPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            // Draw calls of this panel start at render queue 15000 instead of following the normal
            // panel order.
            goUIPanel.startingRenderQueue = 15000;
        }

        GameObject goWidget = new GameObject("Widget");
        if (null != goWidget)
        {
            goWidget.transform.parent = goStLayer.transform;
            goWidget.transform.localScale = Vector3.one;
            goWidget.layer = LayerMask.NameToLayer("UI");

            UIWidget goUIWidget = Utils.AddCompomentToGameObjectAndGetIt<UIWidget>(goWidget, true);
            if (null != goUIWidget)
            {
                goUIWidget.width = Mathf.CeilToInt(vSize.x);
                goUIWidget.height = Mathf.CeilToInt(vSize.y);
            }

            //NGUI事件穿透之StopTouchLayer添加碰撞器
            goWidget.AddComponent<BoxCollider>();
            BoxCollider goBC = goWidget.GetComponent<BoxCollider>();
            if (null != goBC)
            {
                goBC.isTrigger = true;
                goBC.center = Vector3.zero;
                // Collider size matches the widget's 10000 by 10000 area, centered on the widget.
                goBC.size = vSize;
            }
            // The handler is empty; the listener gives the collider a click receiver so the click
            // ends here.
            UIEventListener.Get(goWidget).onClick += OnStopTouchLayerClick;
        }
        // Recorded only after the whole layer is built, under the depth that AddStopTouchLayer
        // found missing.
        mSTLayerDic.Add(stLayerDepth, goStLayer);
    }

    public static void OnStopTouchLayerClick(GameObject obj)
    {
    }
}
