/*
 * Info tab of the trophy panel: shows the selected car against the cup's limits, the map icon and
 * a reward preview. OnShow fills these from the inherited carItem and gameCup. Picking a car in
 * the select-car panel calls back OnChange_Car, which replaces carItem, redraws the selector and
 * recalculates the level limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITorphyInfoPack : UITorphyPackBase
{
    private UILabel label_equip_des;
    private UILevelSelectCarItem selectItem;
    private List<UIEquipIconBase> listEquip;
    private UISprite icon_map;

    public UITorphyInfoPack(Transform tranf) : base(tranf)
    {}

    protected override void OnInit()
    {
        base.OnInit();
        listEquip = new List<UIEquipIconBase>();
        selectItem = new UILevelSelectCarItem(UIUtils.FindComponentByChild<Transform>(transform, "Btn_selectcar"));
        label_equip_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_equip_des");
        icon_map = UIUtils.FindComponentByChild<UISprite>(transform, "icon_map");
        // Five fixed reward slots, item_0 to item_4; ShowReward fills one slot per reward entry.
        for (int i = 0; i < 5; i++)
        {
            listEquip.Add(new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "scroll_view/grid/item_{0}", i)));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        selectItem.Show(carItem.GetCarMinTableId(), carItem.GetZHScorePoint(), ECarType.MySelf, gameCup.torphyData._dicLimit);
        UIUtils.SetSprite(icon_map, gameCup.GetMapIcon(), true);
        ShowReward();
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "Btn_rule":
                GUIManager.Instance.ShowPanel<UIRolePanel>(TableInit.Rule[2].dicRule);
                break;
            case "Btn_selectcar":
                GUIManager.Instance.ShowPanel<UILevelSelectCar>(gameCup.torphyData._dicLimit, new System.Action<CarItem>(OnChange_Car));
                break;
        }
    }

    private void OnChange_Car(CarItem carItem)
    {
        this.carItem = carItem;
        selectItem.Show(carItem.GetCarMinTableId(), carItem.GetZHScorePoint(), ECarType.MySelf, gameCup.torphyData._dicLimit);
        CalLevelLimit();
    }


    void ShowReward()
    {
        foreach (var item in listEquip)
        {
            item.SetState(false);
        }
        Dictionary<int, int> dicReward = null;
        // Without a personal reward, the preview uses listReward entry 1 and its name; with one,
        // it shows that reward's items and a fixed tip text.
        if (gameCup.myTorphyReward == null)
        {
            dicReward = gameCup.listReward[1].dicReward;
            UIUtils.SetText(label_equip_des, gameCup.listReward[1].rewardName);
        }
        else
        {
            dicReward = gameCup.myTorphyReward.dicReward;
            UIUtils.SetText(label_equip_des, "LevelReady_tip_randomGet");
        }
        int index = 0;
        // Slots are filled in dictionary enumeration order; slots past the last entry stay hidden
        // by the loop above.
        foreach (var item in dicReward)
        {
            listEquip[index].SetState(true);
            listEquip[index].ShowSmallIcon(item.Key, item.Value);
            listEquip[index].SetShowDetails(true);
            index++;
        }
    }
}
