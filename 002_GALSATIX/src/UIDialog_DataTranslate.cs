/*
 * Dialog showing a data key and a password from the nested array at argument index 5, with a copy
 * button. OnShow binds the copy handler on each show. The handler logs a notice key and sends the
 * key label's text to the platform clipboard.
 */
using UnityEngine;

public class UIDialog_DataTranslate : DialogBase
{
    private UILabel label_key;
    private UILabel label_password;
    private GameObject obj_copy;

    public UIDialog_DataTranslate(Transform tranf)
        : base(tranf)
    {
    }

    /// <summary>
    /// Drops the cached label and button references along with the base cleanup.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_key = null;
        label_password = null;
        obj_copy = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        label_key = UIUtils.FindComponentByChild<UILabel>(transform, "input1/label");
        label_password = UIUtils.FindComponentByChild<UILabel>(transform, "input/label");
        obj_copy = UIUtils.FindGameObectByChild(transform, "Btn_copy");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        UIUtils.SetText(label_key, GetArgs(5, 0));
        UIUtils.SetText(label_password, GetArgs(5, 1));
        // Unity's object bool check skips binding when the button was not found. Assigning onClick
        // replaces any handler bound by an earlier show.
        if (obj_copy)
            UIEventListener.Get(obj_copy).onClick = OnCopyClick;
    }

    void OnCopyClick(GameObject go)
    {
        CAppLogPrint.InfoFormat("NoticeMsg_tip_copiedDataPassWord");
        AltaRix.CopyToClipboardBase param = new AltaRix.CopyToClipboardBase();
        // Only the key label's text is copied, not the password.
        param.context = label_key.text;
        Singleton<PlatformManager>.Instance.platform.CopyToClipboard(param);
    }
}
