/*
 * Points the player at a live UI control by cloning it under a hint parent, laying the clone over
 * the original and moving a hand marker onto it. The control path comes either from the hand-hint
 * row for the player's grade or from the caller. A click on the clone calls the callback once,
 * passing the original control. The clone's render queues are moved into a band from 8900 upward,
 * and Clear destroys the clone and hides the hint.
 */
using UnityEngine;
using System;

public class Hand_Hint : ComponentBase
{
    public Hand_Hint(Transform tranf)
		: base(tranf)
    {
    }
    private Transform _thrumbPos = null; 
    /// <summary>
    /// 子物体的父物体
    /// </summary>
    private GameObject _obj_parent = null;
    private GameObject _obj_target = null;
    private Table_HandHint _curHandHint = null;
    private PlayerAttriModel _playerModel = null;
    private Action<GameObject> _action = null;
    public GameObject _obj_Child
    {
        get;
        private set;
    }
    protected override void OnInit()
    {
        _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        _thrumbPos = UIUtils.FindComponentByChild<Transform>(transform, "thrumb");
        _obj_parent = UIUtils.FindGameObectByChild(transform, "parent");
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _obj_parent = null;
        _obj_Child = null;
        _obj_target = null;
        _thrumbPos = null;
        _action = null;
        _curHandHint = null;
    } 
    public void Clear()
    {
        UIUtils.SetActive(gameObject, false);
        _curHandHint = null;
        ClearChild();
        _thrumbPos.position = Vector3.zero;
    }

    public void Show(Action<GameObject> action)
    {
        int iPlayerGrade = _playerModel.GetPlayerGrade();
        // The row is keyed by player grade. A null row only logs the grade and returns, leaving
        // the hint hidden and any earlier callback in place.
        _curHandHint = TableInit.handHint[iPlayerGrade];
        if (_curHandHint == null)
        {
            CAppLogPrint.DebugFormat("玩家等级{0},", iPlayerGrade);
            return;
        }
        _action = action;
        CreatChild(_curHandHint.GetRandomUrl());
    }


    /// <summary>
    /// Skips the table. _curHandHint keeps any earlier row, so log messages may show that row's id.
    /// </summary>
    public void Show(string url, Action<GameObject> action)
    {
        _action = action;
        CreatChild(url);
    }

    /// <summary>
    /// An empty path or a missing parent hides the hint. A missing or inactive target only logs and
    /// returns, leaving visibility unchanged.
    /// </summary>
    private void CreatChild(string hintUrl)
    {
        string hintId = _curHandHint != null ? _curHandHint._iId.ToString() : string.Empty;
        if (string.IsNullOrEmpty(hintUrl) || _obj_parent == null)
        {
            CAppLogPrint.DebugFormat("Hand_Hint 主界面点击路径为空或父物体不存在--ID{0}", hintId);
            UIUtils.SetActive(transform, false);
            return;
        }

        _obj_target = GameObject.Find(hintUrl);
        if (_obj_target == null || _obj_target.activeSelf == false)
        {
            CAppLogPrint.ErrorFormat(" level: {0} handHint_ObjUrl: {1}", hintId, hintUrl);
            return;
        }
        ClearChild();
        // Older clones are destroyed first, so only this clone sits under the parent.
        _obj_Child = NGUITools.AddChild(_obj_parent, _obj_target);

        // Every tween on the parent and below, including those copied with the clone, is destroyed
        // unless it is a TweenRotation, so only rotation tweens keep running.
        UITweener[] list =  _obj_parent.GetComponentsInChildren<UITweener>();
        if (list != null && list.Length > 0)
        {
            for (int i = 0; i < list.Length; i++)
            {
                if (!(list[i] is TweenRotation))
                {
                    GameObject.DestroyImmediate(list[i]);
                }
            }
        }
        // Turned off so that dragging the clone does not scroll any NGUI scroll view.
        UIDragScrollView drag = _obj_Child.GetComponent<UIDragScrollView>();
        if (drag != null)
        {
            drag.enabled = false;
        }
        ResetAllRenderQueueInChild(_obj_Child);
        // Scale is taken from the target's world scale converted into the clone parent's space so the
        // clone matches visually.
        Vector3 parentScale = _obj_parent.transform.lossyScale;
        Vector3 targetScale = _obj_target.transform.lossyScale;
        // For example, a parent world scale of 0.5 and a target world scale of 1 give a local
        // scale of 2, which restores a world scale of 1.
        _obj_Child.transform.localScale = new Vector3(targetScale.x / parentScale.x, targetScale.y / parentScale.y, targetScale.z / parentScale.z);
        _obj_Child.transform.localRotation = _obj_target.transform.localRotation;
        _obj_Child.transform.position = _obj_target.transform.position;
        // The hand marker follows the clone's world position. Clear puts it back at the world
        // origin.
        _thrumbPos.position = _obj_Child.transform.position;
        AddSoundToChild();
        UIEventListener.Get(_obj_Child).onClick = OnChildClick; 
        UIUtils.SetActive(gameObject, true);
    }
     
