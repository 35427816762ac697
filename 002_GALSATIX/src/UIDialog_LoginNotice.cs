/*
 * Notice dialog showing the first item of the nested array at argument index 5. With five or fewer
 * arguments the label keeps its earlier text.
 */
using UnityEngine;

public class UIDialog_LoginNotice : DialogBase
{
    UILabel label_notice;
    

    public UIDialog_LoginNotice(Transform tranf)
        : base(tranf)
    {
    }


    protected override void OnInit()
    {
        base.OnInit();
        label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "label_1");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        if (args.Length>5)
        {
            UIUtils.SetText(label_notice, GetArgs(5, 0));
        }
    }

}
