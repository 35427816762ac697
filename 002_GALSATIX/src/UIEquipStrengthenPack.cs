/*
 * Builds the equipment star-up pane: a left equipment item plus four material slots whose state
 * reflects what the equipment's strengthen table requires. InitStrengthen reads that table, gives
 * each needed material a slot in dictionary order and locks the remaining slots. Each slot decides
 * from warehouse stock and the equipment's put-on materials whether it is short, ready to add or
 * already equipped. Clicking a ready slot asks the strengthen panel to put the material on, while
 * clicking a short or equipped one opens the warehouse view. _bCanAdvanced ends true only when
 * every needed material is already put on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One material slot. iState picks both its look and its click action: 0 locked, 1 short, 2 enough
/// in stock, 3 already put on.
/// </summary>
public class UIEquipStrengthMaterialItem : ComponentBase
{
    private UIEquipIconBase iconBase;
    private GameObject obj_unLock;
    private GameObject obj_hadEquip;
    private GameObject obj_canAdd;
    private UILabel label_count;
    private UISprite icon_count;
    private UISprite icon_add_1;
    private UILabel label_hadEquiped;
    private ItemMaterialInfoUI itemInfo;
    private GameBagManagerModel bagModel;
    private UIEquipStrengthenPanel panel;
    private int iState;
    /// <summary>
    /// Warehouse amount shown against the needed count. It is set only for states 1 and 2, and
    /// state 3 displays 0 instead.
    /// </summary>
    private int iCount;
    public UIEquipStrengthMaterialItem(Transform tranf)
        : base(tranf)
    {

    }

    protected override void OnInit()
    {
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "item"));
        iconBase.SetStyle(EEquipStyle.Normal, 3000, 1f, false);
        obj_unLock = UIUtils.FindGameObectByChild(transform, "unLock");
        obj_hadEquip = UIUtils.FindGameObectByChild(transform, "hadEquipe");
        obj_canAdd = UIUtils.FindGameObectByChild(transform, "canadd");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "item/label_count");
        icon_count = UIUtils.FindComponentByChild<UISprite>(transform, "item/icon_count");
        icon_add_1 = UIUtils.FindComponentByChild<UISprite>(transform, "canadd/icon_1");
        label_hadEquiped = UIUtils.FindComponentByChild<UILabel>(transform, "hadEquipe/Label");
        UIEventListener.Get(gameObject).onClick = OnClick;
        // The panel is looked up once here; if it is missing, clicks on a ready slot do nothing.
        panel = Singleton<GUIManager>.Instance.GetPanel<UIEquipStrengthenPanel>();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        
        iconBase.ClearDataComponent();

        
        obj_unLock = null;
        obj_hadEquip = null;
        obj_canAdd = null;
    }

    /// <summary>
    /// has is false for slots beyond the needed materials. Example: needing 3 and owning 2 gives
    /// state 1 shown as 2/3, owning 5 gives state 2 shown as 5/3, and no item found counts as 0
    /// owned.
    /// </summary>
    public void Show(ItemMaterialInfoUI info, bool has)
    {
        itemInfo = info;

        if (!has)
        {
            iState = 0;
        }
        else
        {
            if (info.bEquip)
            {
                // 已装备
                iState = 3;
            }
            else
            {
                // Stock is read from the warehouse bag only.
                GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, info.iTableId);
                if (item == null || item.OwnAmount == 0 || item.OwnAmount < info.iCount)
                {
                    iCount = item == null ? 0 : item.OwnAmount;
                    iState = 1;
                }
                else
                {
                    iCount = item.OwnAmount;
                    iState = 2;
                }
            }
        }
        
        ResetState(iState);
    }

    public void PlayEff()
    {
    }

    public void CloseEffect()
    {
        iconBase.closeEffect();
    }

    protected void OnClick(GameObject go)
    {
        // Short and equipped slots open the warehouse view for this material with the needed
        // count. Locked slots ignore clicks.
        if (iState == 1||iState==3)
        {
            // 跳转到仓库
            Singleton<GUIManager>.Instance.ShowPanel<UIWarehouseLook>(itemInfo.iTableId, EItemLookType.EquipStrength, itemInfo.iCount);
        }
        else if(iState == 2)
        {
            if(panel != null)
            {
                panel.PutOnMaterial(itemInfo);
            }
        }
    }

    private void ResetState(int iState)
    {
        switch (iState)
        {
            case 0:
                OnState_0(); break;
            case 1:
                OnState_1(); break;
            case 2:
                OnState_2(); break;
            case 3:
                OnState_3(); break;
       }
    }

    private void OnState_0()
    {
        // 锁  
        iconBase.SetState(false);
        UIUtils.SetActive(obj_unLock, true);
        UIUtils.SetActive(obj_hadEquip, false);
        UIUtils.SetActive(obj_canAdd, false);
    }

    private void OnState_1()
    {
        // 数量

        iconBase.SetState(true);
        iconBase.ShowMidBK(itemInfo.iTableId, iCount);
        UIUtils.SetActive(label_count, true);
        UIUtils.SetActive(icon_count, true);
        // State 1 marks the owned amount differently from the needed amount, while state 2 uses
        // one markup for both.
        UIUtils.SetText(label_count, "[f1585c]{0}[-][23384a]/{1}[-]", iCount, itemInfo.iCount);
        
        UIUtils.SetActive(obj_unLock, false);
        UIUtils.SetActive(obj_hadEquip, false);
        UIUtils.SetActive(obj_canAdd, false);
    }

    private void OnState_2()
    {
        // 加  要打UI自适应

        iconBase.SetState(true);
        iconBase.ShowMidBK(itemInfo.iTableId, iCount);
        UIUtils.SetActive(icon_count, true);
        UIUtils.SetActive(label_count, true);
        UIUtils.SetText(label_count, "[23384a]{0}/{1}[-]", iCount, itemInfo.iCount);
        
        UIUtils.SetActive(obj_unLock, false);
        UIUtils.SetActive(obj_hadEquip, false);
        UIUtils.SetActive(obj_canAdd, true);
        GlobalUI.AddUIRenderQueue(icon_add_1, 3033);
    }

    private void OnState_3()
    {
        // 已装备
        UIUtils.SetText(label_hadEquiped, "StrengthEquip_tip_hadEquip");
        iconBase.SetState(true);
        // Passes 0 as the amount, since an equipped material shows no stock count.
        iconBase.ShowMidBK(itemInfo.iTableId, 0);
        UIUtils.SetActive(icon_count, true);
        UIUtils.SetActive(label_count, false);
        UIUtils.SetActive(obj_unLock, false);
        UIUtils.SetActive(obj_hadEquip, true);
        UIUtils.SetActive(obj_canAdd, false);
    }
}

/// <summary>
/// 装备强化(升星）的材料组：四个材料
/// </summary>

public class UIEquipStrengthenPack : ComponentBase
{

    #region 成员

    // 左侧装备
    public UIStrengthenEquipItem leftItem;

    // 强化材料数组
    private UIEquipStrengthMaterialItem[] arr_material;
 
    // 播放动画
    private UIPlayTween playTween;

    // 右边的tween
    private UIWidget right_widget;

    // 中间的tween
    private GameObject center_widget;

    // 当前装备
    private EquipItem curEquip;

    #endregion

    public UIEquipStrengthenPack(Transform tranf)
        : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        leftItem.ClearDataComponent();
        leftItem = null;
        for(int i = 0; i < arr_material.Length; i++)
        {
            arr_material[i].ClearDataComponent();
        }
        arr_material = null;

        curEquip = null;
    }


    protected override void OnInit()
    {
        leftItem = new UIStrengthenEquipItem(UIUtils.FindComponentByChild<Transform>(transform, "leftBottom/item"));
        // There are exactly four slots, so a strengthen table entry fits only when it lists at
        // most four materials.
        arr_material = new UIEquipStrengthMaterialItem[4];
        UIEquipStrengthMaterialItem item = null;
        for (int i = 0; i < 4; i++)
        {
            item = new UIEquipStrengthMaterialItem(UIUtils.FindComponentByChild<Transform>(transform, "rightBottom/right/item_{0}", i));
            arr_material[i] = item;
        }

        // The pack's own tween, reused by the two-argument Show and by CloseUITween.
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(transform);
        center_widget = UIUtils.FindGameObectByChild(transform, "center/center");
        
        // The adapter is configured only when the center widget carries one.
        UIAdapterScreen adapter = UIUtils.GetCustomComponent<UIAdapterScreen>(center_widget.gameObject);
        if (adapter != null)
        {
            adapter.itemWidth = 100f;
            adapter.fMaxWidth = 350f;
            adapter.SetAdapter(UIAdapterScreen.EScaleType.AdapterMaxWidth);
        }

        // The pack starts hidden until Show.
        UIUtils.SetActive(gameObject, false);
    }

    protected void OnOpenAnimFinish()
    {
        GuideStatic.checkOpenGuide();
        // Ends tween group 5, the group both Show overloads play.
        TweenUtils.End(transform, 5, false);
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
    }

    #region 显示

    /// <summary>
    /// With a null item nothing is filled, but the pack still activates and plays its opening
    /// tween.
    /// </summary>
    public void Show(EquipItem equipItem)
    {
        SetState(true);
        curEquip = equipItem;
        if (equipItem != null)
        {
            leftItem.Show(equipItem);
            InitStrengthen(equipItem);
        }

        UIUtils.SetActive(leftItem.gameObject, true);
        UIPlayTween playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        playTween.Play(5, true);
        playTween.AddFinish(OnOpenAnimFinish);
    }
    /// <summary>
    /// Keeps the left item hidden for 0.31 seconds while the bottom pack tweens away, then shows it
    /// in the same timer callback.
    /// </summary>
    public void Show(EquipItem equipItem, UIStrengthenBottomPack pack)
    {
        SetState(true);
        curEquip = equipItem;
        if (equipItem != null)
        {
            leftItem.Show(equipItem);
            InitStrengthen(equipItem);
        }
        UIUtils.SetActive(leftItem.gameObject, false);
        playTween.AddFinish(OnOpenAnimFinish);
        playTween.Play(5, true);
        
        vp_Timer.In(0.31f, delegate {
            pack.hideAndTween();
            UIUtils.SetActive(leftItem.gameObject, true);
        });
    }

    /// <summary>
    /// Closes with tween group 6. The left item and the pack are deactivated only when that tween
    /// finishes.
    /// </summary>
    public void CloseUITween()
    {

        foreach (UIEquipStrengthMaterialItem item in arr_material)
        {
            item.CloseEffect();
        }

        playTween.AddFinish(() =>
        {
            UIUtils.SetActive(leftItem.gameObject, false);
            this.SetState(false);
        });
        playTween.Play(6, true);
    }

    public override void Refresh()
    {
        base.Refresh();
        leftItem.Show(curEquip);
        InitStrengthen(curEquip);
    }

    
    /// <summary>
    /// Result of the last InitStrengthen call that found table data.
    /// </summary>
    public bool _bCanAdvanced;
    public void DestoryChildEffect()
    {
        for(int i = 0; i < arr_material.Length; i++)
        {
            arr_material[i].CloseEffect();
        }
    }

    /// <summary>
    /// Table id of a material just put on. The next InitStrengthen that finds it equipped calls
    /// PlayEff on that slot and resets the id to 0, so this happens once.
    /// </summary>
    private int iMaterialId;
    public void SetMaterilId(int id)
    {
        iMaterialId = id;
    }

    // 初始化材料
    private void InitStrengthen(EquipItem equipItem)
    {
        // A missing entry leaves the slots and _bCanAdvanced as they were.
        Table_ItemStrengthen itemStrengthen = TableInit.ItemStrengthenInfo[equipItem.GetItemTableId()];
        if (itemStrengthen == null)
        {
            return;
        }
        // Starts true and is cleared by any needed material not yet put on, so a table listing no
        // materials leaves it true.
        _bCanAdvanced = true;
        int index = 0;
        ItemMaterialInfoUI infoUI;
        UIEquipStrengthMaterialItem item = null;
        // Slot order follows the dictionary's enumeration order, one slot per entry starting at
        // slot 0.
        foreach (KeyValuePair<int, int> kvp in itemStrengthen._dicNeedMaterial)
        {
            infoUI = new ItemMaterialInfoUI();
            infoUI.iTableId = kvp.Key;
            infoUI.iCount = kvp.Value;
            infoUI.ulEquipId = equipItem.UniqueID;
            infoUI.bEquip = equipItem.CheckPutOnByTableId(kvp.Key);

            item = arr_material[index];
            item.Show(infoUI, true);
            
            if(iMaterialId == infoUI.iTableId && infoUI.bEquip)
            {
                iMaterialId = 0;
                item.PlayEff();
            }

            index++;
            if (!infoUI.bEquip)
            {
               _bCanAdvanced = false;
            }
        }

        // Unused slots get an empty info with has set to false, which shows the locked state. For
        // example, a table listing two materials locks slots 2 and 3.
        if (arr_material.Length > itemStrengthen._dicNeedMaterial.Count)
        {
            for (int i = itemStrengthen._dicNeedMaterial.Count, length = arr_material.Length; i < length; i++)
            {
                infoUI = new ItemMaterialInfoUI();
                item = arr_material[i];
                item.Show(infoUI, false);
            }
        }
    }

    #endregion
}
