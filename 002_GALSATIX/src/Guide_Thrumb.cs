/*
 * Highlights one UI element during a guide. CreatChild finds the target, either under the current
 * view when iExtraMark is 9 or by GameObject.Find. It clones the target under a parent, strips
 * tweens, disables drag scrolling, lifts render queues, copies the target's scale, rotation and
 * position, and points a rotated thumb at the clone. A click on the clone or on the background
 * passes the original target to the callback. Unless the guide is SamePanel, the click then drops
 * the callback, re-applies the target's render queues and clears the view.
 */
using System;
using UnityEngine;

public class Guide_Thrumb : ComponentBase
{
    private Transform _thrumbPos;

    private GameObject _obj_parent;
    private GameObject _obj_target;
    private GameObject _obj_Bg;
    
    private Table_Guide _curGuide;
    /// <summary>
    /// Checked in OnChildClick, so clicks after the callback has been dropped do nothing.
    /// </summary>
    private Action<GameObject> _action;

    private GameObject _skipGo;

    public Guide_Thrumb(Transform tranf)
        : base(tranf)
    {

    }
    /// <summary>
    /// The current clone of the target. It is replaced on each CreatChild.
    /// </summary>
    public GameObject _obj_Child
    {
        get;
        private set;
    }

    protected override void OnInit()
    {
        _thrumbPos = UIUtils.FindComponentByChild<Transform>(transform, "thrumb");
        _obj_parent = UIUtils.FindGameObectByChild(transform, "parent");
        _obj_Bg = UIUtils.FindGameObectByChild(transform, "Bg");

        // The skip button, shown only for players who are not new.
        _skipGo = UIUtils.FindGameObectByChild(transform, "left");
    }

