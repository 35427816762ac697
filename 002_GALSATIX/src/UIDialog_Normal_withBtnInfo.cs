/*
 * Generic dialog. The content comes from a language key at argument index 4, with "&" turned into
 * line breaks. Optional OK and cancel captions come from the nested array at index 5. After the
 * opening animation it asks the guide system to check for a guide to open.
 */
using UnityEngine;


public class UIDialog_Normal_withBtnInfo : DialogBase
{
    UIRichText label_content;
    UILabel label_ok;
    UILabel label_cancel;
    /// <summary>
    /// Protected so subclasses can use the button caption components; this class only finds them.
    /// </summary>
    protected UITextAuto label_OKbtn;
    protected UITextAuto label_Cancelbtn;

    public UIDialog_Normal_withBtnInfo(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UIRichText>(transform, "label_content");
        label_OKbtn = UIUtils.FindComponentByChild<UITextAuto>(transform, "Btn_OK/label");
        label_Cancelbtn = UIUtils.FindComponentByChild<UITextAuto>(transform, "Btn_Cancel/label");
        label_ok = UIUtils.FindComponentByChild<UILabel>(transform, "label_ok");
        label_cancel = UIUtils.FindComponentByChild<UILabel>(transform, "label_cancel");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        if (args.Length>4)
        {
            string tempStr = Language.ValueForKey(args[4].ToString());
            tempStr = tempStr.Replace("&", "\n");
            UIUtils.SetText(label_content, tempStr);
        }
        // A null slot, including one missing because fewer than six arguments were passed, leaves
        // that label's earlier text in place.
        object okText = GetArgs(5, 0);
        if (okText != null)
        {
            UIUtils.SetText(label_ok, okText);
        }
        object cancelText = GetArgs(5, 1);

        if (cancelText != null)
        {
            UIUtils.SetText(label_cancel, cancelText);
        }
    }

    public override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // Runs when the open animation ends, not when the dialog is shown.
        GuideStatic.checkOpenGuide();
    }

}
