/*
 * Shows a guide dialog with content text and OK/Cancel captions. OnInit stores the prefab's
 * caption strings for both platforms. OnShow restores those captions and then applies the
 * overrides passed in the args. args[4] is a language key for the content. The packed values at 5
 * give an optional content position and custom button captions. Both captions are redrawn once, at
 * the end of OnShow.
 */
using System;
using UnityEngine;

public class UIDialog_NewGuide : DialogBase {
    private UIRichText label_content;           // 文本信息

    private UITextAuto label_OK;
    private UITextAuto label_Cancel;
    private string defOKIOS, defOKL, defCancelIOS, defCancelL;

    public UIDialog_NewGuide(Transform tranf) : base(tranf) { }



    protected override void OnInit() {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UIRichText>(transform, "label_content");
        label_OK = UIUtils.FindComponentByChild<UITextAuto>(transform, "Btn_OK/label");
        label_Cancel = UIUtils.FindComponentByChild<UITextAuto>(transform, "Btn_Cancel/label");
        // The platform-specific default captions are captured before any show can overwrite them.
        defOKIOS = label_OK.textIOS;
        defOKL = label_OK.textL;
        defCancelIOS = label_Cancel.textIOS;
        defCancelL = label_Cancel.textL;
    }

    protected override void OnShow(params object[] args) {
        base.OnShow(args);

        if (args.Length > 4) {
            // The content is looked up as a language key, and every '&' becomes a line break.
            string str = Language.ValueForKey(args[4].ToString());
            str = str.Replace("&", "\n");
            UIUtils.SetText(label_content, str);
        }
        // Captions start from the prefab values on every show and are refreshed with UpdateText.
        label_OK.textIOS = defOKIOS;
        label_OK.textL = defOKL;
        label_Cancel.textIOS = defCancelIOS;
        label_Cancel.textL = defCancelL;
        if (args.Length > 5) {
            object obj = null;
            // Empty or null caption overrides are ignored, so the restored defaults stay in place.
            obj = GetArgs(5, 1);
            if (obj != null) {
                string str = obj.ToString();
                if (!string.IsNullOrEmpty(str)) {
                    label_OK.textIOS = str;
                    label_OK.textL = str;
                }
            }

            obj = GetArgs(5, 2);
            if (obj != null) {
                string str = obj.ToString();
                if (!string.IsNullOrEmpty(str)) {
                    label_Cancel.textIOS = str;
                    label_Cancel.textL = str;
                }
            }
            // A position value that is not a Vector3 throws on the cast. The exception is
            // swallowed and the content keeps its current position.
            try {
                obj = GetArgs(5, 0);
                if (obj != null) {
                    Vector3 pos = (Vector3)(GetArgs(5, 0));
                    ResetPosition(pos);
                }
            }
            catch (Exception) {
            }
        }
        label_OK.UpdateText();
        label_Cancel.UpdateText();
    }

    /// <summary>
    /// Does nothing beyond the base behaviour.
    /// </summary>
    public override void OnOpenAnimFinish() {
        base.OnOpenAnimFinish();
    }

    public void ResetPosition(Vector3 pos) {
        label_content.transform.localPosition = pos;
    }
}
