/*
 * Single-field input dialog body. Show reads positional arguments from index 4 on: a description
 * key, a success callback, an input filter and a character limit. Each argument is applied only if
 * the array is long enough to hold it. Every change in the field goes through the filter, whose
 * result replaces the field's value. OnOKClick hands the current value to the callback.
 */
using UnityEngine;
using System;

public class UIPlayerInput : ComponentBase
{
    protected UIInput _input;       //上次输入框
    protected UIRichText _text_des;  //描述

    protected Action<string> _action;  //成功回调
    /// <summary>
    /// Filter applied on each change. Its return value becomes the new field value.
    /// </summary>
    protected System.Func<string, string> _func; //检测输入外部回调

    public UIPlayerInput(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        _input = null;
        _text_des = null;
        _action = null;
    }

    protected override void OnInit()
    {
        _input = UIUtils.FindComponentByChild<UIInput>(transform, "input");
        _text_des = UIUtils.FindComponentByChild<UIRichText>(transform, "label_modify");

        _input.onChange.Add(new EventDelegate(OnInputChange));
    }

    protected void OnInputChange()
    {
        if (null != _func)
        {
            _input.value = _func(_input.value);
        }
    }

    #region API 
    public virtual void Show(params object[] args)
    {
        // Indexes 0 to 3 are not read here. Null or empty args do nothing.
        if (null == args || args.Length < 1)
            return;

        //描述
        if (args.Length > 4)
        {
            // Looks up the key and turns each & in the result into a line break.
            UIUtils.SetText(_text_des, Language.ValueForKey(args[4].ToString()).Replace("&", "\n"));
        }
        //确定回调
        if (args.Length > 5)
        {
            // A callback of any other type leaves _action null, and OK then does nothing.
            _action = args[5] as Action<string>;
        }
        if (args.Length > 6)
        {
            _func = args[6] as System.Func<string, string>;
        }
        if (args.Length > 7)
        {
            // args[7] must be a boxed int, because the cast throws for any other type.
            _input.characterLimit = (int)args[7];
        }
    }

    public virtual void OnOKClick()
    {
        if (null != _action)
        {
            _action(_input.value);
        }
    }
    #endregion
}
