/*
 * Runs the mail panel: a wrapped scroll list of seven reused rows on the left, the selected mail's
 * details on the right, and read, claim, claim-all and delete requests sent through
 * GameEmailControl. Refresh is the central step. It resizes the wrap list to the model's mail
 * count, toggles the empty warning, and selects a mail (the current one or the first), sending a
 * read request when that mail is unread. Server callbacks update curEmail and prevItemPack, which
 * together hold the selected mail and the row showing it, then refresh the list or redraw the
 * details and open a reward dialog. Rows are keyed by GameObject instance ID in dicItemPack, so
 * clicks and wrap callbacks can find their UIEmailItemPack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIEmailPanel : UIPanelBase
{
	#region UI
	// 顶部 邮件数量
	private UILabel label_num;

	// 底部 全部领取
	private UIScrollText text_oneKey;
	// 底部 按钮 删除
	private UIScrollText text_delete;

	// 左边 空邮件
	private UILabel label_warn;

	// 左边 滚动
	private UIScrollView scroll_view;

	/// <summary>
	/// Its index range is set from the mail count and its onInitializeItem fills the rows; real
	/// indices run from 0 downward, which is why OnInitItem takes their absolute value.
	/// </summary>
	private UIWrapContent uiwrap;

	// 左边 按钮 全部领取
	private GameObject obj_BtnOneKey;


	// 右边
	private UIEmailDetails emailDetails;


    // 当前激活的压包
    private GameEmail curEmail = null;

    // 上一个 压包
    private UIEmailItemPack prevItemPack = null;

    // 生成压包值
    private Dictionary<int, UIEmailItemPack> dicItemPack;

	#endregion

	#region Model and Control

	// model
	private GameEmailModel emailModel;

	// control
	private GameEmailControl emailControl = null;

	#endregion

	/// <summary>
	/// While true, EmailDetailShow neither selects nor reads a mail; it is cleared only when
	/// EmailDetailShow finds no current mail.
	/// </summary>
	private bool bIsDelete = false;				// 是否是手动删除邮件

	private int iEmailNum = 0;					// 邮件数量


    /// <summary>
    /// Ids sent in the last claim-all request, kept so ShowFastRewardInfo can list their rewards
    /// once the response arrives.
    /// </summary>
    private List<UInt64> list_reward = null;

    /// <summary>
    /// Ids sent in the last delete request, checked in OnDeleteGameEmail to drop the selection if
    /// the selected mail was among them.
    /// </summary>
    private List<UInt64> list_delete = null;

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[]{emailModel};
    }

    #region UI 基础函数

	protected override void CreateComponent()
	{
        base.CreateComponent();

		_topPack.SetModeName("Email_tip_TopTitle");
		emailModel = ModelManager.GetModel<GameEmailModel>();
		emailControl = ControlManager.GetControl<GameEmailControl>();

		text_oneKey = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/bottom/Btn_key/text");
		text_delete = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/bottom/Btn_Delete/text");

		label_warn = UIUtils.FindComponentByChild<UILabel>(transform, "frame/content/left/label_num");

		obj_BtnOneKey = UIUtils.FindGameObectByChild(transform, "frame/bottom/Btn_key");

		scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/content/left/scroll_view");

		uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "frame/content/left/scroll_view/uiwrap");

		dicItemPack = new Dictionary<int, UIEmailItemPack>();

		emailDetails = new UIEmailDetails(UIUtils.FindComponentByChild<Transform>(transform, "frame/content/right"));

		// Has to run after dicItemPack and uiwrap are set above, because it fills the one and
		// hooks the other.
		addItem();
    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        label_warn = null;

        text_oneKey = null;
		text_delete = null;

		scroll_view = null;
		uiwrap = null;

        if (dicItemPack != null)
        {
            foreach (var item in dicItemPack)
            {
                item.Value.ClearDataComponent();
            }
            dicItemPack = null;
        }

        emailModel = null;
        emailControl = null;

        prevItemPack = null;

		obj_BtnOneKey = null;

        if (emailDetails != null)
        {
            emailDetails.ClearDataComponent();
            emailDetails = null;
        }

        curEmail = null;

        iEmailNum = 0;

        list_reward = null;
        list_delete = null;
    }

	protected override void OnShow(params object[] args)
	{
        base.OnShow(args);

		Refresh();

        SetScrollText();

		// Resetting the flag makes the next OnUpdate call emailDetails.Start once for this show.
		isRefreshShow = false;
    }

	private bool isRefreshShow = false;
	protected override void OnUpdate()
	{
		base.OnUpdate();

		if(isRefreshShow == false)
		{
			isRefreshShow = true;
			emailDetails.Start();
		}
	}

	protected override void OnClicked(GameObject go)
	{
		base.OnClicked(go);
		// Mail rows are named Btn_item_0 to Btn_item_6, so they are matched by prefix before the
		// fixed button names are checked.
		if(go.name.StartsWith("Btn_item"))
		{
			OnItemClick(go);
		}
		else
		{
			switch (go.name)
			{
				case "Btn_reward":
					OnRewardClick();
					break;
				case "Btn_key":
					OnOneKeyClick();
					break;
				case "Btn_Delete":
					OnDeleteClick();
					break;
			}
		}
	}

    #endregion


	public void Refresh()
	{
		// Runs first so iEmailNum is current for the button and detail steps that follow.
		ShowEmailList();

		SetBtnState();
		
		SetEmailNum();

		EmailDetailShow();
	}

	/// <summary>
    /// 删除一封邮件
	/// </summary>
    public void AutoDeleteEmail(bool state, List<UInt64> idList)
    {
        bIsDelete = state;
        if (curEmail != null && idList.Contains(curEmail.m_uId))
        {
            curEmail = null;
            prevItemPack = null;
        }
		
        Refresh();
    }

    #region 初始化数据刷新

    private void SetEmailNum()
    {
    }
    private void ShowEmailList()
    {
        iEmailNum = emailModel.GetEmailCount();

		uiwrap.maxIndex = 0;
		// Example: with 5 mails minIndex is -4 and maxIndex 0, giving five indices. With 0 or 1
		// mail minIndex stays -1, giving two indices, and OnInitItem hides any row whose index has
		// no mail.
		uiwrap.minIndex = Mathf.Min(-1, 1 - iEmailNum);

		// Lays the rows out again so that OnInitItem refills them for the new count.
		uiwrap.SortAlphabetically();

		scroll_view.ResetPosition();

		ShowWarn(iEmailNum);

    }

    private void PlayTween()
    {
        UIPlayTween playtween = UIUtils.GetCustomComponent<UIPlayTween>(scroll_view.gameObject);
        playtween.Play(1, true);
    }

    /// <summary>
    /// Both branches show the claim-all button and enable the detail claim button.
    /// </summary>
    private void SetBtnState()
    {
        if(iEmailNum >= 6)
        {
            UIUtils.SetActive(obj_BtnOneKey, true);
            emailDetails.SetRewardBtnState(true);
        }
        else
        {
            UIUtils.SetActive(obj_BtnOneKey, true);
			emailDetails.SetRewardBtnState(true);
        }
    }


    private void EmailDetailShow()
    {
        // 当前邮件 存在
        if (iEmailNum >= 1 && !bIsDelete)
        {
            PlayTween();

            if (curEmail == null)
            {
                // Falls back to the first mail in the model when nothing is selected, for example
                // on first open.
                curEmail = emailModel.GetEmailByIndex(0);
            }

            // Links prevItemPack to the row showing curEmail; OnReadEmail and OnRewardEmail later
            // use that row.
            FindItemPack(curEmail);

            // An unread mail is shown only after the read response arrives in OnReadEmail; a read
            // mail is shown at once.
            if (curEmail.m_status == EGameEmail_Status.EGameEmail_Status_Nonread)
            {
                emailControl.OnReadEmail(curEmail, OnReadEmail);
            }
            else
            {
                emailDetails.Show(curEmail);
            }

        }
        else
        {
            if (curEmail == null)
            {
                // With nothing selected, the delete flag is cleared here and the details are
                // emptied; if a mail is still selected, its details stay.
                bIsDelete = false;

                emailDetails.Show(null);
            }
            else
            {
                emailDetails.Show(curEmail);
            }
        }
    }

    #endregion

    #region 点击事件

    private void OnItemClick(GameObject go)
    {
        // Keyed by instance ID, so only the seven rows registered in addItem can be looked up
        // here.
        UIEmailItemPack itemPack = dicItemPack[go.GetInstanceID()];

        // A click on the row already selected does nothing. Otherwise the old row is deselected
        // and recolored, the new one is selected, and a read request is sent for its mail whatever
        // its status.
        if (itemPack._bSelect == false)
        {
            if (prevItemPack != null)
            {
                prevItemPack.SetSelect(false);
                prevItemPack.UpdateLabelColor();
            }
	  		
            prevItemPack = itemPack;

            prevItemPack.SetSelect(true);

            curEmail = prevItemPack._curEmail;

            emailControl.OnReadEmail(prevItemPack._curEmail, OnReadEmail);
        }
    }

    /// <summary>
    /// Claims the selected email, curEmail, whichever row now shows it.
    /// </summary>
    private void OnRewardClick()
    {

		// Claims curEmail; the response redraws prevItemPack and the details, then lists the
		// rewards.
		emailControl.OnRewardEmail(curEmail, OnRewardEmail);
    }

    private void OnOneKeyClick()
    {

        HideUINoticeMsg();

        FastReward();
    }

    private void OnDeleteClick()
    {

        HideUINoticeMsg();

        DeleteEmail();
    }

    /// <summary>
    /// Hides the notice message panel, but only when it exists and is flagged IsInitDont, before a
    /// claim-all or delete request.
    /// </summary>
    private void HideUINoticeMsg()
    {
        UINoticeMsg noticeMsgPanel = GUIManager.Instance.GetPanel<UINoticeMsg>();
        if(noticeMsgPanel != null)
        {
            if (noticeMsgPanel.IsInitDont)
            {
            	noticeMsgPanel.gameObject.SetActive(false);
            }
        }
    }

    #endregion


    #region 请求服务器

    private void FastReward()
    {
        list_reward = emailModel.GetAllRewardEmail();

        // No claimable mail: shows a warning and sends nothing.
        if (list_reward.Count <= 0)
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("Email_tip_noEmailCanReceive"));
            return;
        }

        ControlManager.GetControl<GameEmailControl>().OnFastRewardEmail(list_reward, OnFastRewardEmail);
    }

    private void DeleteEmail()
    {
        list_delete = emailModel.GetDeleteEmail();

        if (list_delete.Count <= 0)
        {
            UIPublicManager.OpenDialogWarnText("Email_tip_noEmailCanDelete");
            return;
        }

        // Set before the request so that the Refresh after a successful delete does not select and
        // read another mail.
        bIsDelete = true;
        emailControl.OnDeleteEmail(list_delete, OnDeleteGameEmail);
    }
    #endregion

    #region 服务器返回
    private void ShowWarn(int count)
    {
        if (count == 0)
        {
            UIUtils.SetActive(label_warn, true);

            UIUtils.SetText(label_warn, "Email_tip_warn");
        }
        else
        {
            UIUtils.SetActive(label_warn, false);
        }
    }

    private void OnDeleteGameEmail(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // If the selected mail was deleted, the selection and its row are dropped so Refresh
            // starts clean.
            if (curEmail != null && list_delete.Contains(curEmail.m_uId))
            {
                curEmail = null;
                prevItemPack = null;
            }

            Refresh();
        }
    }

    private void OnFastRewardEmail(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // Refresh runs first; ShowFastRewardInfo then looks each id in list_reward up in the
            // model again and skips any it no longer finds.
            Refresh();

            ShowFastRewardInfo();
        }
    }

    private void OnRewardEmail(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            prevItemPack.Refresh();

            emailDetails.Show(curEmail);

            ShowRewardInfo();
        }
    }

    private void OnReadEmail(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // For a mail that no longer exists, the list is refreshed before the error shows, so
            // the stale row goes away.
            if (response.errorCode == EErrorCode.EmailNotExist)
            {
                Refresh();
            }

            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // Relies on prevItemPack, which OnItemClick or FindItemPack set before the read
            // request was sent.
            prevItemPack.Refresh();

            emailDetails.Show(prevItemPack._curEmail);
        }
    }

    #endregion


    #region 显示弹出框

    /// <summary>
    /// Builds the reward dialog for curEmail from three sources in order: item entries the gift
    /// table does not mark as gifts, then listGiftItem entries, then money. Example: one gift item,
    /// two gift contents and one money entry give three dialog entries. No dialog opens when the
    /// list is empty.
    /// </summary>
    private void ShowRewardInfo()
    {
        GameEmail email = curEmail;

        List<AddItemInfo> itemInfoList = new List<AddItemInfo>();
        List<stItemInfo> listItemInfo = new List<stItemInfo>();

        if (email.listItem.Count > 0)
        {
            for (int i = 0; i < email.listItem.Count; i++)
            {
                var itemId = email.listItem[i]._iItemId;

                if (TableInit.Gift.CheckIsItemGift(itemId))
                {
                    // Gift items are left out here; the entries from listGiftItem are added after
                    // this loop.
                    continue;
                }

                listItemInfo.Add(email.listItem[i]);
            }
        }

        if (email.listGiftItem.Count > 0)
        {
            listItemInfo.AddRange(email.listGiftItem);
        }

        if (listItemInfo.Count > 0)
        {
            foreach(stItemInfo item in listItemInfo)
            {
                AddItemInfo itemInfo = new AddItemInfo();
                itemInfo._iItemTableId = item._iItemId;
                itemInfo._iNum = item._iItemNum;
                itemInfoList.Add(itemInfo);
            }
        }

        if (email.listMoney.Count > 0)
        {
            foreach (MoneyList item in email.listMoney)
            {
                AddItemInfo itemInfo = new AddItemInfo();
                // The money type's enum value is used as the dialog's item table id.
                itemInfo._iItemTableId = (int)item._eType;
                itemInfo._iNum = item._iNum;

                itemInfoList.Add(itemInfo);
            }
        }

        if (itemInfoList.Count > 0)
        {
            UIPublicManager.OpenDialogItem(null, EDialogOK.EmailReward, Language.ValueForKey("Email_btn_getRewardItem"), itemInfoList, string.Empty);
        }
    }

    /// <summary>
    /// Same extraction as ShowRewardInfo for each claimed mail, concatenated into one dialog; equal
    /// items from different mails are not merged.
    /// </summary>
    private void ShowFastRewardInfo()
    {
        List<AddItemInfo> itemInfoList = new List<AddItemInfo>();

        for (int i = 0; i < list_reward.Count; i++)
        {
            GameEmail email = emailModel.GetGameEmailByid(list_reward[i]);

            if (email != null)
            {
                List<stItemInfo> listItemInfo = new List<stItemInfo>();

                if (email.listItem.Count > 0)
                {
                    for (int j = 0; j < email.listItem.Count; j++)
                    {
                        var itemId = email.listItem[j]._iItemId;

                        if (TableInit.Gift.CheckIsItemGift(itemId))
                        {
                            continue;
                        }

                        listItemInfo.Add(email.listItem[j]);
                    }
                }

                if (email.listGiftItem.Count > 0)
                {
                    listItemInfo.AddRange(email.listGiftItem);
                }

                if (listItemInfo.Count > 0)
                {
                    foreach (stItemInfo item in listItemInfo)
                    {
                        AddItemInfo itemInfo = new AddItemInfo();
                        itemInfo._iItemTableId = item._iItemId;
                        itemInfo._iNum = item._iItemNum;
                        itemInfoList.Add(itemInfo);
                    }
                }

                if (email.listMoney.Count > 0)
                {
                    foreach (MoneyList item in email.listMoney)
                    {
                        AddItemInfo itemInfo = new AddItemInfo();
                        itemInfo._iItemTableId = (int)item._eType;
                        itemInfo._iNum = item._iNum;

                        itemInfoList.Add(itemInfo);
                    }
                }
            }
        }

        if (itemInfoList.Count > 0)
        {
            UIPublicManager.OpenDialogItem(null, EDialogOK.EmailReward, Language.ValueForKey("Email_btn_getRewardItem"), itemInfoList, string.Empty);
        }
    }
    #endregion

    #region 其他方法

    private void SetScrollText()
    {
        UIUtils.SetText(text_oneKey, "Email_btn_oneKey");
        UIUtils.SetText(text_delete, "Email_btn_delete");
    }

	/// <summary>
	/// Matches rows against curEmail by reference, makes the first match prevItemPack, then redraws
	/// it and marks it selected.
	/// </summary>
	private void FindItemPack(GameEmail email)
	{
		foreach (var item in dicItemPack)
		{
			if(item.Value._curEmail == curEmail)
			{
				prevItemPack = item.Value;
				break;
			}
		}
		prevItemPack.Refresh();
		prevItemPack.SetSelect(true);
	}

    #endregion

	#region menu and item 生成

    /// <summary>
    /// Registers the seven row objects Btn_item_0 to Btn_item_6 by instance ID before hooking
    /// onInitializeItem, so every callback finds its row.
    /// </summary>
    private void addItem()
    {
        GameObject gob = null;
        UIEmailItemPack itemPack = null;
        for( int i = 0; i < 7; i++ )
        {
            gob = UIUtils.FindGameObectByChild(transform, "frame/content/left/scroll_view/uiwrap/Btn_item_{0}", i);

            itemPack = new UIEmailItemPack(gob.transform);
            dicItemPack.Add(gob.GetInstanceID(), itemPack);
        }
		uiwrap.onInitializeItem = OnInitItem;
    }

	#endregion


	/// <summary>
	/// Real index 0, -1, -2 maps to mail index 0, 1, 2. A row with no mail at its index is hidden.
	/// Because rows are reused while scrolling, the row now showing curEmail becomes prevItemPack
	/// again.
	/// </summary>
	void OnInitItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);

		GameEmail email = emailModel.GetEmailByIndex(index);

		if(email == null)
		{
			UIUtils.SetActive(go, false);
		}
		else
		{
			UIUtils.SetActive(go, true);
			dicItemPack[go.GetInstanceID()].Show(email, scroll_view.GetComponent<UIPanel>());

			if(curEmail != null && curEmail == email)
			{
				FindItemPack(email);
			}
		}
	}
}
