/*
 * Activity page with a header and an eight-row list of UIActivityRight_12Item rows. OnInit builds
 * both from child transforms and turns off the list's autoResetPosition. OnShow passes the style
 * data to both, with false as the list's second argument, while Hide and ClearDataComponent pass
 * along to the list, and ClearDataComponent to the header as well.
 */
using UnityEngine;
public class UIActivityRight_12 : UIActivityRight_Base
{
    protected UIActivityRight_Top top;
    protected UIActivityRight_List list;
    public UIActivityRight_12(Transform tranf) : base(tranf)
    {
    }
    protected override void OnInit()
    {
        base.OnInit();
        this.top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(base.transform, "top"));
        this.list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(base.transform, "center"));
        this.list.CreateItems(8, delegate (Transform t) {
            return new UIActivityRight_12Item(t);
        });
        this.list.autoResetPosition = false;
    }

    public override void Hide()
    {
        base.Hide();
        this.list.Hide();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        this.top.ClearDataComponent();
        this.top = null;
        this.list.ClearDataComponent();
        this.list = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        this.top.Show(this.styleBase);
        this.list.Show(this.styleBase, false);
    }
}
