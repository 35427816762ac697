/*
 * Drives the scrolling car paint list. OnInit clones nine rows from a hidden prefab under the wrap
 * content and hooks OnInitItem. Show stores the car and sizes the scroll range to its colour list,
 * and the wrap content then binds each visible row to a ColourInfo. _iTableId is the colour id to
 * highlight, set through SetPrevSelectState, and _colourItem tracks the row marked selected.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 车漆Bottom Pack
/// </summary>
public class UIAppearCarPaintBottomPack : UIGarageBottomBase
{
    private List<UIAppearColorItem> listItem;
    private GameObject              obj_prefab;

    //组件的数据
    private CarItem curCarItem;

    private int _iTableId;
    public UIAppearColorItem _colourItem;
 
    public UIAppearCarPaintBottomPack(Transform tranf): base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();
        obj_prefab = UIUtils.FindGameObectByChild(transform, "frame/item");
        addPrefab();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        curCarItem = null;

        if (listItem != null)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                listItem[i].ClearDataComponent();
            }
            listItem = null;
        }

        obj_prefab = null;
        if (_colourItem != null)
        {
            _colourItem.ClearDataComponent();
        }
        _colourItem = null;

    }

    public void Show(CarItem _curCarItem)
    {
        curCarItem = _curCarItem;
        // For a car with five colours, maxIndex becomes 4.
        wrapcontent.maxIndex = curCarItem._CarColourList.Count - 1;

        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    public void SetPrevSelectState(int iTableId , UIAppearColorItem colorItem)
    {
        _iTableId = iTableId;
        // Unmarks the row tracked until now, so only the newly passed row is left marked of the
        // two.
        if (_colourItem != null)
        {
            _colourItem.SetSelected(false);
        }

        _colourItem = colorItem;
    }

    /// <summary>
    /// 刷新，比如金币显示等等内容
    /// </summary>
    public override void Refresh()
    {
        foreach (UIAppearColorItem item in listItem)
        {
            if (item.gameObject.activeSelf)
            {
                item.Refresh();
            }
        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // realIndex may be negative; its absolute value is the colour position, so -3 reads entry
        // 3.
        int realTotalIndex = UnityEngine.Mathf.Abs(realIndex);

        // Rows bound before Show has supplied a car are hidden.
        if (curCarItem == null)
        {
            go.SetActive(false);
            return;
        }

        if (realTotalIndex >= curCarItem._CarColourList.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        UIAppearColorItem item = listItem[wrapIndex];

        ColourInfo info = curCarItem._CarColourList[realTotalIndex];
        item.Show(info , curCarItem.CarDefineData.iCarGroupNo);
        if (info.iColourTableID == _iTableId)
        {
            _colourItem = item;
            item.SetSelected(true);
        }
        else
        {
            item.SetSelected(false);
        }
    }

    //创建UIAppearColorItem Prefab
    private void addPrefab()
    {
        // The template stays hidden; only its clones appear as rows.
        UIUtils.SetActive(obj_prefab,false);
        listItem = new List<UIAppearColorItem>();
        GameObject go = null;

        for (int i = 0; i < 9; i++)
        {
            go = NGUITools.AddChild(wrapcontent.gameObject, obj_prefab);
            // Zero-padded names, item_00 to item_08, make SortAlphabetically keep the clones in
            // creation order.
            go.name = "item_" + i.ToString("00");
            listItem.Add(new UIAppearColorItem(go.transform));
        }

        wrapcontent.onInitializeItem = OnInitItem;
    }
}
