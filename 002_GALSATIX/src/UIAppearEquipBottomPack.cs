/*
 * Drives the scrolling decal list for one car position type at a time. Show clears the per-type
 * cache and stores the car. OnSet then picks the position type and the decal id to highlight and
 * sizes the scroll range, and the wrap content calls OnInitItem to bind each visible row.
 * GetApplique builds each type's list once, with a clear entry first, and keeps it in dicPosType
 * until the next Show.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class UIAppearEquipBottomPack : UIGarageBottomBase
{
    private CarItem                                         curCarItem;
    private List<UIAppearEquipItem>                         listItem;
    private GameObject obj_prefab;                          //Prefab
    public UIAppearEquipItem prevEquipItem;                //之间添加的零件
    private int iTableId;                                  //当前的贴花ID
    /// <summary>
    /// Cache of decal lists per position type, created in OnInit, emptied by Show and filled by
    /// GetApplique.
    /// </summary>
    private Dictionary<EApplique_PosType, List<CApplique>> dicPosType;

    //选中EApplique_PosType
    public EApplique_PosType ePosType;


    public UIAppearEquipBottomPack(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit() 
    {
        base.OnInit();

        // Default position type until OnSet chooses another.
        ePosType = EApplique_PosType.EApplique_CarAll;
        dicPosType = new Dictionary<EApplique_PosType, List<CApplique>>();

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
        if (prevEquipItem != null)
        {
            prevEquipItem.ClearDataComponent();
        }
        prevEquipItem = null;
        dicPosType = null;
    }


    public void Show(CarItem _curCarItem)
    {
        // Emptying the cache makes lists built for an earlier car get rebuilt from this one.
        dicPosType.Clear();
        curCarItem = _curCarItem;
    }


    public void OnSet(EApplique_PosType ePosType, int iTableId)
    {
        this.ePosType = ePosType;
        this.iTableId = iTableId;

        // GetApplique reads curCarItem, so OnSet has to follow Show. The list always holds the
        // clear entry, so a type with three decals gives a maxIndex of 3.
        wrapcontent.maxIndex = GetApplique(ePosType).Count - 1;
        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
    }
   

    /// <summary>
    /// 刷新，比如金币等等内容
    /// </summary>
    public override void Refresh()
    {
        foreach (UIAppearEquipItem item in listItem)
        {
            if (item.gameObject.activeSelf)
            {
                item.Refresh();
            }
        }
    }

    //保存当前的状态，以便取消购买时恢复状态
    public void SetPrevState(int iTableId , UIAppearEquipItem equipItem)
    {
        this.iTableId = iTableId;

        // Unmarks the row tracked until now before tracking the new one.
        if (prevEquipItem != null)
        {
            prevEquipItem.SetSelected(false);
        }

        prevEquipItem = equipItem;

        SetLockBtnMoneyCount(equipItem);
    }

    public void SetLockBtnMoneyCount(UIAppearEquipItem equipItem)
    {
        if (equipItem == null)
        {
            return;
        }

        if (equipItem.bLock)
        {
            CApplique app = equipItem.applique;
        }
    }

    #region PrivateFunc

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // realIndex may be negative; -4 maps to list entry 4.
        int realTotalIndex = Mathf.Abs(realIndex);

        // EApplique_Max selects no list, so every row is hidden.
        if (ePosType == EApplique_PosType.EApplique_Max)
        {
            go.SetActive(false);
            return;
        }

        List<CApplique> listApp = GetApplique(ePosType);

        if (realTotalIndex >= listApp.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);
        UIAppearEquipItem item = listItem[wrapIndex];

        CApplique app = listApp[realTotalIndex];
        item.Show(app);
        if (app.iApplique == iTableId)
        {
            item.SetSelected(true);

            //保存当前部件
            prevEquipItem = item;
        }
        else
        {
            item.SetSelected(false);
        }
    }

    private List<CApplique> GetApplique(EApplique_PosType ePosType)
    {
        // Cached lists are returned unchanged, even if the car's decals changed after Show.
        if (dicPosType.ContainsKey(ePosType))
        {
            return dicPosType[ePosType];
        }

        List<CApplique> listApp = new List<CApplique>();
        // Placeholder with id 0 and no value, which the row shows as the clear choice.
        CApplique applique = new CApplique();
        applique.eAppliquePosType = ePosType;
        applique.iApplique = 0;
        applique.iEconomicValue = 0;
        listApp.Add(applique);
        if (curCarItem._dicCarAppliqueList.ContainsKey(ePosType))
        {
            // Car decals follow the placeholder, so their list positions start at 1.
            listApp.AddRange(curCarItem._dicCarAppliqueList[ePosType]);
        }

        dicPosType.Add(ePosType, listApp);
        return listApp;
    }

    //创建UIAppearEquipItem Prefab
    private void addPrefab()
    {
        UIUtils.SetActive(obj_prefab, false);
        listItem = new List<UIAppearEquipItem>();
        GameObject go = null;

        for (int i = 0; i < 9; i++)
        {
            go = NGUITools.AddChild(wrapcontent.gameObject, obj_prefab);
            go.name = "item_" + i.ToString("00");
            listItem.Add(new UIAppearEquipItem(go.transform));
        }

        wrapcontent.onInitializeItem = OnInitItem;
    }
    #endregion
}