    /// <summary>
    /// 销毁数据,所有引用置为空.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _obj_parent = null;
        _obj_Child = null;
        _obj_target = null;
        _thrumbPos = null;
        _action = null;
        _obj_Bg = null;
    }

    /// <summary>
    /// 清除显示界面.
    /// </summary>
    public void Clear()
    {
        UIUtils.SetActive(gameObject, false);
        _curGuide = null;
        ClearChild();
        
        // Resets the thumb to the world origin after all clones are destroyed.
        _thrumbPos.position = Vector3.zero;
    }

    /// <summary>
    /// 显示界面.
    /// </summary>
    /// <param name="guide"></param>
    /// <param name="action"></param>
    public void Show(Table_Guide guide, Action<GameObject> action)
    {
        _curGuide = guide;
        _action = action;

        bool isNew = GuideStatic.IsNewPlayer();
        UIUtils.SetActive(_skipGo, !isNew);

        CreatChild();
    }

    /// <summary>
    /// 复制生成一个child引导界面.
    /// </summary>
    private void CreatChild()
    {
        // The view is only activated at the end of CreatChild, so these error returns leave it
        // hidden with the guide error flag set.
        if (string.IsNullOrEmpty(_curGuide.sObjUrl) || _obj_parent == null)
        {
            CAppLogPrint.DebugFormat("引导路径为空或父物体不存在--ID{0}", _curGuide.iTabeleId);
            GuideStatic._eGuideError = EGuideError.GuideThrumb;
            return;
        }

        // Mark 9 looks up sObjUrl as a child path under the current view. Any other mark searches
        // the whole scene by name.
        if (_curGuide.iExtraMark == 9)
        {
            UIPanelBase panel = Singleton<GUIManager>.Instance.GetCurView();
            if (panel != null)
            {
                _obj_target = UIUtils.FindGameObectByChild(panel.transform, _curGuide.sObjUrl);
            }
        }
        else
        {
            _obj_target = GameObject.Find(_curGuide.sObjUrl);
        }

        // An inactive target is treated the same as a missing one.
        if (_obj_target == null || !_obj_target.activeSelf)
        {
            CAppLogPrint.ErrorFormat(" guideId: {0} guideObjUrl: {1}", _curGuide.iTabeleId, _curGuide.sObjUrl);
            GuideStatic._eGuideError = EGuideError.GuideThrumb;
            return;
        }
        // Old clones are destroyed first, so the parent holds only the new copy.
        ClearChild();

        _obj_Child = NGUITools.AddChild(_obj_parent, _obj_target);

        // Destroyed at once, so the copy has no UITweener left to move, scale or fade it.
        UITweener[] tws = _obj_Child.GetComponentsInChildren<UITweener>();
        if (tws!=null&&tws.Length>0)
        {
            foreach (UITweener tw in tws)
            {
                UnityEngine.Object.DestroyImmediate(tw);
            }
        }

        UIDragScrollView dsv = _obj_Child.GetComponent<UIDragScrollView>();
        if (dsv!=null)
        {
            // Stops drags on the copy from being forwarded to a scroll view.
            dsv.enabled = false;
        }
        ResetAllRenderQueueInChild(_obj_Child);
        
        CAppLogPrint.InfoFormat("引导--目标物体的世界缩放：" + _obj_target.transform.lossyScale);
        // The target's world scale is divided by the parent's, then the x value is used on all
        // axes to keep the copy's proportions.
        _obj_Child.transform.localScale = Vector3.one * (_obj_target.transform.lossyScale.x / _obj_parent.transform.lossyScale.x);
        CAppLogPrint.InfoFormat("引导--目标物体的本地缩放：" + _obj_Child.transform.localScale);
        CAppLogPrint.InfoFormat("引导--目标物体的调整缩放：" + _obj_Child.transform.localScale);
        // Local rotation is copied and world position is matched. The thumb is placed at that same
        // world point.
        _obj_Child.transform.localRotation = _obj_target.transform.localRotation;
        _obj_Child.transform.position = _obj_target.transform.position;
        _thrumbPos.position = _obj_Child.transform.position;

        Quaternion fromQua = new Quaternion();
        // The thumb angle is truncated to whole degrees around z, the same as in the other guide
        // views.
        fromQua.eulerAngles = new Vector3(0, 0, (int)_curGuide.fThrumbRotation);
        _thrumbPos.localRotation = fromQua;

        AddSoundToChild();

        // The background uses the same handler, so a click outside the copy also proceeds.
        UIEventListener.Get(_obj_Child).onClick = OnChildClick;
        UIEventListener.Get(_obj_Bg).onClick = OnChildClick;

        UIUtils.SetActive(gameObject, true);
    }

    /// <summary>
    /// Copies the click sound of the target to the child object.
    /// </summary>
    private void AddSoundToChild()
    {
        // The UIWidget sound name is copied when both objects have a UIWidget. The UIButton pair
        // is tried only otherwise.
        UIWidget source = _obj_target.GetComponent<UIWidget>();
        UIWidget obj = _obj_Child.GetComponent<UIWidget>();

        if (source != null && obj!=null)
        {
            obj._clickSoundName = source._clickSoundName;
        }
        else
        {
            UIButton sourceBtn = _obj_target.GetComponent<UIButton>();
            UIButton objBtn = _obj_Child.GetComponent<UIButton>();
            if (sourceBtn!=null&&objBtn!=null)
            {
                objBtn._clickSoundName = sourceBtn._clickSoundName;
            }
        }
    }

    private void OnChildClick(GameObject go)
    {
        if (_action != null)
        {
            // Kept in a local variable so that the SamePanel check uses this click's guide even if
            // the callback changes _curGuide.
            Table_Guide tg = _curGuide;
            _action(_obj_target);
            // SamePanel guides keep the copy, the callback and the view active for further clicks.
            if (tg.iExtraMark == (int)EExtraMarkType.SamePanel)
            {
                return;
            }
            _action = null;
            OnResetPrefabRender();
            Clear();
        }
    }

    private void ResetAllRenderQueueInChild(GameObject child, int queue = 8900)
    {
        XRenderQueueBase[] elements = GlobalUI.GetAllRenderQueueInChild(child);
        if (elements.Length == 0)
        {
            return;
        }

        for (int i = 0; i < elements.Length; i++)
        {
            XRenderQueueBase elem = elements[i];

            // Keeps the last three digits, cut to two if above 100, and adds them to 8900. For
            // example, 3050 becomes 8950, 3250 becomes 250, then 50, then 8950, and 3100 becomes
            // 9000.
            int queueOffset = elem.renderQueue%1000;
            if (queueOffset>100)
            {
                queueOffset = queueOffset%100;
            }
            int newReenderqueue = queue+ queueOffset;

            elements[i].renderQueue = newReenderqueue;
            // Sets the field and calls Reset with the same new value.
            elem.Reset(newReenderqueue);
        }
    }


    private void OnResetPrefabRender()
    {
        // Calls Reset on the original target's elements with their own current queue values.
        XRenderQueueBase[] elements = GlobalUI.GetAllRenderQueueInChild(_obj_target);
        if (elements != null && elements.Length > 0)
        {
            for (int index = 0; index < elements.Length; index++)
            {
                elements[index].Reset(elements[index].renderQueue);
            }
        }
    }

    private void ClearChild()
    {
        // Removes every child of the parent, taking index 0 on each pass.
        while (_obj_parent.transform.childCount > 0)
        {
            NGUITools.Destroy(_obj_parent.transform.GetChild(0));
        }
    }
}
