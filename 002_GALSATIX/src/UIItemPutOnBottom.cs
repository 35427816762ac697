/*
 * Fills a fixed set of rows, found once at init, with the ways to get an item, and turns a tap on
 * a row into the matching level or screen. Show stores the table id, the needed count and the
 * source list, and the click handler reads all three later. A click that comes before Show finds
 * listSource null and does nothing. Only the level branch checks a function gate and closes the
 * open popups. When a count is needed, that branch also leaves the material, its level and the
 * equipment index in shared state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bottom bar of the item popups: the ways to get the item (its table sources) in the rows
/// source_0, source_1... with label_name, or label_none when there are none. A row leads to the
/// level or screen of its source. When a count is needed (equipment strengthening), going to a
/// level remembers the material, its level and the chosen equipment, so the flow can come back.
/// </summary>
public class UIItemPutOnBottom : ComponentBase
{
    /// <summary>
    /// listRow and listName run in parallel: index i is row source_i and its label_name.
    /// </summary>
    private List<GameObject> listRow;
    private List<UILabel> listName;
    private GameObject obj_none;
    private List<stItemSource> listSource;
    private int iTableId;
    /// <summary>
    /// Above 0 only when a count is needed. The level click then stores it with the material id.
    /// </summary>
    private int iNeedNum;

    public UIItemPutOnBottom(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        listRow = new List<GameObject>();
        listName = new List<UILabel>();
        // Rows are looked up as source_0, source_1 and so on until the first missing index. The
        // prefab therefore fixes the number of rows, and a gap in the numbering ends the search.
        for (int i = 0; ; i++)
        {
            Transform row = UIUtils.FindComponentByChild<Transform>(transform, "source_{0}", i);
            if (row == null)
            {
                break;
            }
            listRow.Add(row.gameObject);
            listName.Add(UIUtils.FindComponentByChild<UILabel>(row, "label_name"));
            UIEventListener.Get(row.gameObject).onClick = OnSourceClick;
        }
        obj_none = UIUtils.FindGameObectByChild(transform, "label_none");
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        listRow = null;
        listName = null;
        obj_none = null;
        listSource = null;
    }

    /// <summary>
    /// Sources of the item; needNum above 0 is the count the strengthening still needs.
    /// </summary>
    public void Show(int tableId, int needNum)
    {
        iTableId = tableId;
        iNeedNum = needNum;
        ItemBaseData itemData = TableInit.ItemsInfo[tableId];
        // A null table entry gives an empty list, so only label_none shows.
        listSource = itemData == null ? new List<stItemSource>() : itemData._listItemSource;
        // Example: with 4 rows and 2 sources, rows 0 and 1 show their names and rows 2 and 3 are
        // hidden. Sources beyond the row count are never shown.
        for (int i = 0; i < listRow.Count; i++)
        {
            bool bShow = i < listSource.Count;
            UIUtils.SetActive(listRow[i], bShow);
            if (bShow)
            {
                UIUtils.SetText(listName[i], GetSourceName(listSource[i]));
            }
        }
        UIUtils.SetActive(obj_none, listSource.Count == 0);
    }

    /// <summary>
    /// Sources of a car's debris, with the count the car needs.
    /// </summary>
    public void Show(int tableId, TableCarData carData)
    {
        // A null car passes 0, so going to a level then stores nothing.
        Show(tableId, carData == null ? 0 : carData._iNeedDebirsCount);
    }

    /// <summary>
    /// A level source is named by its level's name key; a missing level gives an empty name. Any
    /// other source uses its enum name as the language key.
    /// </summary>
    private string GetSourceName(stItemSource source)
    {
        if (source.eItemSource == EItem_Source.EItemSource_Level)
        {
            Table_LevelData level = TableInit.LevelData[source.iTableId];
            return level == null ? string.Empty : Language.ValueForKey(level._sLevelName);
        }
        return Language.ValueForKey(source.eItemSource.ToString());
    }

    private void OnSourceClick(GameObject go)
    {
        // Show filled the rows and the sources in the same order, so the row's index is the
        // source's index. A hidden row or an unset list does nothing.
        int index = listRow.IndexOf(go);
        if (listSource == null || index < 0 || index >= listSource.Count)
        {
            return;
        }
        stItemSource source = listSource[index];
        GUIManager guiManager = Singleton<GUIManager>.Instance;
        switch (source.eItemSource)
        {
            case EItem_Source.EItemSource_Level:
                // If the normal level function is not open, the click stops here.
                if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.NormalLevel, true))
                {
                    return;
                }
                // Stores the material id and count, then the level, then the open strengthen
                // panel's chosen equipment index, all before the popups close.
                if (iNeedNum > 0)
                {
                    GameBagManagerModel bagModel = ModelManager.GetModel<GameBagManagerModel>();
                    bagModel.SetEquipStrengthMaterialsIdAndCount(iTableId, iNeedNum);
                    bagModel.SetMaterialLevelId(source.iTableId);
                    UIEquipStrengthenPanel strengthenPanel = guiManager.GetPanel<UIEquipStrengthenPanel>();
                    if (strengthenPanel != null)
                    {
                        // Skipped when no strengthen panel is found, so GlobalUI.iEquipIndex keeps
                        // its old value.
                        GlobalUI.iEquipIndex = strengthenPanel.GetStrengthItemIndex();
                    }
                }
                // Only this branch closes the popups. The other sources show their panel without
                // closing anything.
                guiManager.CloseCurAllPop();
                guiManager.ShowPanel<UILevelReadyPanel>(source.iTableId);
                break;
            case EItem_Source.EItemSource_NormalShop:
                guiManager.ShowPanel<UIShopFrame>(EShopType.Normal);
                break;
            case EItem_Source.EItemSource_BlackShop:
                guiManager.ShowPanel<UIShopFrame>(EShopType.BlackMarket);
                break;
            case EItem_Source.EItemSource_VIPShop:
                guiManager.ShowPanel<UIShopFrame>(EShopType.VIP);
                break;
            case EItem_Source.EItemSource_WharfPoint:
                guiManager.ShowPanel<UIShopFrame>(EShopType.WharfPoint);
                break;
            case EItem_Source.EItemSource_WharfExchange:
                guiManager.ShowPanel<UIShopFrame>(EShopType.WharfExchange);
                break;
            case EItem_Source.EItemSource_ChouJiang:
                guiManager.ShowPanel<UIWharfPanel>();
                break;
            case EItem_Source.EItemSource_Activiy:
                guiManager.ShowPanel<UIActivityPanel>(ViewStyle.Normal);
                break;
            case EItem_Source.EItemSource_Task:
                guiManager.ShowPanel<UITaskPanel>();
                // A source type with no case here does nothing when clicked.
                break;
        }
    }
}
