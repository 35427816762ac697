/*
 * Base for tip views. It forces their panel's render queue to start at 7000 or higher, marks them
 * as tip UI with background-and-animation collider mode, and maps back, empty and cancel buttons
 * to OnBack_Click and OK to OnOK_Click.
 */
using UnityEngine;

public abstract class UITipBase : UIBase
{
    protected UIPanel uiPanel;
  

    protected override void CreateComponent()
    {
        eViewType = EUIViewType.TipUI;
        eColliderMode=UIWindowColliderMode.BgAndAnim;
        uiPanel = mGameObject.GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            // Automatic panels get 7000. Explicit start values below 7000 are raised, so 6500
            // becomes 7000 while 7200 is kept.
            if (uiPanel.renderQueue == UIPanel.RenderQueue.Automatic)
            {
                uiPanel.startingRenderQueue = 7000;
            }
            uiPanel.renderQueue = UIPanel.RenderQueue.StartAt;

            if (uiPanel.startingRenderQueue < 7000)
            {
                uiPanel.startingRenderQueue = 7000;
            }
        }
    }

    protected override void OnShow(params object[] args)
    {

    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        // This runs on every click before the name dispatch, whichever button was hit.
        CUrlManager.SetMainViewHandTick(true);
        switch (go.name)
        { 
            case "Btn_back":
            case "Btn_Empty":
            case "Btn_Cancel":
                OnBack_Click();
                break;
            case "Btn_OK":
                OnOK_Click();
                break;
        }
    }

    protected virtual void OnBack_Click()
    {
        Singleton<GUIManager>.Instance.OnBack();
    }

    protected virtual void OnOK_Click()
    {
        Singleton<GUIManager>.Instance.OnBack();
    }
}
