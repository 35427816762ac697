/*
 * One warehouse cell. Show binds a GameItem and hides the cell for null, Refresh redraws its icon
 * and a red dot, and a click marks the cell selected and passes it to the callback set through
 * OnSetCall.
 */
using UnityEngine;
using System;

public class UIWarehouseItemBase : ComponentBase
{
    //装备icon
    private UIEquipIconBase iconBase;
    //选中
    private GameObject obj_select;
    //红点
    private GameObject obj_dot;
    //选中状态
    public bool isSelected;
    //是否可以点击
    public bool isCanClick;
    //道具数据
    public GameItem gameItem;

    private Action<UIWarehouseItemBase> actionCall;

    public UIWarehouseItemBase(Transform tranf) : base(tranf) { }

    protected override void OnInit()
    {
        iconBase = new UIEquipIconBase(transform);
        obj_select = UIUtils.FindGameObectByChild(transform, "obj_select");
        obj_dot = UIUtils.FindGameObectByChild(transform, "img_pot");

        iconBase.SetStyle(EEquipStyle.Warehouse, 3000, 1.0f, false);
        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    #region function
    public void Show(GameItem gameItem)
    {
        this.gameItem = gameItem;
        if (gameItem == null)
        {
            UIUtils.SetActive(gameObject, false);
            return;
        }
        UIUtils.SetActive(gameObject, true);
        Refresh();
    }

    public void OnSetState(bool state)
    {
        isSelected = state;
        UIUtils.SetActive(obj_select, state);
    }

    public override void Refresh()
    {
        DebrisItem it = gameItem as DebrisItem;
        // The dot appears only for a DebrisItem holding at least the pieces needed to combine. For
        // example, 10 owned with 10 needed shows it, while 9 hides it.
        if (it == null || it.OwnAmount < it.DebrisDefineData._iNeedNum)
            UIUtils.SetActive(obj_dot, false);
        else
            UIUtils.SetActive(obj_dot, true);
        iconBase.ShowBigBK(gameItem.GetItemTableId(), gameItem.OwnAmount);
    }

    public void OnSetCall(Action<UIWarehouseItemBase> action)
    {
        actionCall = action;
    }

    public override void Hide()
    {
        base.Hide();
        UIUtils.SetActive(gameObject, false);
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // The cell marks itself selected before notifying; it never clears its own selection, so
        // OnSetState(false) has to come from outside.
        OnSetState(true);
        if (actionCall != null)
            actionCall(this);
    }

    //关闭特效
    public void CloseEffect()
    {
        iconBase.closeEffect();
    }

    #endregion
}
