/*
 * Shows a general confirm dialog: localized content text plus OK and Cancel buttons whose captions
 * can be overridden for each show. OnInit stores the prefab captions for both platforms, if the
 * labels exist. Each OnShow restores them before applying overrides from the packed args at index
 * 5. The overrides are the content position and the two captions. When the open animation
 * finishes, it asks GuideStatic to check whether a guide should open.
 */
using System;
using UnityEngine;

public class UIDialog_Normal : DialogBase {
    private UIRichText label_content;           // 文本信息
    protected UITextAuto label_OKbtn;
    protected UITextAuto label_Cancelbtn;
    private string strOKBtn_L;
    private string strOKBtn_IOS;
    private string strCancelBtn_L;
    private string strCancelBtn_IOS;

    public UIDialog_Normal(Transform tranf) : base(tranf) { }



    protected override void OnInit() {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UIRichText>(transform, "label_content");
        label_OKbtn = UIUtils.FindComponentByChild<UITextAuto>(transform, "Btn_OK/label");
        label_Cancelbtn = UIUtils.FindComponentByChild<UITextAuto>(transform, "Btn_Cancel/label");
        // The UnityEngine.Object bool check is false for a null or destroyed component, so missing
        // buttons are skipped.
        if (label_OKbtn) {
            strOKBtn_L = label_OKbtn.textL;
            strOKBtn_IOS = label_OKbtn.textIOS;
        }
        if (label_Cancelbtn) {

            strCancelBtn_L = label_Cancelbtn.textL;
            strCancelBtn_IOS = label_Cancelbtn.textIOS;
        }
    }

    protected override void OnShow(params object[] args) {
        base.OnShow(args);

        if (args.Length > 4) {
            // args[4] is a language key, and every '&' in the text becomes a line break.
            string str = Language.ValueForKey(args[4].ToString());
            str = str.Replace("&", "\n");
            UIUtils.SetText(label_content, str);
        }
        // Restoring the defaults first stops a caption override from a previous show carrying
        // over.
        if (label_OKbtn)
        {
            label_OKbtn.textIOS = strOKBtn_IOS;
            label_OKbtn.textL = strOKBtn_L;
            label_OKbtn.UpdateText();
        }
        if (label_Cancelbtn)
        {
            label_Cancelbtn.textIOS = strCancelBtn_IOS;
            label_Cancelbtn.textL = strCancelBtn_L;
            label_Cancelbtn.UpdateText();
        }
        if (args.Length > 5) {
            object obj = null;
            // Each caption is redrawn right after it is set, and only when the override is
            // non-empty.
            obj = GetArgs(5, 1);
            if(obj != null)
            {
                string str = obj.ToString();
                if(!string.IsNullOrEmpty(str))
                {
                    label_OKbtn.textIOS = str;
                    label_OKbtn.textL = str;
                    label_OKbtn.UpdateText();
                }
            }

            obj = GetArgs(5, 2);
            if (obj != null) {
                string str = obj.ToString();
                if (!string.IsNullOrEmpty(str)) {
                    label_Cancelbtn.textIOS = str;
                    label_Cancelbtn.textL = str;
                    label_Cancelbtn.UpdateText();
                }
            }
            // A position value that is not a Vector3 throws on the cast. The exception is
            // swallowed and the content position is left unchanged.
            try {
                obj = GetArgs(5,0);
                if (obj != null) {
                    Vector3 pos = (Vector3)(GetArgs(5, 0));
                    ResetPosition(pos);
                }
            }
            catch (Exception) {
                 
            }
        }
    }

    public override void OnOpenAnimFinish() {
        base.OnOpenAnimFinish();
        // Runs only after the open animation, so any guide is checked with the dialog fully shown.
        GuideStatic.checkOpenGuide();
    }

    public void ResetPosition(Vector3 pos) {
        label_content.transform.localPosition = pos;
    }
}
