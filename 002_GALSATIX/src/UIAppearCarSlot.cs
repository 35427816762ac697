/*
 * Garage screen listing a car's facade slots for baptizing. OnShow takes the car from its
 * arguments or, when none are given, from the player model. It hides all five slot widgets, then
 * shows and fills only the slots the car reports as open. Picking a slot records it, hides the UI
 * and moves the camera. When the camera move ends, TweenComplete unhooks itself and after 0.1
 * seconds opens UIAppearSlotEquip with the car and slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAppearCarSlot : UICarDisplayBase
{
    List<CarSlotBaptizeUI> _listSlotUI;

    CarItem _curCarItem;

    EEquipFacade_Slot _eFacade_Slot;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        _topPack.SetModeName("garage_new_gaiZhuangTitle");
        _listSlotUI = new List<CarSlotBaptizeUI>();
        Transform trans = null;
        CarSlotBaptizeUI carSlotUI = null;
        // Five widgets item00 to item04. refreshView indexes them by the slot's integer value, so
        // open slots must have values from 0 to 4.
        for (int i = 0; i < 5; i++)//0车身1车窗2轮胎3点缀4贴纸
        {
            trans = UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/center/item0" + i);
            carSlotUI = new CarSlotBaptizeUI(trans);
            UIUtils.SetActive(carSlotUI.gameObject, false);
            _listSlotUI.Add(carSlotUI);
        }
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        _curCarItem = null;
        if (_listSlotUI != null)
        {
            for (int i = 0; i < _listSlotUI.Count; ++i)
            {
                _listSlotUI[i].ClearDataComponent();
            }
            _listSlotUI = null;
        }
    }

    protected override void OnShow(params object[] args)
    {
        if (args == null || args.Length < 1)
        {
            _curCarItem = _playerModel.GetCurCarItem();
        }
        else
        {
            _curCarItem = args[0] as CarItem;
        }

        // Every slot is hidden before base.OnShow, so closed slots stay hidden.
        foreach (CarSlotBaptizeUI ui in _listSlotUI)//先都隐藏起来
        {
            UIUtils.SetActive(ui.gameObject, false);
        }

        base.OnShow(args);
        _topPack.ChangeMoneyType(0, EEconomic_Type.EconomicType_FacadePoint);
        // The camera-finished hook is set on each show and removed in TweenComplete.
        Singleton<GarageCameraAnim>.Instance.finishAction = TweenComplete;
        refreshView();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }

    protected override void OnBack()
    {
        Singleton<GUIManager>.Instance.OnHideNotShow(false);
        // Going back waits for the camera state switch to finish before GUIManager.OnBack runs.
        CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Other2Modify, () =>
        {
            Singleton<GUIManager>.Instance.OnBack();
        });
    }

    /// <summary>
    /// Empty override, so this screen does nothing on a click-event.
    /// </summary>
    protected override void OnClickEvent(bool isOverUI)
    {
    }

    void refreshView()
    {
        EEquipFacade_Slot[] eEquipSlot = _curCarItem.GetOpenFacadeSlot();
        foreach(EEquipFacade_Slot equipSlot in eEquipSlot)
        {
            CarSlotBaptizeUI cslotUI = _listSlotUI[(int)equipSlot];
            UIUtils.SetActive(cslotUI.gameObject, true);
            cslotUI.Show(equipSlot, _curCarItem, OnSelect);
        }
    }

    void OnSelect(CarSlotBaptizeUI slotUI)
    {
        _eFacade_Slot = slotUI._eFacadeSlot;
        Singleton<GUIManager>.Instance.OnHideNotShow(true);
        Singleton<GarageCameraAnim>.Instance.PlaySwitchingCamera(false, _eFacade_Slot);
    }

    void TweenComplete(string id)
    {
        // Unhooked so a later camera move does not open the equip panel again.
        Singleton<GarageCameraAnim>.Instance.finishAction = null;
        CoroutineManager.StartCoroutine(ShowSlotEquip());
    }

    IEnumerator ShowSlotEquip()
    {
        // Waits briefly after the camera move before opening the equip panel for the chosen slot.
        yield return new WaitForSeconds(0.1f);
        Singleton<GUIManager>.Instance.ShowPanel<UIAppearSlotEquip>(_curCarItem, _eFacade_Slot);
    }
}
