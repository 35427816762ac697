/*
 * Drives one car attribute row, covering its icon, name, value label, up/down arrows and a
 * lockable check box. SetStyle chooses the mode through bIsOld, and each Show overload refuses to
 * run in the other mode. SetAction sets up the check box: a null action hides it, and any other
 * action wires the callback and enables the collider. The ShowLock and HideLock methods then
 * change only the visible check state and whether the row can be clicked. OnInit must run first,
 * because it looks up every child reference and starts with the box hidden and clicks off.
 */
using UnityEngine;

/// <summary>
/// 显示属性项目
/// </summary>
public class UICarAdjustItem : ComponentBase
{
    UISprite icon;
    UILabel label_count;
    UILabel label_name;
    UILabel label_pref;
    Collider collider;
    GameObject obj_check;
    GameObject obj_unCheck;
    UISprite icon_down;
    UISprite icon_up;
    UICheckBoxObject checkBox;
    /// <summary>
    /// Set by SetStyle, this picks which Show overload is accepted: true is for old data with a max
    /// label, false is for new data with arrows.
    /// </summary>
    bool bIsOld;

    public UICarAdjustItem(Transform tranf) : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon = null;
        label_count = null;
        label_name = null;
        label_pref = null;
        collider = null;
        obj_check = null;
        obj_unCheck = null;
        icon_down = null;
        icon_up = null;
        checkBox = null;
    }

    protected override void OnInit()
    {
        icon = UIUtils.FindComponentByChild<UISprite>(transform, "icon");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "label_count");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        // The pref label is looked up under the child name "label_pr".
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "label_pr");
        collider = transform.GetComponent<Collider>();
        checkBox = transform.GetComponent<UICheckBoxObject>();
        obj_check = UIUtils.FindGameObectByChild(transform, "check_lock");
        obj_unCheck = UIUtils.FindGameObectByChild(transform, "check_unlock");
        icon_down = UIUtils.FindComponentByChild<UISprite>(transform, "icon_down");
        icon_up = UIUtils.FindComponentByChild<UISprite>(transform, "icon_up");
        UIUtils.SetActive(obj_check, false);
        UIUtils.SetActive(obj_unCheck, false);
        collider.enabled = false;
        SetState(false);
    }

    /// <summary>
    /// 设置风格
    /// </summary>
    /// <param name="index"></param>
    /// <param name="bIsOld"></param>
    public void SetStyle(int index, bool bIsOld)
    {
        this.bIsOld = bIsOld;
        // The index is written after a literal 0, so index 2 gives key "Garage_upinfo_carAttri02"
        // and index 10 gives "Garage_upinfo_carAttri010".
        UIUtils.SetText(label_name, string.Format("Garage_upinfo_carAttri0{0}", index));
        UIUtils.SetData(icon, GetAttrIcon(index));
        if (bIsOld)
        {
            UIUtils.SetActive(icon_up, false);
            UIUtils.SetActive(icon_down, false);
        }
        else
        {
            UIUtils.SetActive(icon_up, false);
            UIUtils.SetActive(icon_down, false);
            UIUtils.SetActive(obj_check, false);
            UIUtils.SetActive(obj_unCheck, false);
            collider.enabled = false;
            UIUtils.SetActive(label_pref, false);
        }
    }

    /// <summary>
    /// 设置动作
    /// </summary>
    /// <param name="action"></param>
    public void SetAction(UICheckBoxObject.OnStateChange action)
    {
        // The box is unchecked before either branch runs, so a reused row never keeps an earlier
        // choice.
        checkBox.isChecked = false;
        if (action == null)
        {
            Hide();
            collider.enabled = false;
        }
        else
        {
            ShowLock(false);
            collider.enabled = true;
            // The callback is replaced, not added to, so only the last action passed here is
            // called.
            checkBox.onStateChange = action;
        }
    }

    /// <summary>
    /// 显示(新数据)
    /// </summary>
    /// <param name="addNum"></param>
    /// <param name="isUp"></param>
    public void Show(float addNum, int isUp)
    {
        if (bIsOld)
        {
            CAppLogPrint.ErrorFormat("显示数据为旧数据");
            return;
        }
        // The value is rounded to two decimals before it goes into the localized text, so 3.456
        // shows as "3.46".
        UIUtils.SetData(label_count, Language.ValueForKey("EFacadeSlot_slot_add", new object[1] { addNum.ToString("0.00") }));
        if (isUp == 1)
        {
            UIUtils.SetActive(icon_up, true);
            UIUtils.SetActive(icon_down, false);
        }
        else if (isUp == -1)
        {
            // A drop overwrites the text just set with the minus form, using the same rounded
            // value.
            UIUtils.SetData(label_count, Language.ValueForKey("EFacadeSlot_slot_minus", new object[1] { addNum.ToString("0.00") }));
            UIUtils.SetActive(icon_up, false);
            UIUtils.SetActive(icon_down, true);
        }
        else
        {
            UIUtils.SetActive(icon_up, false);
            UIUtils.SetActive(icon_down, false);
        }
        SetState(true);
    }

    /// <summary>
    /// 显示(旧数据)
    /// </summary>
    /// <param name="addNum"></param>
    /// <param name="pref"></param>
    public void Show(float addNum, float pref)
    {
        if (!bIsOld)
        {
            CAppLogPrint.ErrorFormat("显示数据为旧数据");
            return;
        }
        UIUtils.SetActive(label_pref, true);
        UIUtils.SetData(label_count, Language.ValueForKey("EFacadeSlot_slot_add", new object[1] { addNum.ToString("0.00") }));
        UIUtils.SetData(label_pref, Language.ValueForKey("EFacadeSlot_slot_max", new object[1] { pref.ToString("0.00") }));
        // A pref of exactly 0 hides the max label that was just filled in.
        if (pref == 0)
        {
            UIUtils.SetActive(label_pref, false);
        }
        SetState(true);
    }

    /// <summary>
    /// 获得属性icon
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    string GetAttrIcon(int index)
    {
        // Indices 0 to 3 map to sprite names; any other index returns string.Empty.
        switch (index)
        {
            case 0:
                return "ui-shuxing-sudu01";
            case 1:
                return "ui-shuxing-jiasu01";
            case 2:
                return "ui-shuxing-xingneng01";
            case 3:
                return "ui-shuxing-danqi01";
        }
        return string.Empty;
    }

    /// <summary>
    /// 显示属性框
    /// </summary>
    public void ShowLock()
    {
        // The boxes follow the check box's current state instead of setting it, and clicks are
        // switched back on.
        UIUtils.SetActive(obj_check, checkBox.isChecked);
        UIUtils.SetActive(obj_unCheck, !checkBox.isChecked);
        collider.enabled = true;
    }

    #region

    /// <summary>
    /// 显示属性框是否勾选
    /// </summary>
    /// <param name="isLocked"></param>
    public void ShowLock(bool isLocked)
    {
        // The visuals and checkBox.isChecked are set together; the collider is left unchanged.
        UIUtils.SetActive(obj_check, isLocked);
        UIUtils.SetActive(obj_unCheck, !isLocked);
        checkBox.isChecked = isLocked;
    }

    #endregion

    /// <summary>
    /// 隐藏属性框
    /// </summary>
    public void HideLock()
    {
        UIUtils.SetActive(obj_check, false);
        UIUtils.SetActive(obj_unCheck, false);
        // Disabling the collider stops clicks on the row until SetAction or ShowLock() turns it
        // back on.
        collider.enabled = false;
    }
}
