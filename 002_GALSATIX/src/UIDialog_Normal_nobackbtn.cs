/*
 * Shows a dialog with only localized content text. args[4] is the language key, and every '&'
 * becomes a line break. When the open animation finishes, it asks GuideStatic to check for a
 * guide.
 */
using System;
using UnityEngine;

public class UIDialog_Normal_nobackbtn : DialogBase {
    private UIRichText label_content;           // 文本信息

    public UIDialog_Normal_nobackbtn(Transform tranf) : base(tranf) {

    }


    #region

    protected override void OnInit() {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UIRichText>(transform, "label_content");
    }

    protected override void OnShow(params object[] args) {
        base.OnShow(args);

        if (args.Length > 4) {
            string str = Language.ValueForKey(args[4].ToString());
            str = str.Replace("&", "\n");
            UIUtils.SetText(label_content, str);
        }
    }

    public override void OnOpenAnimFinish() {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }
    #endregion
}
