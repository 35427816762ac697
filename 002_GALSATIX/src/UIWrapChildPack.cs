/*
 * Wraps each child transform of a row in a UIShopItemPack and binds child i to shop index index *
 * 2 + i. Show saves its arguments so that Refresh can rebind the same row. The row's parent is
 * shown only while the first pack is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWrapChildPack : ComponentBase
{
    private List<UIShopItemPack> _listPack;
    private int childCount;
    private int _index;
    private EShopType eShopType;
    private Action<stItemInfo, int> actionCall;
    private int iCount;
    public UIWrapChildPack(Transform tranf) : base(tranf) { }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        for (int i = 0, max = _listPack.Count; i < max; i++)
        {
            _listPack[i].ClearDataComponent();
            _listPack[i] = null;
        }
        _listPack = null;
        actionCall = null;
    }

    protected override void OnInit()
    {
        _listPack = new List<UIShopItemPack>();
        childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            var childTran = transform.GetChild(i);
            UIShopItemPack item = new UIShopItemPack(childTran);
            _listPack.Add(item);
        }
    }

    /// <param name="index"> wrap对应的index </param>
    public void Show(int index, EShopType shopType, Action<stItemInfo, int> action, int count)
    {
        if (_listPack == null)
        {
            return;
        }
        _index = index;
        eShopType = shopType;
        actionCall = action;
        // Stored as count + 1 and passed to each pack's Show on Refresh.
        iCount = count + 1;
        bool activeSelf = false;
        //两个格子，0号格子index = index*2，1号格子index=index*2+1，后端返回index从1开始
        for (int i = 0, imax = _listPack.Count; i < imax; i++)
        {
            // For example, row index 3 with two children binds shop indices 6 and 7.
            _listPack[i].Show(index * 2 + i, shopType, action, count);
        }
        if (_listPack[0].gameObject.activeSelf == false)
        {
            activeSelf = false;
        }
        else
        {
            activeSelf = true;
        }
        // An empty first slot hides the whole parent, whatever state the other slot is in.
        UIUtils.SetActive(transform.parent, activeSelf);
    }
    public void CloseEffect()
    {
        foreach (var item in _listPack)
        {
            item.CloseEffect();
        }
    }

    /// <summary>
    /// Repeats Show with the saved index, shop type and callback. Before any Show call, it binds
    /// from index 0 with a null callback.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        if (_listPack == null)
        {
            return;
        }
        bool activeSelf = false;
        //两个格子，0号格子index = index*2，1号格子index=index*2+1，后端返回index从1开始
        for (int i = 0, imax = _listPack.Count; i < imax; i++)
        {
            _listPack[i].Show(_index * 2 + i, eShopType, actionCall, iCount);
        }
        if (_listPack[0].gameObject.activeSelf == false)
        {
            activeSelf = false;
        }
        else
        {
            activeSelf = true;
        }
        UIUtils.SetActive(transform.parent, activeSelf);
    }
}
