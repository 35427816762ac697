/// <summary>
/// Shows a two-line exchange dialog. When more than five args are passed, it puts GetArgs(5, 0) and
/// GetArgs(5, 1) into its two rich-text labels; otherwise the labels keep their previous text.
/// </summary>
public class UIDialog_ExChange : DialogBase {
    private UIRichText label_money;
    private UIRichText label_count;

    public UIDialog_ExChange(UnityEngine.Transform tranf) : base(tranf) { }

    #region
    protected override void OnInit() {
        base.OnInit();
        label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "label_1");
        label_count = UIUtils.FindComponentByChild<UIRichText>(transform, "label_2");
    }

    protected override void OnShow(params object[] args) {
        base.OnShow(args);
        if (args.Length > 5) {
            UIUtils.SetText(label_money, GetArgs(5, 0));
            UIUtils.SetText(label_count, GetArgs(5, 1));
        }
    }
    #endregion
}
