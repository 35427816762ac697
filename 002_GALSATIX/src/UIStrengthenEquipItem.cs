/*
 * Fills one equipment-slot entry of the equip strengthen list: it shows the equip in one slot of a
 * player car and forwards clicks to UIEquipStrengthenPanel. The entry is filled either straight
 * from an EquipItem or from a car table id and slot index. In the second case Refresh looks up the
 * owned car and hides the entry when that slot has no equip. HasEquip writes the icon, frame,
 * names, score and red dot from the equip. Clicks are ignored with no equip and refused with a
 * warning at quality T7.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStrengthenEquipItem : ComponentBase
{
    protected UITexture icon_img;
    protected UISprite icon_frame;
    protected UILabel label_name;
    protected UILabel label_qulity;
    protected UILabel label_score;
    protected UILabel label_pre;
    protected UIScrollText text_detail;
    protected GameObject obj_dot;

    /// <summary>
    /// Car table id for bag lookups and the red-dot check. Show(EquipItem) does not set it, so it
    /// keeps its last value, 0 at first.
    /// </summary>
    public int iCurCarId = 0;

    /// <summary>
    /// 当前装备槽
    /// </summary>
    public int iEquipIndex = -1;
    /// <summary>
    /// 当前装备信息
    /// </summary>
    public EquipItem curEquip = null;

    protected ulong uEquipId;
    /// <summary>
    /// Taken from the GUI manager in OnInit, and it receives the selection on click.
    /// </summary>
    private UIEquipStrengthenPanel parentPanel = null;
    private GameBagManagerModel bagModel;

    public UIStrengthenEquipItem(Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_img = null;
        icon_frame = null;
        label_name = null;
        label_qulity = null;
        text_detail = null;
        label_score = null;
        label_pre = null;
        obj_dot = null;
        curEquip = null;
        parentPanel = null;
    }

    protected override void OnInit()
    {
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        icon_img = UIUtils.FindComponentByChild<UITexture>(transform, "icon");
        icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, "icon_frame");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "name/label_name");
        text_detail = UIUtils.FindComponentByChild<UIScrollText>(transform, "name/text_detail");
        label_qulity = UIUtils.FindComponentByChild<UILabel>(transform, "name/label_qulity");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "label_pref");
        label_pre = UIUtils.FindComponentByChild<UILabel>(transform, "label_pre");
        obj_dot = UIUtils.FindGameObectByChild(transform, "icon_dot");
        parentPanel = Singleton<GUIManager>.Instance.GetPanel<UIEquipStrengthenPanel>();
        // The whole entry is the click target.
        UIEventListener.Get(gameObject).onClick = OnClick;

        iEquipIndex = -1;
    }

    public virtual void Show(EquipItem equip)
    {
        curEquip = equip;
        // The slot comes from the equip's define data and not from the caller.
        iEquipIndex = (int)equip.EquipmentDefineData._eRelatedSlot;
        HasEquip(equip);
    }

    public void Show(int iTableId, int index)
    {
        iCurCarId = iTableId;
        iEquipIndex = index;
        Refresh();
    }

    /// <summary>
    /// 刷新界面数据
    /// </summary>
    public override void Refresh()
    {
        CarItem playerCar=null;
        // If the car is not owned, the entry is left exactly as it was.
        if (!bagModel.TryGetPlayerByTableId(iCurCarId, out playerCar))
        {
            return;
        }

        // Slot check on the owned car: a slot that fails it is hidden and filled with nothing.
        if (playerCar.CheckIsEquipSlot((EEquip_Slot)iEquipIndex))
        {
            UIUtils.SetActive(gameObject, true);
            // The as cast yields null for anything other than an EquipItem, and HasEquip then
            // returns without writing.
            curEquip = (object)playerCar.GetEquipBySlot((EEquip_Slot)iEquipIndex) as EquipItem;
            HasEquip(curEquip);
        }
        else
        {
            UIUtils.SetActive(gameObject, false);
            return;
        }

    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // A slot whose equip is not in the bag has nothing to select.
        if (curEquip == null)
        {
            return;
        }

        // An equip at quality T7 cannot be strengthened further, so the entry warns instead of
        // selecting.
        if (curEquip.GetItemBaseData()._Quality == EItem_Quality.EItem_Quality_T7)
        {
            UIPublicManager.OpenDialogWarnText("EquipStrength_tip_EquipIsTop");
            return;
        }
        if (parentPanel != null)
        {
            parentPanel.OnSelect(this);
        }
    }

    private void HasEquip(EquipItem equip)
    {
        if (equip == null)
        {
            return;
        }
        uEquipId = equip.UniqueID;
        int _iequipId = equip.GetItemTableId();

        // The icon texture is chosen by slot index; slot 2, for example, loads equip_big_2.
        UIUtils.SetData(icon_img, GlobalUI.LoadUITexture("equip_big_" + iEquipIndex.ToString()), true);
        UIUtils.SetData(icon_frame, GlobalArtResName.GetEquipBigFrameByQulity(equip.GetItemBaseData()._Quality));

        // The slot name is the localized slot enum name, colored by the equip's quality.
        string slotName = Language.ValueForKey(((EEquip_Slot)iEquipIndex).ToString());
        slotName = GlobalArtResName.GetEquipNameColorByQuality(equip.GetItemBaseData()._Quality, slotName);
        UIUtils.SetData(label_name, slotName);
        UIUtils.SetData(label_qulity, "ItemQuality_" + ((int)equip.GetItemBaseData()._Quality), true);
        UIUtils.SetData(text_detail, Language.ValueForKey(equip.GetItemBaseData()._NameKey));
        UIUtils.SetData(label_score, string.Format("[ffae00]{0}[-]", equip.GetZHScorePoint()));
        UIUtils.SetData(label_pre, string.Format("[000000]{0}[-]", Language.ValueForKey("EquipStrength_tip_per")));

        Dictionary<ECarAttributeType, float> _dic = equip.GetAddAttributeValueDic();

        // The dot shows only when the bag allows red dots for this car and the equip itself can be
        // upgraded or advanced.
        if (bagModel.CheckCanShowRedDot(iCurCarId) && equip.bIsCanUpgradeOrAdvanced)
        {
            UIUtils.SetActive(obj_dot, true);
        }
        else
        {
            UIUtils.SetActive(obj_dot, false);
        }

    }

}