    /// <summary>
    /// 给子物体添加音效
    /// </summary>
    private void AddSoundToChild()
    {
        // The widget sound wins: when both objects carry a UIWidget, the button sound is never
        // copied.
        UIWidget parentWidget = _obj_target.GetComponent<UIWidget>();
        UIWidget childWidget = _obj_Child.GetComponent<UIWidget>();
        if (parentWidget != null && childWidget != null)
        {
            childWidget._clickSoundName = parentWidget._clickSoundName;
            return;
        }
        UIButton parentBtn = _obj_target.GetComponent<UIButton>();
        UIButton childBtn = _obj_Child.GetComponent<UIButton>();
        if (parentBtn != null && childBtn != null)
        {
            childBtn._clickSoundName = parentBtn._clickSoundName;
        } 
    }

    /// <summary>
    /// The callback is cleared after its first call. Later clicks on the same clone do nothing
    /// until a new Show sets a callback.
    /// </summary>
    private void OnChildClick(GameObject go)
    {
        if (_action != null)
        {
            _action(_obj_target);
            _action = null;
            OnResetPrefabRender();
        }
    }

    /// <summary>
    /// 重置副本中的装备prefab中所有渲染队列的uipannel值及深度排序。
    /// </summary>
    private void ResetAllRenderQueueInChild(GameObject child, int queue = 8900)
    {
        XRenderQueueBase[] rqbs = GlobalUI.GetAllRenderQueueInChild(child);
        if (rqbs.Length == 0)
            return;
        for (int i = 0; i < rqbs.Length; i++)
        {
            XRenderQueueBase rqb = rqbs[i];
            // Keeps the queue's position within its thousand, cut below 100 when larger, and adds
            // it to the base 8900. Queue 3105 gives 105, then 5, so 8905. Queue 3050 gives 8950,
            // and an offset of exactly 100 stays, giving 9000.
            int iQueueOffset = rqb.renderQueue % 1000 ;
            if (iQueueOffset > 100)
            {
                iQueueOffset %= 100;
            }
            int index = queue + iQueueOffset;
            rqbs[i].renderQueue = index;
            rqb.Reset(index);
        }
    }


    private void OnResetPrefabRender()
    {
        // Re-applies each render queue component on the original control using its present queue
        // value.
        XRenderQueueBase[] rqbs = GlobalUI.GetAllRenderQueueInChild(_obj_target);
        if (rqbs != null && rqbs.Length > 0)
        {
            for (int i = 0; i < rqbs.Length; i++)
            {
                rqbs[i].Reset(rqbs[i].renderQueue);
            }
        }
    }

    private void ClearChild()
    {
        // The loop relies on each destroy detaching the child from the parent at once; otherwise
        // childCount would not fall.
        while (_obj_parent.transform.childCount > 0)
            NGUITools.Destroy(_obj_parent.transform.GetChild(0));
    }  
}
