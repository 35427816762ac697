/*
 * Configures popups before `UIBase` builds its collider: a 0.2s hide delay, PopUI view type, and
 * BgAndAnim mode, so a collider and dark mask are created. It also forces the panel's render queue
 * to 6000 or above. Clicks are routed by button name, and every default handler calls
 * `GUIManager.OnBack`. While enabled, it listens for player-attribute changes and forwards valid
 * ones to `OnPlayerAttrChange`.
 */
using UnityEngine;

public abstract class UIPopBase : UIBase
{
    protected UIPanel uiPanel;

    protected override void CreateComponent()
    {
        mTweenDuration = 0.2f;
        eViewType = EUIViewType.PopUI;
        eColliderMode = UIWindowColliderMode.BgAndAnim;

        uiPanel = mGameObject.GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            // Example: an Automatic panel starts at 6000; a StartAt panel at 3000 is raised to
            // 6000, while one at 7000 is kept.
            if (uiPanel.renderQueue == UIPanel.RenderQueue.Automatic)
            {
                uiPanel.startingRenderQueue = 6000;
            }
            uiPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            if (uiPanel.startingRenderQueue < 6000)
                uiPanel.startingRenderQueue = 6000;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        CUrlManager.SetMainViewHandTick(true);
        // Btn_Empty is the full-screen collider from `CreateCollider`; Btn_back and Btn_Cancel
        // share one handler.
        switch (go.name)
        {
            case "Btn_back":
            case "Btn_Cancel":
                OnBack_Click();
                break;
            case "Btn_OK":
                OnOK_Click();
                break;
            case "Btn_Buy":
                OnBuy_Click();
                break;
            case "Btn_Empty":
                OnEmpty_Click();
                break;
        }
    }

    protected virtual void OnBack_Click()
    {
        Singleton<GUIManager>.Instance.OnBack(new object[0]);
    }
    protected virtual void OnOK_Click()
    {
        Singleton<GUIManager>.Instance.OnBack(new object[0]);
    }
    protected virtual void OnBuy_Click()
    {
        Singleton<GUIManager>.Instance.OnBack(new object[0]);
    }
    protected virtual void OnEmpty_Click()
    {
        Singleton<GUIManager>.Instance.OnBack(new object[0]);
    }

    protected override void OnEnable()
	{
        base.OnEnable();

        // `Awake` leaves the object inactive, so listening starts on `Show` and stops on any
        // deactivation.
        EventManager.RegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.UnRegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);

        if (evt == eEventDefine.EventType_PlayerAttributeChange)
        {
            ChangeAttributeParam mParam = param as ChangeAttributeParam;
            // Ignores other parameter types and changes with no index list.
            if (mParam == null || mParam._listIndex == null)
            {
                return;
            }

            OnPlayerAttrChange(mParam);
        }
    }

    protected virtual void OnPlayerAttrChange(ChangeAttributeParam mParam)
    { }

}
