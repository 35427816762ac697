/*
 * Popup that shows advertisement images one after another and runs an optional callback after the
 * last one. OnShow takes the callback from args[0] and loads the texture of the current table
 * entry. Closing, by back or by an empty-area click, removes the panel and reopens it with the
 * same callback while TableInit.advertisement still has entries. Once no entries remain, it clears
 * the data and runs the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 活动界面
/// </summary>
public class UILevelNews : UIPopBase
{
    LoadTextureUI loadUI;
    Table_Advertisement tableData;
    System.Action actionCall;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        eColliderMode = UIWindowColliderMode.WithBg;
        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;

        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/content/loadUI"));
    }

    protected override void OnShow(params System.Object[] args)
    {
        base.OnShow(args);

        if (args != null && args.Length > 0)
        {
            // The cast throws if the first argument is not a System.Action.
            actionCall = (System.Action)args[0];
        }
        else
        {
            actionCall = null;
        }

        tableData = TableInit.advertisement.GetData();
        loadUI.Show(tableData.resPath, true, false);
    }

    protected override void OnBack_Click()
    {
        Singleton<GUIManager>.Instance.RemovePanel<UILevelNews>();

        if (TableInit.advertisement.IsHas())
        {
            Singleton<GUIManager>.Instance.ShowPanel<UILevelNews>(actionCall);
        }
        else
        {
            TableInit.advertisement.ClearData();
            if (actionCall != null)
            {
                actionCall();
                // Cleared so that a later close cannot run the callback a second time.
                actionCall = null;
            }
        }
    }

    protected override void OnEmpty_Click()
    {
        OnBack_Click();
    }

    protected override void PlayCloseTween()
    {
        // Hides the panel at once and calls OnCloseAnimFinish directly instead of running the base
        // close tween.
        UIUtils.SetActive(mGameObject, false);
        UIUtils.SetActive(objBlackMask, true);
        OnCloseAnimFinish();
    }
}
