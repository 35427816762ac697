/*
 * Shows the result of a multi-draw in a grid of up to ten slots. OnShow takes the reward list,
 * moves the entry with table id 9 into the money label, and pads or trims the rest and shuffles
 * it. It then fills the slots, works out the summary text and positions the grid for the item
 * count. PlayOpenTween runs the chest intro on timers. OnOpenAnimFinish reveals the cards, and
 * CheckSameCar finds cars the player already owned so that each one is turned into its debris item
 * with the shared flip tween. Clicks stay blocked until the reveal ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 抽十次结果界面
/// </summary>
public class UIWharfResultTen : UIWharfResultBase
{

    #region member
    /// <summary>
    /// Slot i of arrEquip, arrTranf and arrWhite shows entry i of listId after OnShow has processed
    /// the list.
    /// </summary>
    private UIEquipIconBase[]      arrEquip;
    private List<AddItemInfo>      listId                       = null;
    private Transform[]            arrTranf                     = null;
    private GameObject[]           arrWhite                     = null;
    private UILabel                label_ok                     = null;
    private UILabel                label_congra                 = null;
    private UILabel                label_des                    = null;
    private UIRichText             text_money                   = null;
    private UISprite               icon_money                   = null;
    private Transform              tranf_grid                   = null;
    private GameObject             obj_frame                    = null;
    private EChouJiangType         eType;
    private GameObject             tex_choujiang_eff            = null;
    private GameObject             obj_choujiang_eff            = null;
    /// <summary>
    /// Effects loaded hidden in OnShow and switched on at the reveal are held here.
    /// list_choujiang_eff holds tier effects added after the reveal. OnDisable destroys both lists.
    /// </summary>
    private List<GameObject>       list_choujiang2_eff          = null;
    private List<GameObject>       list_choujiang_eff           = null;
    private List<GameObject>       objList                      = null;
    vp_Timer.Handle                handel_2                     = null;
    /// <summary>
    /// 传入的返回回调
    /// </summary>
    private Action                 onBackAction                 = null;

    /// <summary>
    /// Amount of the first entry with table id 9, which is shown in the money label instead of in a
    /// grid slot.
    /// </summary>
    private int                    ipoint                       = 0;
    /// <summary>
    /// 是否显示特殊文字
    /// </summary>
    private bool                   bShowOwnFont                 = false;
    #endregion

    protected override void CreateComponent()
    {
        base.CreateComponent();

        tex_choujiang_eff = UIUtils.FindGameObectByChild(mTransform, "img_choujiang");
        // Ten slots are built once. Each slot has an icon, an icon_5 transform and an icon_white
        // object, and OnShow toggles all three together for used and empty slots.
        arrEquip = new UIEquipIconBase[10];
        arrTranf = new Transform[10];
        arrWhite = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            arrEquip[i] = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/grid/item_" + i + "/item"));
            arrEquip[i].SetStyle(EEquipStyle.Normal, 3000, 0.68f, false);
            arrTranf[i] = UIUtils.FindComponentByChild<Transform>(mTransform, "frame/grid/item_" + i + "/icon_5");
            arrWhite[i] = UIUtils.FindGameObectByChild(mTransform, "frame/grid/item_{0}/icon_white", i);
        }

        tranf_grid = UIUtils.FindComponentByChild<Transform>(mTransform, "frame/grid");
        label_ok = UIUtils.FindComponentByChild<UILabel>(transform, "frame/Btn_OK");
        obj_frame = UIUtils.FindGameObectByChild(mTransform, "frame");
        list_choujiang_eff = new List<GameObject>();
        list_choujiang2_eff = new List<GameObject>();
        label_congra = UIUtils.FindComponentByChild<UILabel>(mTransform, "label_congra");
        label_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "label_congra/label_des");
        text_money = UIUtils.FindComponentByChild<UIRichText>(transform, "frame/label_money");
        icon_money = UIUtils.FindComponentByChild<UISprite>(transform, "frame/label_money/icon_money");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        UIUtils.SetData(label_ok, Language.ValueForKey("balance03_tip_007"));

        bShowOwnFont = false;
        // The optional third argument selects the pvp texts. Because it is a bool, the base class
        // also copies it into bNotShowDisplay, which keeps the top bar hidden after the intro.
        if (args.Length > 2)
        {
            bShowOwnFont = (bool)args[2];
        }

        UIUtils.SetActive(tex_choujiang_eff, false);
        eType = (EChouJiangType)args[1];
        if (eType == EChouJiangType.Normal)
        {
            obj_choujiang_eff = GlobalUI.LoadUIFX(null, "fx_baoxiang-yin");
        }
        else
        {
            obj_choujiang_eff = GlobalUI.LoadUIFX(null, "fx_baoxiang-jin");
        }
        obj_choujiang_eff.SetActive(false);

        // A null list is replaced by an empty one, which hides every slot and sends the grid to
        // its default position.
        if (args[0] == null)
        {
            listId = new List<AddItemInfo>();
        }
        else
        {
            listId = args[0] as List<AddItemInfo>;
        }

        ipoint = 0;
        UIUtils.SetActive(text_money, false);

        // 点卷特殊处理
        AddItemInfo item = listId.Find(s => { return s._iItemTableId == 9; });
        // Only the first entry with table id 9 is taken out of the list.
        if (item != null)
        {
            ipoint = item._iNum;
            listId.Remove(item);
            item = null;
        }

        // 显示点卷
        if (ipoint > 0)
        {
            UIUtils.SetText(text_money, "WharResult_tip_money", ipoint);
            UIUtils.SetActive(text_money, true);
        }
        else
        {
            UIUtils.SetActive(text_money, false);
        }

        // Type Max skips the padding and the shuffle and keeps the list order as given.
        if (eType != EChouJiangType.Max)
        {
            item = null;

            // 代用卡片
            item = listId.Find(s => { return s._iItemTableId == 10; });
            // When an entry with table id 10 is present, it is removed first. The rest is brought
            // to nine entries and shuffled by a comparer that returns -1, 0 or 1 at random, and
            // the id 10 entry is then appended so it lands in the last slot. Without that entry,
            // the list is brought to ten entries.
            if (item != null)
            {
                // 找到代用卡片
                listId.Remove(item);

                // 处理后续道具
                DealAddItemList(listId);

                // 乱序
                listId.Sort((a, b) => UnityEngine.Random.Range(-1, 2));
                listId.Add(item);
            }
            else
            {
                // 处理后续道具
                DealAddItemList(listId, false);
                // 乱序
                listId.Sort((a, b) => UnityEngine.Random.Range(-1, 2));
            }
        }

        ItemBaseData baseData;
        int maxlv = 0;
        int iNum = 0;
        // Slots past the list length are hidden. For the filled slots, maxlv tracks the highest
        // _iColor and iNum counts the items that have it, so colors 2, 4, 3 and 4 give maxlv 4 and
        // iNum 2.
        for (int i = 0; i < arrEquip.Length; i++)
        {
            if (i < listId.Count)
            {
                UIUtils.SetActive(arrEquip[i].gameObject, true);
                arrEquip[i].transform.Find("label_warn").gameObject.SetActive(false);
                arrEquip[i].ShowMidBK(listId[i]._iItemTableId, listId[i]._iNum);
                baseData = TableInit.ItemsInfo[listId[i]._iItemTableId];
                if (maxlv < baseData._iColor)
                {
                    maxlv = baseData._iColor;
                    iNum = 1;
                }
                else if (maxlv == baseData._iColor)
                {
                    iNum++;
                }

                arrEquip[i].HideEffect();
                // Loads a hidden card effect for cars with a tire above 3, and turns on the icon's
                // own effect for every car.
                addChouJiang2_eff(listId[i]._iItemTableId, arrEquip[i]);
                
                UIUtils.SetActive(arrTranf[i], true);
                UIUtils.SetActive(arrWhite[i], true);
                arrEquip[i].SetShowDetails(true);
            }
            else
            {
                UIUtils.SetActive(arrEquip[i].gameObject, false);
                UIUtils.SetActive(arrTranf[i], false);
                UIUtils.SetActive(arrWhite[i], false);
            }
        }
        // 特殊单独处理
        if (bShowOwnFont)
        {
            // The pvp keys end with the player's pvpCount. The other branch builds the quality key
            // from maxlv and fills it with the localized number word for iNum, such as
            // "WharResult_tip_itemQuality04" with "ChineseCapital_num_2". The label starts hidden
            // in both branches.
            string szTitle = "WharResult_title_pvp_" + _playerModel.m_baseInfo.pvpCount;
            string szDes   = "WharResult_tip_pvp_" + _playerModel.m_baseInfo.pvpCount;
            UIUtils.SetText(label_congra, szTitle);
            UIUtils.SetText(label_des, szDes);
            UIUtils.SetActive(label_congra, false);
        }
        else
        {
            UIUtils.SetText(label_congra, "WharResult_tip_wish");
            UIUtils.SetText(label_des, "WharResult_tip_itemQuality0" + maxlv, 
                Language.ValueForKey("ChineseCapital_num_" + iNum));
            UIUtils.SetActive(label_congra, false);
        }
        for (int i = 0, iMax = arrTranf.Length; i < iMax; ++i)
        {
            GlobalUI.OnResetUITweener(arrTranf[i], 3);
        }

        if (listId != null)
        {
            SetEquipPosition(listId.Count);
        }
        _topPack.SetModeName("WharResult_tip_title");
    }

    /// <summary>
    /// isShowNewCar runs before any button handling. While a recorded new car is found in the bag,
    /// any click opens the car panel and removes this panel from the stack instead of running its
    /// own action.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        // 显示下一辆车
        if (isShowNewCar())
        {
            return;
        }
        base.OnClicked(go);
        if (go.name == "Btn_OK")
        {
            // A callback set through SetOnBackAction replaces the default exit, and it runs only
            // once because it is cleared after use.
            if (onBackAction != null)
            {
                onBackAction();
                onBackAction = null;
            }
            else
            {
                // Without a callback, the hall scene simply goes back. Elsewhere, a new player in
                // the car-advance guide returns to the chapter with the car panel for the current
                // car, and every other player returns to the chapter's main view.
                if(Singleton<SceneManager>.Instance.InHallScene)
                {
                    Singleton<GUIManager>.Instance.OnBack();
                }
                else if (GuideStatic._bPlayCarAdvance && GuideStatic.IsNewPlayer())
                {
                    InGamingControl inGameControl = ControlManager.GetControl<InGamingControl>();
                    CarItem mycar = _playerModel.GetCurCarItem();
                    object[] objs = new object[] { mycar, true };
                    GlobalUI.OnBackChapter(inGameControl, typeof(UICarAdvanced).Name, true, objs);
                }
                else
                {
                    InGamingControl inGameControl = ControlManager.GetControl<InGamingControl>();
                    GlobalUI.OnBackChapter(inGameControl, typeof(UIMainView).Name, true);
                }
            }
            return;
        }
    }

    public void SetOnBackAction(Action action)
    {
        this.onBackAction = action;
    }

    protected override void OnHide()
    {
        base.OnHide();
        // 游戏界面关闭调用，此处只考虑这地方关闭，其它地方会走OnCloseAnimFinish
        foreach (UIEquipIconBase item in arrEquip)
        {
            // Only the icons are hidden here; the effects are destroyed in OnDisable and
            // OnCloseAnimFinish.
            UIUtils.SetActive(item.gameObject, false);
        }
    }

    /// <summary>
    /// The intro runs on GlobalUI.OpenTimer. The chest appears at 0.5s, the frame and the base
    /// tween at 2.7s, and at 4.2s a flip sound plays that depends on whether more than one item is
    /// shown.
    /// </summary>
    protected override void PlayOpenTween()
    {
        Action fun_end = () =>
        {
            UIUtils.SetActive(tex_choujiang_eff, false);
            UIUtils.Destory(obj_choujiang_eff);

            // The top bar stays hidden when the third show argument was true.
            if (bNotShowDisplay)
            {
                _topPack.SetState(false);
            }
            else
            {
                _topPack.SetState(true);
            }
            obj_frame.SetActive(true);

            base.PlayOpenTween();
        };

        _topPack.SetState(false);
        UIUtils.SetActive(obj_frame, false);

        Action fun_begin = () =>
        {
            UIUtils.SetActive(tex_choujiang_eff, true);
            UIUtils.SetActive(obj_choujiang_eff, true);
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_gacha);
        };

        Action fun_flip = () =>
        {
            //遁入车辆盲盒打开 (音效)
            if (listId.Count > 1)
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("十连抽卡牌翻转", 52, true));
            }
            else
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("抽奖卡牌翻转", 51, true));
            }
        };

        GlobalUI.OpenTimer(0.5f, fun_begin);
        GlobalUI.OpenTimer(2.7f, fun_end);
        GlobalUI.OpenTimer(4.2f, fun_flip);
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // Clicks stay blocked until fun_end finds no owned cars, or until each conversion callback
        // re-enables them.
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);

        Action fun_end = () =>
        {
            // The summary label is shown only for five items or fewer, which are the counts that
            // SetEquipPosition places at y -32.
            if (listId != null && listId.Count <= 5)
            {
                UIUtils.SetActive(label_congra, true);
            }
            else
            {
                UIUtils.SetActive(label_congra, false);
            }

            List<int> listIndex = CheckSameCar();
            if (listIndex.Count <= 0)
            {
                Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            }
            else
            {
                AddTimer(1f, () =>
                {
                    PlayChangeEffect(listIndex);
                });
            }
            GuideStatic.checkOpenGuide();
        };

        Action fun_start = () =>
        {
            uiPlayTween.AddFinish(fun_end);
            uiPlayTween.Play(3, true);
            // The hidden card effects loaded in OnShow appear together with the slot tween.
            foreach (GameObject item in list_choujiang2_eff)
            {
                UIUtils.SetActive(item,true);
            }
        };

        AddTimer(1f, fun_start);

        GlobalUI.CheckOpenTaskNotice();
    }

    protected override void OnCloseAnimFinish()
    {
        base.OnCloseAnimFinish();
        // objList exists only after a conversion has run.
        if (objList == null)
        {
            return;
        }
        for (int i = 0; i < objList.Count; i++)
        {
            UIUtils.Destory(objList[i]);
        }
        objList.Clear();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UIUtils.Destory(obj_choujiang_eff);
        if (list_choujiang2_eff != null)
        {
            foreach (GameObject obj in list_choujiang2_eff)
            {
                UIUtils.Destory(obj);
            }
            list_choujiang2_eff.Clear();
        }

        if (list_choujiang_eff != null)
        {
            foreach (GameObject obj in list_choujiang_eff)
            {
                UIUtils.Destory(obj);
            }
            list_choujiang_eff.Clear();
        }

        UIUtils.SetActive(obj_frame, false);
        ControlManager.GetControl<GameBagManagerControl>().ClearCacheNewData();
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        for (int i = 0, iMax = arrEquip.Length; i < iMax; i++)
        {
            arrEquip[i].ClearDataComponent();
            arrEquip[i] = null;
            arrTranf[i] = null;
        }
        arrEquip = null;
        arrTranf = null;
        list_choujiang_eff.Clear();
        list_choujiang2_eff.Clear();
    }

    private List<int> CheckSameCar()
    {
        List<int> listIndex = new List<int>();
        // The bound keeps the loop within the ten slots even when type Max left a longer list
        // unpadded.
        for (int i = 0, iMax = Mathf.Min(listId.Count, arrEquip.Length); i < iMax; i++)
        {
            // IsOldCar records unowned cars as new, and the AddNewCar override here also posts the
            // new-car sound. Items that are not owned cars get their tier effect now, while owned
            // cars get it after their conversion.
            if (IsOldCar(listId[i]._iItemTableId))
            {
                listIndex.Add(i);
            }
            else
            {
                addChouJiang_eff(listId[i]._iItemTableId, arrEquip[i].gameObject);
            }
        }
        return listIndex;
    }

    protected override void AddNewCar(int iTableId)
    {
        base.AddNewCar(iTableId);
        //遁入赛车盲盒发生车辆 (音效)
        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("抽取完整车辆", 53, true));
    }

    private void PlayChangeEffect(List<int> listIndex)
    {
        //遁入抽奖
        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("车转化为图纸", 54, true));        GameObject gobj = null;
        // A fresh list is made for each run, and its conversion effects are destroyed in
        // OnCloseAnimFinish.
        objList = new List<GameObject>();
        for (int i = 0; i < listIndex.Count; i++)
        {
            // index is declared inside the loop, so each callback and timer keeps its own slot.
            int index = listIndex[i];
            // The owned car is turned into its debris item, using the debris id from the car table
            // and the item's _ExtraValue as the amount.
            int debrisId = TableInit.CarDataInfo[listId[index]._iItemTableId]._iDebirsId;
            int debrisCount = TableInit.ItemsInfo[listId[index]._iItemTableId]._ExtraValue;
            gobj = GlobalUI.LoadUIFX(arrEquip[index].gameObject, "fx_choujiang-zhuanhuan01");

            UIUtils.SetActive(gobj, true);
            objList.Add(gobj);

            // Runs when this slot's flip ends. It shows the warning label, re-enables clicks and
            // adds the tier effect of the original car.
            EventDelegate.Callback action = new EventDelegate.Callback(() =>
            {
                UIUtils.SetActive(arrEquip[index].transform.Find("label_warn").gameObject, true);
                Singleton<GUIManager>.Instance.SetCurViewCollider(true);
                addChouJiang_eff(listId[index]._iItemTableId, arrEquip[index].gameObject);
            });

            PlayChangeTween(arrEquip[index].gameObject, action);
            // Swaps to the debris after 1s, when the second tween of PlayChangeTween starts from
            // near-zero width.
            AddTimer(1f, () =>
            {
                arrEquip[index].ShowMidBK(debrisId, debrisCount);
            });
        }
    }

    private void addChouJiang_eff(int iTableId, GameObject parent)
    {
        ItemBaseData itemData = TableInit.ItemsInfo[iTableId];
        if (itemData == null)
        {
            return;
        }
        if (itemData.IsCar())
        {
            // Effects exist only from tire 4 upward: tire 5 gives iFx 2 and loads
            // "fx_choujiang-zika2", while tire 3 or less adds nothing.
            int iFx = itemData._iTire - 3;
            if (iFx > 0)
            {
                GameObject obj = GlobalUI.LoadUIFX(parent, "fx_choujiang-zika" + iFx);
                UIUtils.SetActive(obj, true);
                list_choujiang_eff.Add(obj);
            }
        }
    }

    private void addChouJiang2_eff(int iTableId, UIEquipIconBase parent)
    {
        ItemBaseData itemData = TableInit.ItemsInfo[iTableId];
        if (itemData == null)
        {
            return;
        }
        if (itemData.IsCar())
        {
            int iFx = itemData._iTire - 3;
            if (iFx > 0)
            {
                // Unlike addChouJiang_eff, this loads the same effect for every high-tier car and
                // keeps it hidden until the reveal.
                GameObject obj = GlobalUI.LoadUIFX(parent.gameObject, "fx_choujiang-zika");
                UIUtils.SetActive(obj, false);
                list_choujiang2_eff.Add(obj);
            }
            parent.ShowEffect();
        }
    }


    /// <summary>
    /// Lays out the grid by item count. One to four items keep scale 1.15 and move the grid further
    /// left as the count grows. Five items use scale 1, and zero or more than five use scale 1 at a
    /// higher position.
    /// </summary>
    void SetEquipPosition(int iCount)
    {
        if (tranf_grid == null)
        {
            return;
        }
        tranf_grid.localScale = new Vector3(1.15f, 1.15f, 1);
        switch (iCount)
        {
            case 1:
                tranf_grid.localPosition = new Vector3(0, -32, 0);
                break;
            case 2:
                tranf_grid.localPosition = new Vector3(-90, -32, 0);
                break;
            case 3:
                tranf_grid.localPosition = new Vector3(-183, -32, 0);
                break;
            case 4:
                tranf_grid.localPosition = new Vector3(-268, -32, 0);
                break;
            case 5:
                tranf_grid.localScale = new Vector3(1f, 1f, 1);
                tranf_grid.localPosition = new Vector3(-340, -32, 0);
                break;
            default:
                tranf_grid.localPosition = new Vector3(-340, 129, 0);
                tranf_grid.localScale = new Vector3(1f, 1f, 1f);
                break;
        }
    }

    /// <summary>
    /// 处理服务无法发送
    /// </summary>
    void DealAddItemList(List<AddItemInfo> list, bool bContainEx = true)
    {
        // size is nine when the last slot is kept for the entry with table id 10, and ten
        // otherwise.
        int size = bContainEx ? (arrEquip.Length - 1) : (arrEquip.Length);

        if (list == null)
        {
            return;
        }
        if (list.Count <= 1)
        {
            return;
        }
        int count = list.Count;

        // 为了处理只皮肤会超过10个的情况
        while (list.Count > size)
        {
            // Extra entries are dropped from the front. After a trim the list equals size and the
            // method returns, so the code below runs only on an untrimmed list where count equals
            // list.Count.
            list.RemoveAt(0);
        }

        if (list.Count == size)
        {
            return;
        }

        // 处理服务无法发送问题
        int iFindIndex = 0;
        int iNum = 0;
        // While the list is short, the entry with the largest _iNum among those with a table id
        // above 99 is split in two. The search starts from index 0, which can be picked whatever
        // its id. For example, 7 splits into 4 kept and 3 added. The loop stops at size, or when
        // the picked entry has _iNum 1 and cannot split.
        while (count < size)
        {
            iFindIndex = 0;
            iNum = 0;

            for (int i = 0; i < count; i++)
            {
                if (list[i]._iNum > list[iFindIndex]._iNum && list[i]._iItemTableId >99)
                {
                    iFindIndex = i;
                    continue;
                }
            }
            // 减半list[iFindIndex]._iNum
            if (list[iFindIndex]._iNum > 1)
            {
                iNum = list[iFindIndex]._iNum / 2;
                list[iFindIndex]._iNum = list[iFindIndex]._iNum - iNum;
                AddItemInfo info = new AddItemInfo();
                info._iNum = iNum;
                info._iItemTableId = list[iFindIndex]._iItemTableId;
                info._eSource = list[iFindIndex]._eSource;
                // The copy keeps the id, source and unique id, so the two halves differ only in
                // _iNum.
                info.ulUniqueId = list[iFindIndex].ulUniqueId;
                list.Add(info);
            }

            if (count == list.Count)
            {
                break;
            }
            else
            {
                count = list.Count;
                continue;
            }
        }
    }
}
