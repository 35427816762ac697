/*
 * Runs the hang-up result popup. OnShow reads the HangUpResult argument, and RefreshReward lays
 * out the title, totals, remaining entry count and a scroll list of per-round rows. Rows live in a
 * wrap content whose indices run from 1 - totalCount to 0, so OnInitItem maps each negative index
 * to a reward by its absolute value. ShowItemReward then reveals rows one by one with effects
 * while the hang-up and OK buttons are hidden. Any click during the reveal goes through
 * UICamera.onClick to DestoryEnd, which jumps to the final state; isSkip, mCorotine and lgefList
 * are shared between these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UILevelHangUpResult : UILevelPopBase
{
	GameObject obj_reward;
	UIRichText label_reward;
	UILabel label_grade;
	UILabel label_exp;
	UIProgressBar exp_bar;
    List<UIHangUpResultItem> listResultItem;

	UIButton btn_match;

	UIScrollView scroll_view;
	UIWrapContent wrapcontent;

    Table_ExpData expData;
    List<GameObject> lgefList;

	GameObject obj_Notice;
	UILabel label_num;
	UIEquipIconBase iconBase;

	SpringPanel springPanel;
	GameObject obj_hangUp;
	GameObject obj_OK;

	int iMaterialId;
	int iMaterialNum;

	bool bShowNotice;
	bool bCanShowEff;
	
	HangUpResult hangUpResult;
	/// <summary>
	/// Raised while a skip is settling; OnClicked ignores every click until it is reset.
	/// </summary>
	bool isSkip = false;

	/// <summary>
	/// Handle of the running ShowItemReward, so DestoryEnd can stop exactly that coroutine.
	/// </summary>
	Coroutine mCorotine; //记录
    public UILevelHangUpResult()
        : base(){

    }
    public override void ClearUIData()
    {
        base.ClearUIData();
        // Must run after CreateComponent, since both lists are used without null checks.
        for (int i = 0, max = listResultItem.Count; i < max; i++)
        {
            listResultItem[i].ClearDataComponent();
            listResultItem[i] = null;
        }
        listResultItem = null;
        expData = null;

        playerModel = null;
        levelModel = null;
        for (int i = 0, max = lgefList.Count; i < max; i++) lgefList[i] = null;
        lgefList = null;
    }
    protected override void CreateComponent()
    {
        base.CreateComponent();
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        listResultItem = new List<UIHangUpResultItem>();
        lgefList = new List<GameObject>();
        icon_matchType = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/panel/title/icon_title");
        label_chapterName = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/title/label_chapter");
        label_levelName = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/title/label_level");

        label_enter_times = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/content/ord/label_enter_times");
        icon_buy_count = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/panel/content/ord/Btn_buyCount");

        btn_hangUp_ten = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/panel/content/ord/hangUp/Btn_hangUp_ten");
        label_hangUp_ten = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/content/ord/hangUp/Btn_hangUp_ten/label");
        label_hangUp_ten_gas = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/panel/content/ord/hangUp/Btn_hangUp_ten/label_gas");

        btn_hangUp_one = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/panel/content/ord/hangUp/Btn_hangUp_one");
        label_hangUp_one_gas = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/panel/content/ord/hangUp/Btn_hangUp_one/label_gas");

        btn_Open = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/panel/content/Btn_open");
        label_Open_money = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/panel/content/Btn_open/label_gas");
		
		btn_match = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/panel/content/Btn_OK");
		obj_reward = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/panel/content/reward");
		label_reward = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/panel/content/reward/money_label");
		label_grade = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/content/reward/exp/label_1");
		label_exp = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/content/reward/exp/label_2");
		exp_bar = UIUtils.FindComponentByChild<UIProgressBar>(mTransform, "adapter/frame/panel/content/reward/exp/Bar");

		obj_Notice = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/panel/content/notice");
		label_num = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/panel/content/notice/label");
		iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/panel/content/notice/item"));

		scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/scroll_view");
		wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/frame/scroll_view/uiwrap");

        // Exactly ten row views are created; OnInitItem picks them by wrapIndex and ShowItemReward
        // by reward index.
        for (int index = 0; index < 10; index++)
        {
            listResultItem.Add(new UIHangUpResultItem(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/scroll_view/uiwrap/item_{0}", index)));
        }

		obj_hangUp = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/panel/content/ord/hangUp");
		obj_OK = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/panel/content/Btn_OK");

		springPanel = UIUtils.GetCustomComponent<SpringPanel>(scroll_view.gameObject);
        // The wrap content calls OnInitItem to fill each row it places.
        wrapcontent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
       
		// The result is read from argument index 1. Without levelData the popup stays unfilled and
		// only logs an error.
		hangUpResult = GetArgs<HangUpResult>(1);
        if (levelData == null)
        {
            CAppLogPrint.ErrorFormat("关卡信息为空");
            return;
        }
		isLevelLimit = true;
		RefreshReward(hangUpResult);
    }

    protected override void OnHide()
    {
        base.OnHide();
		DestoryEff();
    }

    protected override void OnClicked(GameObject go)
    {
		// During and just after a skip, clicks are swallowed before the base class sees them.
		if (isSkip) { return; }
        base.OnClicked(go);
        switch (go.name)
        {

            case "Btn_rule":
                Singleton<GUIManager>.Instance.ShowPanel<UIRolePanel>(TableInit.Rule[1].dicRule);
                break;
            case "Btn_OK":
                Close();
                Singleton<GUIManager>.Instance.OnBack();
				GlobalUI.CheckOpenBlackShopNotice();
                break;

			case "Btn_hangUp_one":
				// Stops the current reveal and its effects before a new hang-up starts, so the old
				// reveal does not keep running.
				ClearTimer2();
				OnClick_1_HangUp();
				break;

			case "Btn_hangUp_ten":
				ClearTimer2();
				OnClick_10_HangUp();
				break;

			case "Btn_Empty":
				Close();
				Singleton<GUIManager>.Instance.OnBack();
				break;
            default:
                break;
        }
    }

    protected override void RefreshReward(HangUpResult result)
    {
		base.RefreshReward(result);
		hangUpResult = result;

		// All ten rows start hidden; only the coroutine or DestoryEnd turns them on.
		foreach (UIHangUpResultItem item in listResultItem)
		{
			UIUtils.SetActive(item.gameObject, false);
		}
		RefreshView(); //刷新入口
		bCanShowEff = true;

		// Any exception below is reported with its stack trace. The remaining steps, including
		// starting the reveal coroutine, are then skipped.
		try
		{
			CheckMaterialNotice(); //检查是否关卡中可以掉强化材料
			UIUtils.SetActive(obj_Notice, false);
			UIUtils.SetSprite(icon_matchType, GlobalArtResName.GetLevelMatch(levelData._eMatchType), true);
			UIUtils.SetChapterName(label_chapterName, label_levelName, levelData);
			CalTitlePos();

			ShowReward();
			//滚动条
			wrapcontent.maxIndex = 0;
			// Example: totalCount 4 gives minIndex -3 and maxIndex 0, so realIndex runs -3..0 and
			// maps to rewards 0..3.
			wrapcontent.minIndex = 1 - hangUpResult.totalCount;
			wrapcontent.SortAlphabetically();
			scroll_view.ResetPosition();

			//展开具体的内容
			mCorotine = StartCoroutine(ShowItemReward());
			if (bShowNotice) //是否显示强化概率的提示
			{
				//背包提示
				float time = 0;
				// The notice waits 0.5 s per round, capped at 1.5 s: 2 rounds wait 1.0 s, 5 rounds
				// wait 1.5 s.
				time = hangUpResult.totalCount > 3 ? 1.5f : hangUpResult.totalCount * 0.5f;
				AddTimer(time, () =>
				{
					ShowNoticeInfo(bShowNotice);
				});
			}
			
		}
		catch (Exception ex)
		{
			CAppLogPrint.logicAnomalyToNet("挂机结果出错:", ex.StackTrace);
		}
    }

    public override void RefreshView()
    {
		base.RefreshView();
        isLevelLimit = true;

		RefreshHangUpButton();
		UIUtils.SetChapterName(label_chapterName, label_levelName, levelData);
        // Remaining entries are the limit minus times entered, clamped to 0..limit. With limit 10
        // and 12 entries the count is 0 and further entry is blocked.
        int count = gameLevel._tableLevelData._iEnterCountLimit - gameLevel._iEnterTimes;
        count = Mathf.Clamp(count, 0, gameLevel._tableLevelData._iEnterCountLimit);

		//将挑战次数与两个强化按钮调整到合适的位置
		float posx = label_levelName.transform.localPosition.x;
		// Positions chain left to right: level name x plus its width plus 16. When entries are
		// used up, the enter-times label width plus 30 is added to place the buy icon.
		posx += label_levelName.width + 16;
		if (count <= 0)
		{
			isLevelLimit = false; //不能再进入关卡了
			UIUtils.SetText(label_enter_times, "LevelReady_tip_times44", 0,gameLevel._tableLevelData._iEnterCountLimit);
			posx += label_enter_times.width + 30;
			icon_buy_count.transform.localPosition = new Vector3(posx, icon_buy_count.transform.localPosition.y, icon_buy_count.transform.localPosition.z);
			UIUtils.SetActive(icon_buy_count, true);
		}
		else
		{
			UIUtils.SetActive(icon_buy_count, false);
			UIUtils.SetText(label_enter_times, "LevelReady_tip_times43", count,gameLevel._tableLevelData._iEnterCountLimit);
		}
    }

	//关闭界面之前的操作
	private void Close()
	{
		// The open pops are closed and the item source info cleared only when the material notice
		// was in use.
		if (bShowNotice)//刪除 背包满了的弹窗
		{
			Singleton<GUIManager>.Instance.CloseCurAllPop();
			GlobalUI.ClearItemSourceInfo();
		}
	}

	//加载滚动条的具体内容
	void OnInitItem(GameObject go, int wrapIndex, int realIndex)
	{
		// realIndex is zero or negative here because of the index range set in RefreshReward.
		int abIndex = Mathf.Abs(realIndex);
		if (abIndex >= hangUpResult.totalCount)
		{
			UIUtils.SetActive(go, false);
			return;
		}
		// The row is filled but left hidden; ShowItemReward or DestoryEnd reveals it.
		UIUtils.SetActive(go,false);

		UIHangUpResultItem item = listResultItem[wrapIndex];
        item.Show(hangUpResult.GetRewardByIndex(abIndex),iMaterialId);
	}

	IEnumerator ShowItemReward()
	{
        
		GameObject obj = null;
        lgefList = new List<GameObject>();

		SetBtnState(false);
		isSkip = false;
		// A click anywhere while rows are revealing skips to the end through DestoryEnd. The hook
		// is cleared when the reveal finishes.
		UICamera.onClick = (GameObject g) =>
		{
			DestoryEnd();
		};

		int max = hangUpResult.totalCount; //一次挂机的时间
		for (int i = 0; i < max; i++)
		{
			UIUtils.SetActive(listResultItem[i].gameObject, true);
			//一屏之内不用移动
			if (hangUpResult.totalCount > 3&&i>2 && !isSkip)
			{
				// The first three rows fit without scrolling. From row index 3 the panel springs
				// to y = 75 + (i - 2) * 120, e.g. 195 for i = 3 and 915 for i = 9.
				SpringPanel.Begin(scroll_view.gameObject, new Vector3(0, 75 + (i - 2)*120, 0), 8);
			}
			if (!isSkip)
			{
				// Each row costs 0.5 s: 0.2 s before its effect and 0.3 s after, so ten rows take
				// about five seconds.
				yield return new WaitForSeconds(0.2f); //两条挂机之间的间隔
				
				obj = GlobalUI.LoadUIFX(listResultItem[i].gameObject, "lizi-saodang01");
				lgefList.Add(obj);
                UIUtils.SetActive(obj, true);
				listResultItem[i].PlayEff();
				yield return new WaitForSeconds(0.3f);//两条挂机之间的间隔
			}else
			{
				if (i == max - 1)
				{
                    SpringPanel.Begin(scroll_view.gameObject, new Vector3(0, 75 + (i - 2) * 120, 0), 8);
				}
			}
		}
		
        // Effects are destroyed a second after the last row, while the buttons return immediately.
        AddTimer(1, DestoryEff);
		UICamera.onClick = null;
        SetBtnState(true);
		isSkip = false;
        yield break;
	}

	void ShowReward()
	{
        int iLevel = playerModel.m_baseInfo._PlayerGrade;
        int iExp = playerModel.m_baseInfo._iPlayerEXP;
		UIUtils.SetText(label_grade, "Achieve_tip_PlayerGrad", iLevel);
        expData = TableInit.Exp[iLevel];
        if (expData != null)
        {
            // The bar shows experience as a fraction of this grade's requirement: 450 of 1000
            // gives 0.45.
            float expRatio = (iExp * 1f) / expData.mExp;
            UIUtils.SetValue (exp_bar, expRatio);
        }

		UIUtils.SetText(label_exp, "balance03_tip_expAdd", hangUpResult.GetTotalEXP());
		//显示图标
		UIUtils.SetText(label_reward, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, hangUpResult.GetTotalGold(),true));
    }

	/// <summary>
    /// 检查当前关卡是否有可掉落的强化材料
    /// </summary>
	void CheckMaterialNotice()
	{
		// When the notice applies, only the first material the bag reports is kept. Otherwise
		// iMaterialId and iMaterialNum are not updated here.
		bShowNotice = GlobalUI.CheckMaterialNotice();
		if (bShowNotice)
		{
			#region 检查国家提示的缺少的强化材料
			Dictionary<int, int> dicEquipMaterial = bagModel.GetEquipStrengthMaterialsIdAndCount();
			foreach (KeyValuePair<int, int> info in dicEquipMaterial)
			{
				iMaterialId = info.Key;
				iMaterialNum = info.Value;
				break;
			}
			#endregion
		}
	}
	void ShowNoticeInfo(bool bShow)
	{
		if (!bShow)
		{
			return;
		}

		UIUtils.SetActive(obj_Notice, true); //显示强化材料弹窗
		GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, iMaterialId);
		int ownCount = 0;
		string endText = Language.ValueForKey("balance03_tip_materialEnough");
		if (item != null)
		{
			ownCount = item.OwnAmount;
			if (item.GetItemSort() == EItem_Sort.EItem_Sort_CarBlueprint)
			{
				endText = Language.ValueForKey("balance03_tip_carDebirsEnough");
			}
		}
		iconBase.ShowSmallIcon(iMaterialId, ownCount,16);
		iconBase.SetShowDetails(true);
		// Needing 5 and owning 2 shows the owned/needed text with 2 and 5. Owning 5 or more shows
		// the enough text, or its blueprint variant for car blueprints.
		string textValue = iMaterialNum > ownCount ? Language.ValueForKey("balance03_tip_materialNum", ownCount, iMaterialNum) : endText;
		UIUtils.SetText(label_num, textValue);
		
	}
	//打断挂机的展示
	void DestoryEnd()
	{
		// isSkip is raised before the coroutine is stopped, so OnClicked blocks clicks right away.
		isSkip = true;
		StopCoroutine(mCorotine);
		int max = hangUpResult.totalCount;
		for (int i = 0; i < max; i++)
		{
			UIUtils.SetActive(listResultItem[i].gameObject, true);
			if (i == max - 1)//最后一条信息
			{
				// Example: with 3 rows the last index is 2 and the panel springs to y = 75. With
				// fewer than 3 rows it does not move.
				if (max >= 3)
				{
					SpringPanel.Begin(scroll_view.gameObject, new Vector3(0, 75 + (i - 2) * 120, 0), 10);
				}
			}
		}
		DestoryEff();
		UICamera.onClick = null;
		SetBtnState(true);
		// isSkip stays true for 0.5 s so the same quick input does not reach the buttons just
		// restored.
		vp_Timer.In(0.5f, () => //防止快速滑动鼠标直接调用下一级界面中的操作
		{
			isSkip = false;
		});
	}
	void ClearTimer2()
	{
		// Drops the sweep effects, pending timers and every coroutine on this panel, then resets
		// the scroll position.
		DestoryEff();
		clearTimer();
		StopAllCoroutines();
		scroll_view.ResetPosition();
	}

	/// <summary>
    /// 析构子物体上面的特效
    /// </summary>
	void DestoryEff()
	{
		// Destroys only the sweep effects loaded by ShowItemReward; each row handles its own
		// effects.
		if (lgefList.Count>0)
		{
			for (int i = lgefList.Count - 1; i >= 0; i--)
			{
				UIUtils.Destory(lgefList[i]);
			}
		}
		lgefList.Clear();
	}

	/// <summary>
    /// 设置内部的按钮状态
    /// </summary>
    /// <param name="state"></param>
	void SetBtnState(bool state)
	{
		// Hidden during the reveal so a new hang-up or closing cannot start mid-animation.
		UIUtils.SetActive(obj_hangUp, state);
		UIUtils.SetActive(obj_OK, state);
	}
}
