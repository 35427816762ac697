/*
 * Ranked badge dialog from UIDialog_RankedUp with an added message line. The base OnShow draws the
 * badge and score first, then the string at argument index 4 fills label_content.
 */
using UnityEngine;
public class UIDialog_RankedTip : UIDialog_RankedUp
{
    UILabel label_content;

    public UIDialog_RankedTip(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_content = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        UIUtils.SetText(label_content, GetArgs<string>(4));
    }

}
