/*
 * Fills a wrapping car strip from one of three sources chosen by ECarType: the car table and bag
 * for MySelf, another player's data for Other, and the player's owned cars for MyOwn. Show sets
 * the visible slot count from the screen aspect ratio, then calWrapcontentMinIndex shifts the wrap
 * range so the current car appears near the third slot. UIWrapContent recycles seven pooled
 * UICarItemInfo views through OnInitItem, which adds iOffsetX to the real index to find a table
 * id. Clicks go to the appearance panel for MyOwn and to the garage panel otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIGarageBottomPack : ComponentBase
{
    /// <summary>
    /// Number of pooled item views; the prefab needs children named item_0 to item_6.
    /// </summary>
    private const int MaxCountP = 7;
    /// <summary>
    /// Visible slot count used for the offset limits; Show sets it to 4, 5 or 6.
    /// </summary>
    private int MaxCountK = 5;

    private UIScrollView scroll_view;
    private UIWrapContent wrapcontent;

    private List<UICarItemInfo> listCarItem;

    /// <summary>
    /// OnInitItem adds this to realIndex to get the data index; calWrapcontentMinIndex sets it.
    /// </summary>
    private int iOffsetX;
    /// <summary>
    /// Table id that is marked as selected when its item is laid out.
    /// </summary>
    private int iDefaultId;
    private UICarItemInfo prevCarItem;

    private int iMaxCount;
    private Vector2 vec_Offset;
    private ECarType eCarType;
    /// <summary>
    /// Filled by GetCurCarIndex, and only for MyOwn, which is the only type OnInitItem reads it
    /// for.
    /// </summary>
    List<int> listOwnCar;
    private GameBagManagerModel bagModel;
    private OtherDataModel otherModel;
    private PlayerAttriModel playerModel;

    public UIGarageBottomPack(Transform tranf) : base(tranf)
    {        
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        for (int i = 0, count = listCarItem.Count; i < count; i++)
        {
            listCarItem[i].ClearDataComponent();
            listCarItem[i] = null;
        }
        listCarItem = null;
        prevCarItem = null;

        bagModel = null;
        otherModel = null;
    }

    protected override void OnInit()
    {
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        otherModel = ModelManager.GetModel<OtherDataModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "frame/scroll_view/wrapcontent");

        UICarItemInfo _itemInfo = null;
        listCarItem = new List<UICarItemInfo>();
        for (int i = 0; i < MaxCountP; i++)
        {
            _itemInfo = new UICarItemInfo(UIUtils.FindComponentByChild<Transform>(transform, "frame/scroll_view/wrapcontent/item_{0}", i));
            _itemInfo.SetCallback(OnClick, false);
            listCarItem.Add(_itemInfo);
        }

        wrapcontent.onInitializeItem = OnInitItem;

        scroll_view.onDragStarted = GlobalUI.PlayScrollViewDragSound;
    }

    /// <summary>
    /// Ratios above 1.8 give 6 slots, ratios below 1.4 give 4, and the rest give 5: 1920x1080 is
    /// 1.78, so 5; 2340x1080 is 2.17, so 6; 1024x768 is 1.33, so 4. The range is computed before
    /// the re-sort so that items are laid out again with the new offset.
    /// </summary>
    public void Show(ECarType carType) {
        float fScreenScale = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        if ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height > 1.8f)
        {
            MaxCountK = 6;
        }
        else if(fScreenScale < 1.4f)//以4：3的屏幕做为界限
        {
            MaxCountK = 4;
        }
        else
        {
            MaxCountK = 5;
        }
        eCarType = carType;
        this.calWrapcontentMinIndex();
        this.ResetTweenStart();
    }

    public void Hide() {
        prevCarItem = null;
    }

    /// <summary>
    /// The id is always stored; the selected view changes only when curCar is given, and the engine
    /// sound plays only when that view holds a car.
    /// </summary>
    public void SetPrevSelectState(int iTableId, UICarItemInfo curCar) {
        iDefaultId = iTableId;
        if (curCar != null)
        {
            if (prevCarItem != null)
            {
                prevCarItem.SetSelectState(false);
            }
            prevCarItem = curCar;

            if (curCar != null && curCar.carItem != null)
            {
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_engine_slider);
            }
        }
    }

    public void SetSelectId(int id) {
        iDefaultId = id;
    }

    public override void Refresh() {
        foreach (UICarItemInfo item in listCarItem) {
            item.Refresh();
        }
    }

    public void OnOpenUIFinish() {
        resetWidget();
        wrapcontent.SortAlphabetically();
    }

    /// <summary>
    /// A table id of 0 or less, including a MyOwn index past the end of listOwnCar, hides the slot
    /// and its view.
    /// </summary>
    private void OnInitItem(GameObject go, int wrapIndex, int realIndex) {
        int curIndex = realIndex + iOffsetX;
        int _iTableId = 0;
        if (eCarType == ECarType.MySelf)
        {
            _iTableId = bagModel.GetCarTplId(curIndex);
        }
        else if (eCarType == ECarType.Other)
        {
            _iTableId = otherModel.GetCarTplId(curIndex);
        }
        else if (eCarType == ECarType.MyOwn)
        {
            if (curIndex < listOwnCar.Count)
            {
                _iTableId = listOwnCar[curIndex];
            }
        }

        if (_iTableId <= 0)
        {
            go.SetActive(false);
            listCarItem[wrapIndex].Hide();
            return;
        }
        else
        {
            go.SetActive(true);
        }
        UICarItemInfo _itemInfo = listCarItem[wrapIndex];
        _itemInfo.Show(_iTableId, 0, eCarType);
        if (_iTableId == iDefaultId)
        {
            prevCarItem = _itemInfo;
            _itemInfo.SetSelectState(true);
        }
        else
        {
            _itemInfo.SetSelectState(false);
        }
    }
    private void ResetTweenStart()
    {
        this.wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
    }
    /// <summary>
    /// Keeps data indices 0 to iMaxCount-1 reachable. With 5 slots and 20 cars: current index 1
    /// gives offset 0 and range 0..19; index 10 gives offset 8 and range -8..11; index 17 gives
    /// offset 15 and range -15..4. In every case range plus offset is 0..19.
    /// </summary>
    private void calWrapcontentMinIndex()
    {
        int _iCurIndex = GetCurCarIndex();

        if (eCarType == ECarType.MySelf)
        {
            iMaxCount = TableInit.CarDataInfo.GetCarCount();
        }
        else if (eCarType == ECarType.Other)
        {
            iMaxCount = otherModel.GetCarCount();
        }
        else if (eCarType == ECarType.MyOwn)
        {
            iMaxCount = bagModel.GetPlayerCarCount();
        }

        if (_iCurIndex <= 2 || iMaxCount <= MaxCountK)
        {
            this.iOffsetX = 0;
            this.wrapcontent.minIndex = 0;
            // With one car or none, maxIndex stays at 1 instead of iMaxCount - 1.
            if (iMaxCount <= 1)
            {
                this.wrapcontent.maxIndex = 1;
            }
            else
            {
                this.wrapcontent.maxIndex = iMaxCount - 1;
            }            
        }
        else if (_iCurIndex >= iMaxCount - MaxCountK)
        {
            this.iOffsetX = iMaxCount - MaxCountK;
            this.wrapcontent.minIndex = MaxCountK - iMaxCount;
            this.wrapcontent.maxIndex = MaxCountK - 1;
        }
        else
        {
            this.iOffsetX = _iCurIndex - 2;
            this.wrapcontent.minIndex = 2 - _iCurIndex;
            this.wrapcontent.maxIndex = iMaxCount + 1 - _iCurIndex;
        }
    }

    /// <summary>
    /// For MyOwn, 0 is returned when the current car is not in the owned list.
    /// </summary>
    private int GetCurCarIndex() {
        int _iCurIndex = 0;
        if (eCarType == ECarType.MySelf)
        {
            int _iTableId = playerModel.GetCurCarItem().GetCarMinTableId();
            _iCurIndex = bagModel.GetSortIndex(_iTableId);
        }
        else if (eCarType == ECarType.Other)
        {
            _iCurIndex = otherModel.GetCurCatSortIndex();
        }
        else if (eCarType == ECarType.MyOwn)
        {
            int _iTableId = playerModel.GetCurCarItem().GetCarMinTableId();
            listOwnCar = bagModel.GetAllPlayerCarSort();
            if (listOwnCar.Contains(_iTableId))
            {
                _iCurIndex = listOwnCar.IndexOf(_iTableId);
            }
        }
        return _iCurIndex;
    }

    /// <summary>
    /// The item is marked as selected only when the target panel exists; that panel then receives
    /// the car's minimum table id and the view.
    /// </summary>
    private void OnClick(UICarItemInfo itemInfo) {
        if (eCarType == ECarType.MyOwn)
        {
            UIAppearancePanel garagePanel = Singleton<GUIManager>.Instance.GetPanel<UIAppearancePanel>();
            if (garagePanel != null)
            {
                itemInfo.SetSelectState(true);
                garagePanel.OnSelectCar(itemInfo.minTableId, itemInfo);
            }
        }
        else
        {
            UIGaragePanel garagePanel = Singleton<GUIManager>.Instance.GetPanel<UIGaragePanel>();
            if (garagePanel != null)
            {
                itemInfo.SetSelectState(true);
                garagePanel.OnSelectCar(itemInfo.minTableId, itemInfo);
            }
        }
    }
}
