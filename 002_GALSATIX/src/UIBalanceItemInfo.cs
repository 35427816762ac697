/*
 * Shows one received item as a scaled equipment icon, with an optional slide-in position reset and
 * a red-dot notice. OnInit creates the icon, and every other method calls into it, so none may run
 * before init or after ClearDataComponent.
 */
using UnityEngine;

public class UIBalanceItemInfo : ComponentBase
{
    UIEquipIconBase equipIcon;
    AddItemInfo _addItem;

    public UIBalanceItemInfo(Transform tranf) : base(tranf)
    {

    }

    protected override void OnInit()
    {
        equipIcon = new UIEquipIconBase(this.transform);
        // The whole item is drawn at three quarters of its prefab size.
        transform.localScale = Vector3.one * 0.75f;
        equipIcon.SetStyle(EEquipStyle.Normal,
            7200,
            1.0f,
            true);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // The icon is released before the reference is dropped; after this, Show, CloseEffect and
        // SetNoticeState would have no icon to use.
        equipIcon.ClearDataComponent();
        equipIcon = null;
        _addItem = null;
    }

    public void Show(AddItemInfo addItem)
    {
        _addItem = addItem;

        UIUtils.SetActive(this.gameObject, true);
        // The table id and count come from the stored AddItemInfo, so addItem must not be null.
        equipIcon.ShowBigBK(_addItem._iItemTableId, _addItem._iNum);

    }

    public void ResetPos()
    {
        TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();

        // The current local position becomes the tween end. Calling this twice without the tween
        // returning the item moves the end point 1055 units further right each time.
        tp.to = this.transform.localPosition;
        tp.from = tp.to + new Vector3(1055f, 0, 0);
        // The item is placed at the start point, 1055 units right of where it stood.
        this.transform.localPosition = tp.from;
        UIUtils.SetActive(this.gameObject, true);
    }

    public void CloseEffect()
    {
        equipIcon.closeEffect();
    }

    public void SetNoticeState(bool p)
    {
        equipIcon.ShowRedDot(p);
    }
}
