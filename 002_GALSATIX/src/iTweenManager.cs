/*
 * Registers named iTweenPath components and starts iTween moves, routing each tween's completion
 * through a helper child object that carries an iTweenItem. Paths are loaded from prefabs into
 * iTweenDic by name, and the loaded instances are kept per url in iTweenGameobjectsDic so Clear
 * can destroy them. MoveToAlongPath needs a registered path name; MoveToPosition and LerpMoving
 * tween to a point and do not check the registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Resource;

public class iTweenManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static iTweenManager    Instance = null; 
    public Dictionary<string, iTweenPath> iTweenDic = new Dictionary<string, iTweenPath>();
    public Dictionary<string, GameObject> iTweenGameobjectsDic = new Dictionary<string, GameObject>();

    protected virtual void Awake()
    {
        Instance = this;
    }

    public void AddiTweenPathesFromPrefab(string url, Transform parTransform = null)
    {
        // Each url is loaded and instantiated at most once until Clear is called.
        if (iTweenGameobjectsDic.ContainsKey(url))
        {
            return;
        }

        GameObject tweenPrefab = ResourceManager.LoadResource<GameObject>(url, LoadedAssetType.AssetType_CarCamPath);
        if (null == tweenPrefab)
        {
            CAppLogPrint.ErrorFormat("Load TweenItem prefab at path : {0} error!",url);
            return;
        }

        // The instance is placed under parTransform at zero local position and rotation.
        GameObject go = Utils.InstantiateGameObject(tweenPrefab, null, parTransform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        iTweenGameobjectsDic.Add(url, go);

        iTweenPath[] pathes = go.GetComponents<iTweenPath>();
        if (!Utils.IsArrayNullOrEmpty(pathes))
        {
            foreach (iTweenPath itp in pathes)
            {
                AddiTweenPathItem(itp);
            }
        }
    }

    public void AddiTweenPathItem(string pathName)
    {

    }

    /// <summary>
    /// 添加Tween路径
    /// </summary>
    /// <param name="tweenPath"></param>
    public void AddiTweenPathItem(iTweenPath tweenPath)
    {
        // The first path registered under a name wins; null and later duplicates are ignored.
        if (null == tweenPath || iTweenDic.ContainsKey(tweenPath.pathName))
        {
            return;
        }

        iTweenDic.Add(tweenPath.pathName, tweenPath);
    }

    public void EnableiTweenPath(string pathName, bool enable)
    {
        if (iTweenDic.ContainsKey(pathName))
        {
            iTweenDic[pathName].enabled = enable;
        }
    }

    public void Clear()
    {
        foreach (KeyValuePair<string,GameObject> kvp in iTweenGameobjectsDic)
        {
            Utils.SafeDestroyGameObject(kvp.Value);
        }
        iTweenDic.Clear();
        iTweenGameobjectsDic.Clear();
        Client.ClearMem = true;
    }

    public void MoveToAlongPath(GameObject toMoveGo, string pathName, bool isReverse, float time, iTween.EaseType easeType, Vector3 lookAtPos,
                                string loopDes, bool moveToPath, bool lookAt, Action<string> completeAction)
    {
        // Only paths in iTweenDic are accepted, but the node list itself is read from iTweenPath's
        // static lookup under the same name.
        if (!iTweenDic.ContainsKey(pathName))
        {
            CAppLogPrint.ErrorFormat("iTween with name {0} is not existed!", pathName);
            return;
        }

        iTweenPath tempiTP;
        iTweenPath.paths.TryGetValue(pathName, out tempiTP);
        Hashtable hash = new Hashtable();
        if (isReverse)
        {
            // Reversed playback uses the nodes in reverse order, so the move ends at the path's
            // first node.
            hash.Add("path", iTweenPath.GetPathReversed(pathName));
        }
        else
        {
            hash.Add("path", iTweenPath.GetPath(pathName));
        }
        hash.Add("time", time);
        hash.Add("easeType", easeType);
        if(lookAt)
        {
            // Without lookAt, the look target is left out and lookAtPos is ignored.
            hash.Add("looktarget", lookAtPos);
        }
        hash.Add("loopType", loopDes);
        hash.Add("movetopath", moveToPath);
        // This name lets StopByName stop the tween.
        hash.Add("name", pathName);

        //动态生成一个物体来添加Tween回掉组件
        GameObject tweenItemGo = Utils.AddEmptyGameObject(transform, pathName);
        iTweenItem tweenItem = Utils.AddComponentIfNotExist<iTweenItem>(tweenItemGo);
        // DestroyedAfterFinish is false only when loopDes is exactly "null"; callers that pass
        // "none" get true.
        tweenItem.DestroyedAfterFinish = (0 == loopDes.CompareTo("null") ? false : true);
        tweenItem.TweenID = pathName;

        hash.Add("oncomplete", "OnTweenComplete");
        hash.Add("oncompletetarget", tweenItemGo);
        tweenItem.TweenCompleteAction += completeAction;
        iTween.MoveTo(toMoveGo, hash);
    }

    /// <summary>
    /// 移动到指定的目标地点
    /// </summary>
    /// <param name="toMoveGo"></param>
    /// <param name="targetPos"></param>
    /// <param name="time"></param>
    /// <param name="easeType"></param>
    /// <param name="lookAtPos"></param>
    public void MoveToPosition(GameObject toMoveGo, string pathName, Vector3 targetPos, float time, iTween.EaseType easeType, Vector3 lookAtPos,
                               string loopDes, bool moveToPath, Action<string> completeAction)
    {
        // If the object is already within 0.01 units (squared distance below 0.0001), the callback
        // runs at once and synchronously, and no tween or helper object is created.
        if (Vector3.SqrMagnitude(targetPos - toMoveGo.transform.position) < 0.0001f)
        {
            if (null != completeAction)
            {
                completeAction(pathName);
            }

            return;
        }

        Hashtable hash = new Hashtable();
        hash.Add("position", targetPos);
        hash.Add("time", time);
        hash.Add("easeType", easeType);
        // Unlike MoveToAlongPath, the look target is always set here.
        hash.Add("looktarget", lookAtPos);
        hash.Add("loopType", loopDes);
        hash.Add("movetopath", moveToPath);
        hash.Add("name", pathName);

        GameObject tweenItemGo = Utils.AddEmptyGameObject(transform, pathName);
        iTweenItem tweenItem = Utils.AddComponentIfNotExist<iTweenItem>(tweenItemGo);
        tweenItem.DestroyedAfterFinish = (0 == loopDes.CompareTo("null") ? false : true);
        tweenItem.TweenID = pathName;

        hash.Add("oncomplete", "OnTweenComplete");
        hash.Add("oncompletetarget", tweenItemGo);
        tweenItem.TweenCompleteAction += completeAction;
        iTween.MoveTo(toMoveGo, hash);
    }

    /// <summary>
    /// 获取当前路径的起点
    /// </summary>
    /// <param name="pathName"></param>
    /// <returns></returns>
    public Vector3 GetStartPosition(string pathName)
    {
        if (!iTweenDic.ContainsKey(pathName))
        {
            return Vector3.zero;
        }

        iTweenPath itPath = iTweenDic[pathName];
        // Returns Vector3.zero both for an unknown name and for a path with no nodes, and a caller
        // cannot tell either case apart from a real node at the origin.
        return itPath.nodes.Count < 1 ? Vector3.zero : itPath.nodes[0];
    }

    public void LerpMoving(GameObject toMoveGo, string pathName, Vector3 targetPos, Vector3 targetEularAngle, float time, 
        iTween.EaseType easeType, Vector3 lookAtPos, string loopDes, bool moveToPath, Action<string> completeAction)
    {
        // Same early finish as MoveToPosition; the rotation below is skipped as well.
        if (Vector3.SqrMagnitude(targetPos - toMoveGo.transform.position) < 0.0001f)
        {
            if (null != completeAction)
            {
                completeAction(pathName);
            }

            return;
        }

        Hashtable hash = new Hashtable();
        hash.Add("position", targetPos);
        hash.Add("time", time);
        hash.Add("easeType", easeType);
        hash.Add("looktarget", lookAtPos);
        hash.Add("loopType", loopDes);
        hash.Add("movetopath", moveToPath);
        hash.Add("name", pathName);

        GameObject tweenItemGo = Utils.AddEmptyGameObject(transform, pathName);
        iTweenItem tweenItem = Utils.AddComponentIfNotExist<iTweenItem>(tweenItemGo);
        tweenItem.DestroyedAfterFinish = (0 == loopDes.CompareTo("null") ? false : true);
        tweenItem.TweenID = pathName;

        hash.Add("oncomplete", "OnTweenComplete");
        hash.Add("oncompletetarget", tweenItemGo);
        tweenItem.TweenCompleteAction += completeAction;

        //Move
        iTween.MoveTo(toMoveGo, hash);

        // The rotation runs as a separate tween of the same duration with no name, so StopByName
        // does not stop it.
        iTween.RotateTo(toMoveGo, targetEularAngle, time);
    }

    public void StopByName(string pathName)
    {
        // Only names present in iTweenDic are stopped, so point moves made under other names
        // cannot be stopped here.
        if (!iTweenDic.ContainsKey(pathName))
        {
            return;
        }

        iTween.StopByName(pathName);
    }
}
