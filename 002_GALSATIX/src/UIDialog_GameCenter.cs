/*
 * Dialog whose three texts are language keys from the nested array at argument index 5. It also
 * has a tappable icon that runs a callback passed as argument 1. OnShow resolves the keys, turning
 * "&" into line breaks in the main text, binds the icon click and stores the callback. OnBtnClick
 * runs the callback only when one is stored.
 */
using UnityEngine;
using System;

public class UIDialog_GameCenter : DialogBase
{
    UILabel label_content;
    UIRichText label_des;
    UIRichText label_des1;
    System.Action action;

    GameObject obj_btn;
    public UIDialog_GameCenter(Transform tranf)
        : base(tranf)
    {

    }

    /// <summary>
    /// Clears the label, icon and callback references along with the base cleanup.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_content = null;
        label_des = null;
        label_des1 = null;
        obj_btn = null;
        action = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        label_des = UIUtils.FindComponentByChild<UIRichText>(transform, "label_des");
        label_des1 = UIUtils.FindComponentByChild<UIRichText>(transform, "label_des1");
        obj_btn = UIUtils.FindGameObectByChild(transform, "icon_bg");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Each key slot must hold a value, since ToString is called on it.
        UIUtils.SetText(label_content, Language.ValueForKey(GetArgs(5, 0).ToString()).Replace("&", "\n"));
        UIUtils.SetText(label_des, Language.ValueForKey(GetArgs(5, 1).ToString()));
        UIUtils.SetText(label_des1, Language.ValueForKey(GetArgs(5, 2).ToString()));
        UIEventListener.Get(obj_btn).onClick = OnBtnClick;

        // With fewer than two arguments this is null, and a click then does nothing.
        action = GetArgs<System.Action>(1);
    }


    public void OnBtnClick(GameObject go)
    {
        if (action != null)
        {
            action();
        }
    }
}
