//
//  名次下的球型标志 
//

using UnityEngine;

public class UIFightCarRank : ComponentBase
{
    private UISprite _icon_bg; //名次下灰色球型
    private UISprite _icon_head;//车辆头像
    private UILabel _label_rank;//车辆名词label
    UISprite icon_boss;
    private UIFollowTarget2 _followTarget;

    /// <summary>
    /// Scale lost per unit of distance, set in OnInit.
    /// </summary>
    private float _fScale;
    /// <summary>
    /// Smallest scale SetScale allows, read from the constant table.
    /// </summary>
    private float _fMinScale;
    private int _ibgDepth;
    private int _iheadDepth;
    private int _irankDepth;

    #region 重载

    public UIFightCarRank(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        _icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        _icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "head");
        _label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        icon_boss = UIUtils.FindComponentByChild<UISprite>(transform, "icon_boss");
        _followTarget = transform.GetComponent<UIFollowTarget2>();

        _fMinScale = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.InGame_AI_Rank_Scale_Distance);
        int distance = TableInit.ConstantData.GetIntConstantById(EConstant_ID.InGame_AI_Rank_Hide_Distance);
        // Shrinks from 1 at distance 0 to the minimum at the hide distance, e.g. a minimum of 0.5
        // over 100 gives 0.005 per unit.
        _fScale = (1 - _fMinScale) / distance;

        _ibgDepth = _icon_bg.depth;
        _iheadDepth = _icon_head.depth;
        _irankDepth = _label_rank.depth;
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        _icon_bg = null;
        _icon_head = null;
        _label_rank = null;
        _followTarget = null;
        icon_boss = null;
    }

    #endregion

    /// <summary>
    /// 刷新AI名次
    /// </summary>
    /// <param name="rank">名次</param>
    /// <param name="isBoss">是否是BOSS</param>
    public void RefreshRank(int rank, bool isBoss)
    {
        // A boss shows the boss icon with an empty rank label instead of a numbered one.
        if (isBoss)
        {
            UIUtils.SetData(_label_rank, string.Empty);
            UIUtils.SetActive(icon_boss, true);
        }
        else
        {
            UIUtils.SetActive(icon_boss, false);
            UIUtils.SetData(_label_rank, Language.ValueForKey("Trophy_tip_rankMing", GlobalUI.GetNumText(rank)));
        }
    }

    /// <summary>
    /// 设置追踪目标
    /// </summary>
    public void SetTarget(Transform tranf)
    {
        // Uses the component found in OnInit, so OnInit must have run; pairs the in-game camera
        // with the camera under the UI root.
        _followTarget.target = tranf;
        _followTarget.gameCamera = SingletonManagers.InGameMainCamera;
        _followTarget.uiCamera = Singleton<GUIManager>.Instance.UIRoot.GetComponentInChildren<Camera>();
        _followTarget.enabled = true;
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    public void SetHeadFrame(string head)
    {
        UIUtils.SetData(_icon_head, head);
    }

    /// <summary>
    /// 用于解决重叠问题
    /// </summary>
    public void SetDepth(int groupId)
    {
        // Inactive markers keep their depths, and an unchanged group leaves early since all four
        // widgets always move together.
        if (!gameObject.activeSelf) { return; }

        int bgDepth = _ibgDepth + groupId * 10;
        if (_icon_bg.depth == bgDepth) { return;  }
        _icon_bg.depth = _ibgDepth + groupId * 10;
        _icon_head.depth = _iheadDepth + groupId * 10;
        _label_rank.depth = _irankDepth + groupId * 10;
        // The boss icon shares the rank label's base depth.
        icon_boss.depth = _irankDepth + groupId * 10;
    }

    /// <summary>
    /// 设置缩放
    /// </summary>
    public void SetScale(int distance)
    {
        // With the example rate of 0.005, distance 40 gives 0.8, and 150 gives 0.25, which is
        // raised to the 0.5 minimum.
        float scale = Mathf.Clamp01(1 - distance * _fScale);
        scale = Mathf.Clamp(scale, _fMinScale, 1);
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
