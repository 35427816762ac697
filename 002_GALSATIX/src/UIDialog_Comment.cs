/*
 * Rating prompt dialog. The middle and OK buttons call the platform's SkipEvaluate, and the middle
 * button also removes the UIDialogOkAndCancel panel. Cancel does nothing beyond the base click
 * handling.
 */
using UnityEngine;

public class UIDialog_Comment : DialogBase
{
    public UIDialog_Comment(Transform tranf)
        : base(tranf)
    {
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "Btn_Cancel":
                break;
            case "Btn_Middle":
                Singleton<PlatformManager>.Instance.platform.SkipEvaluate();
                Singleton<GUIManager>.Instance.RemovePanel<UIDialogOkAndCancel>();
                break;
            case "Btn_OK":
                Singleton<PlatformManager>.Instance.platform.SkipEvaluate();
                break;
        }
    }
}
