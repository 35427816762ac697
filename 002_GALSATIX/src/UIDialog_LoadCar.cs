/*
 * Dialog that fills one content text and two description texts from the nested array at argument
 * index 5. Each value is formatted through a language key. label_1 and label_2 share the same key.
 */
using UnityEngine;


public class UIDialog_LoadCar : DialogBase
{
    UIRichText label_content;
    UIRichText label_1;
    UIRichText label_2;

    public UIDialog_LoadCar(Transform tranf)
        : base(tranf)
    {
    }

    /// <summary>
    /// Clears the cached labels along with the base cleanup.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_content = null;
        label_1 = null;
        label_2 = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UIRichText>(transform, "label_content");
        label_1 = UIUtils.FindComponentByChild<UIRichText>(transform, "label_1");
        label_2 = UIUtils.FindComponentByChild<UIRichText>(transform, "label_2");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        UIUtils.SetText(label_content, "dialog2_loadcar_content", GetArgs(5, 0));
        UIUtils.SetText(label_1, "dialog2_loadcar_des", GetArgs(5, 1));
        UIUtils.SetText(label_2, "dialog2_loadcar_des", GetArgs(5, 2));

    }
}
