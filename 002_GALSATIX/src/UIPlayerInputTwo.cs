/*
 * Two-field input dialog built on UIPlayerInput. OnInit adds input1 and two field captions, and
 * reuses the base description object's UILabel. The filter from args[6] applies to both fields.
 * Show replaces the base argument handling: args[5] is a two-string callback, args[7] and args[8]
 * are the character limits of the first and second fields, and args[9] and args[10] are their
 * captions. OnOKClick passes both values to that callback, in field order.
 */
using UnityEngine;
using System;

/// <summary>
///  输入框2个
/// </summary>
public class UIPlayerInputTwo : UIPlayerInput 
{
    UIInput input1;       //上次输入框

    UILabel label_des; //输入框描述
    UILabel label_des1;   //上次输入描述

    UILabel label_content;      //描述
    Action<string,string> _action2;  //成功回调

    public UIPlayerInputTwo(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        input1 = null;
        label_des = null;
        label_des1 = null;
        label_content = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        input1 = UIUtils.FindComponentByChild<UIInput>(transform, "input1");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        label_des1 = UIUtils.FindComponentByChild<UILabel>(transform, "label_des1");
        // Reads the UILabel from the rich-text object that base.OnInit found, so base.OnInit has
        // to run first.
        label_content = _text_des.GetComponent<UILabel>();
        // The filter hookup is skipped when input1 is not found.
        if (null != input1)
            input1.onChange.Add(new EventDelegate(OnInput1Change));
    }

    private void OnInput1Change()
    {
        if (null != _func)
            input1.value = _func(input1.value);
    }


    #region API
    /// <summary>
    /// Does not call base.Show, so the base's single-string callback is never set by this class.
    /// </summary>
    public override void Show(params object[] args)
    {
        if (null == args || args.Length < 1)
            return;

        if (args.Length > 4)
        {
            UIUtils.SetText(label_content, Language.ValueForKey(args[4].ToString()).Replace("&", "\n"));
        }

        //确定回调
        if (args.Length > 5)
        {
            // A callback of any other type leaves _action2 null, and OK then does nothing.
            _action2 = args[5] as Action<string, string>;
        }

        if (args.Length > 6)
        {
            _func = args[6] as System.Func<string, string>;
        }
        if (args.Length > 7)
        {
            // _input is the base field, and input1, limited by args[8], is the second field.
            _input.characterLimit = (int)args[7];
        }
        if (args.Length > 8)
        {
            input1.characterLimit = (int)args[8];
        }
        if (args.Length > 9)
        {
            UIUtils.SetText(label_des, args[9].ToString());
        }
        if (args.Length > 10)
        {
            UIUtils.SetText(label_des1, args[10].ToString());
        }
    }

    public override void OnOKClick()
    {
        if (null != _action2)
        {
            // The first value comes from the base field and the second from input1.
            _action2(_input.value, input1.value);
        }
    }
    #endregion
}
