/*
 * Base for fixed-layer pop views. On component creation it tags the view as fixed UI with a
 * background collider and caches the panel and the "adapter" child; clearing drops both
 * references.
 */
using UnityEngine;

public abstract class UIFixedPop : UIBase
{
    /// <summary>
    ///  自适应的Root
    /// </summary>
    protected UIPanel uiPanel;
    private GameObject _obj_adapter;


    protected override void CreateComponent()
    {
        eViewType = EUIViewType.FixedUI;
        eColliderMode = UIWindowColliderMode.WithBg;
        _obj_adapter = UIUtils.FindGameObectByChild(mTransform, "adapter");
        uiPanel = mGameObject.GetComponent<UIPanel>();
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        uiPanel = null;
        _obj_adapter = null;
    }

    protected override void OnShow(params object[] args)
    {

    }

}
