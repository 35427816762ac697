/*
 * Input dialog variant that also shows a key in input1/label and offers a copy button. Show wires
 * the copy button, applies the base arguments and, when a ninth argument is present, shows it as
 * the key. Clicking copy sends the label's current text to the platform clipboard.
 */
using UnityEngine;
using AltaRix;
/// <summary>
/// 数据传递，玩家账号信息
/// </summary>
public class UIPlayerInputDataTranslate : UIPlayerInput
{
    UILabel label_key;
    private GameObject obj_copy;
    public UIPlayerInputDataTranslate(Transform tranf)
        : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_key = null;
        obj_copy = null;
    }
    protected override void OnInit()
    {
        base.OnInit();
        label_key = UIUtils.FindComponentByChild<UILabel>(transform, "input1/label");
        obj_copy = UIUtils.FindGameObectByChild(transform, "Btn_copy");
    }
    public override void Show(params object[] args)
    {
        // The handler is reassigned on every Show, which replaces the previous one instead of
        // adding another.
        if (obj_copy)
            UIEventListener.Get(obj_copy).onClick = OnCopyClick;
        base.Show(args);
        if (args.Length > 8)
            UIUtils.SetText(label_key, args[8]);
    }

    void OnCopyClick(GameObject go)
    {
        CAppLogPrint.InfoFormat("OnCopyClick");
        CopyToClipboardBase param = new CopyToClipboardBase();
        // Copies whatever the label currently shows, which is the value from args[8] if one was
        // given.
        param.context = label_key.text;
        Singleton<PlatformManager>.Instance.platform.CopyToClipboard(param);
    }
}
