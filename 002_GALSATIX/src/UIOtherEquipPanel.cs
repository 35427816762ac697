/*
 * Shows another player's equipment or appearance parts in a scrolling NGUI wrap list.
 * CreateComponent builds seven reusable rows for each list. OnShow picks the mode from args[0],
 * fetches the matching dictionary from OtherDataModel and calls updataList to set the scroll
 * range. The wrap then calls OnInitItem_Equip or OnInitItem_Appearance to fill each visible row.
 * OnShow must run before updataList or the init callbacks, because they read the dictionary it
 * stores.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class UIOtherEquipPanel: UITipBase
{

    /// <summary>
    /// Selects which list OnShow fills; eShow_Max is the starting value and matches neither list.
    /// </summary>
    public enum EEquipShowType
    {
        eShow_Equip,        //显示装备
        eShow_Appearance,   //显示改装件
        eShow_Max
    }
    private UIScrollText _text_title;
    private UIScrollView _scroll_view;
    private UIWrapContent _uiwrap_equip;
    private UIWrapContent _uiwrap_Appearance;
    private GameObject _obj_prefabEquip;
    private GameObject _obj_prefabAp;
    private OtherDataModel _model;
    private List<UIOtherEquipItem> _listEquipItemPack;
    private List<UIOtherAppearanceEquipItem> _listAppearanceEquipItemPack;
    private UIPanel _panel;
    private Dictionary<EEquipFacade_Slot, int> _DicFacade;
    private Dictionary<EEquip_Slot, ulong> _DicEquip;
    private EEquipShowType _eShowType = EEquipShowType.eShow_Max;

    /// <summary>
    /// Clears each pooled row before dropping the lists and dictionaries; a new CreateComponent is
    /// needed before reuse.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        _model = null;
        int iCnt1,iCnt2;
        iCnt1=_listEquipItemPack.Count;
        for(int i = 0;i< iCnt1; ++i)
        {
            _listEquipItemPack[i].ClearDataComponent();
            _listEquipItemPack[i] = null;
        }
        _listEquipItemPack = null;

        iCnt2 = _listAppearanceEquipItemPack.Count;
        for (int i = 0; i < iCnt2; ++i)
        {
            _listAppearanceEquipItemPack[i].ClearDataComponent();
            _listAppearanceEquipItemPack[i] = null;
        }
        _listAppearanceEquipItemPack = null;

        if (_DicEquip != null)
            _DicEquip.Clear();
        _DicEquip = null;

        if (_DicFacade != null)
            _DicFacade.Clear();
        _DicFacade = null;
    }

    /// <summary>
    /// The two prefab rows are found, hidden and used only as clone templates in AddItem.
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();
        _text_title = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "left/myFriendequip/top/title/text_name");
        _scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "left/myFriendequip/scroll_view");
        _uiwrap_equip = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "left/myFriendequip/scroll_view/uiwrapequip");
        _uiwrap_Appearance = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "left/myFriendequip/scroll_view/uiwrapappearance");
        _obj_prefabEquip = UIUtils.FindGameObectByChild(mTransform, "left/myFriendequip/itemequip");
        _obj_prefabAp = UIUtils.FindGameObectByChild(mTransform, "left/myFriendequip/itemapp");
        _obj_prefabEquip.SetActive(false);
        _obj_prefabAp.SetActive(false);
        
        _model = ModelManager.GetModel<OtherDataModel>();
        _panel = transform.GetComponent<UIPanel>();
        _listEquipItemPack = new List<UIOtherEquipItem>();
        _listAppearanceEquipItemPack = new List<UIOtherAppearanceEquipItem>();

        AddItem();
        _uiwrap_equip.onInitializeItem = OnInitItem_Equip;
        _uiwrap_Appearance.onInitializeItem = OnInitItem_Appearance;
    }

    protected override void OnShow(params object[] args)
    {
        _eShowType = (EEquipShowType)args[0];
        if (_panel != null)
        {
            // Lifts the title two depth levels above the panel so it draws over the list.
            _text_title.SetDepth(_panel.depth + 2);
        }
        if (_eShowType == EEquipShowType.eShow_Appearance)
        {
            _DicFacade = _model.GetCurrentCarCurFacade();
            _uiwrap_equip.gameObject.SetActive(false);
            _uiwrap_Appearance.gameObject.SetActive(true);
            _text_title.text = Language.ValueForKey("UIOtherEquipPanel_tip_Appearanceequip");
        }
        else if (_eShowType == EEquipShowType.eShow_Equip)
        {
            _DicEquip = _model.GetEquipDic();
            _uiwrap_Appearance.gameObject.SetActive(false);
            _uiwrap_equip.gameObject.SetActive(true);
            _text_title.text = Language.ValueForKey("UIOtherEquipPanel_tip_equip");
        }
        updataList();
        _scroll_view.ResetPosition();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
    }

    public void Refresh()
    {
        updataList();
    }

    /// <summary>
    /// Sets the wrap range to -(count-1)..0, because rows are indexed downward. For example, 5
    /// entries give minIndex -4 and maxIndex 0. With 0 or 1 entry, minIndex is -1, and the init
    /// callbacks hide rows past the data.
    /// </summary>
    public void updataList()
    {
        int cnt = 0;
        if (_eShowType == EEquipShowType.eShow_Appearance)
        {
            cnt = _DicFacade.Count;
            _uiwrap_Appearance.minIndex = -1;
            if (cnt <= 1)
            {
                _uiwrap_Appearance.minIndex = -1;
            }
            else
            {
                _uiwrap_Appearance.minIndex = -(cnt - 1);
            }
            _uiwrap_Appearance.maxIndex = 0;

            // Sorting by name keeps child order item_0..item_6, so wrapIndex matches the pooled
            // list index.
            _uiwrap_Appearance.SortAlphabetically();
        }
        else if (_eShowType == EEquipShowType.eShow_Equip)
        {
            cnt = _DicEquip.Count;
            _uiwrap_equip.minIndex = -1;
            if (cnt <= 1)
            {
                _uiwrap_equip.minIndex = -1;
            }
            else
            {
                _uiwrap_equip.minIndex = -(cnt - 1);
            }
            _uiwrap_equip.maxIndex = 0;

            _uiwrap_equip.SortAlphabetically();
        }
    }

    /// <summary>
    /// Creates seven rows for each wrap, named item_0..item_6; they are recycled as the list
    /// scrolls.
    /// </summary>
    void AddItem()
    {
        GameObject go = null;
        UIOtherEquipItem item = null;
        for (int i = 0; i < 7; i++)
        {
            go = NGUITools.AddChild(_uiwrap_equip.gameObject, _obj_prefabEquip);
            go.SetActive(true);
            go.name = "item_"+i;
            item = new UIOtherEquipItem(go.transform);
            _listEquipItemPack.Add(item);
        }

        UIOtherAppearanceEquipItem itemap = null;
        for (int i = 0; i < 7; i++)
        {
            go = NGUITools.AddChild(_uiwrap_Appearance.gameObject, _obj_prefabAp);
            go.SetActive(true);
            go.name = "item_" + i;
            itemap = new UIOtherAppearanceEquipItem(go.transform);
            _listAppearanceEquipItemPack.Add(itemap);
        }

    }

    /// <summary>
    /// realIndex runs 0, -1, -2..., so its absolute value is the key position. With 3 keys,
    /// realIndex -2 shows key[2] and -3 hides the row.
    /// </summary>
    void OnInitItem_Equip(GameObject go, int wrapIndex, int realIndex)
    {
        int iTrueIndex = Mathf.Abs(realIndex);

        EEquip_Slot[] key = _DicEquip.Keys.ToArray();

        if (key.Length <= iTrueIndex)
        {
            go.SetActive(false);
            return;
        }
        else
        {
            go.SetActive(true);
        }
        UIOtherEquipItem item = _listEquipItemPack[wrapIndex];
        item.Show(key[iTrueIndex], _DicEquip[key[iTrueIndex]], _panel);
    }

    void OnInitItem_Appearance(GameObject go, int wrapIndex, int realIndex)
    {
        int iTrueIndex = Mathf.Abs(realIndex);

        EEquipFacade_Slot[] key = _DicFacade.Keys.ToArray();
        if (key.Length <= iTrueIndex)
        {
            go.SetActive(false);
            return;
        }
        else
        {
            go.SetActive(true);
        }
        UIOtherAppearanceEquipItem item = _listAppearanceEquipItemPack[wrapIndex];
        item.Show(key[iTrueIndex], _DicFacade[key[iTrueIndex]], _panel);
    }
}
