/*
 * Trophy cup detail panel: a cup card on the left and three tabs for cup info, rewards and
 * rankings. CreateComponent wires the four sub-packs and connects the three tab checkboxes to
 * OnChange. OnShow and OnReShow take the cup from the arguments or from the model's current
 * trophy, show it in the card and select a tab. OnChange switches which sub-pack is visible and
 * records it in basePack, which then receives clicks and is hidden when the panel is disabled. The
 * rank tab only switches once OnResult_Rank runs, either after a server request or directly.
 */
using UnityEngine;

public class UITorphyDetails : UIPanelBase
{
    private UITorphyItemPack itemPack;
    private UITorphyInfoPack infoPack;
    private UITorphyRankPack rankPack;
    private UITorphyRewardPack rewardPack;
    private UICheckBoxObject[] arrBox;
    private GameCup gameCup;
    private CupMatchControl cupControl;
    private CupMatchModel cupModel;
    /// <summary>
    /// Index of the selected tab, 0 to 2; it is kept across OnReShow so the panel returns to the
    /// last tab.
    /// </summary>
    private int tabId;
    private int frameId;

    private UITorphyPackBase basePack;

	public UITorphyDetails ()
	{}
		
    public override void ClearUIData()
    {
        base.ClearUIData();
        itemPack.ClearDataComponent();
        infoPack.ClearDataComponent();
        rankPack.ClearDataComponent();
        rewardPack.ClearDataComponent();
        itemPack = null;
        infoPack = null;
        rankPack = null;
        rewardPack = null;
        gameCup = null;
        cupControl = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        arrBox = new UICheckBoxObject[3];

        cupControl = ControlManager.GetControl<CupMatchControl>();
        cupModel = ModelManager.GetModel<CupMatchModel>();

        itemPack = new UITorphyItemPack(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/left"));
        infoPack = new UITorphyInfoPack(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/info"));
        rankPack = new UITorphyRankPack(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/rank"));
        rewardPack = new UITorphyRewardPack(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/reward"));

        for (int i = 0; i < 3; i++)
        {
            arrBox[i] = UIUtils.FindComponentByChild<UICheckBoxObject>(this.transform, "adapter/Tab/Tab_{0}", i);
            arrBox[i].onStateChange = OnChange;
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // An optional first argument overrides the model's current trophy as the cup to show.
        if (args.Length > 0)
        {
            gameCup = GetArgs<GameCup>(0);
        }
        else
        {
            gameCup = cupModel.curTorphy;
        }
        _topPack.ChangeMoneyType(0, EEconomic_Type.EconomicType_Ticket);
        itemPack.Show(gameCup.tableId);

        // An optional second argument selects the starting tab; the cup card opens this panel with
        // 2, the rank tab, for ended cups.
        if (args.Length >= 2)
        {
            tabId = GetArgs<int>(1);
        }
        else
        {
            tabId = 0;
        }

        // When the box is already checked, OnChange is called directly to rebuild the tab.
        // OnChange reads UICheckBoxObject.current, so current is set to this box first and cleared
        // afterwards. Otherwise, checking the box goes through its onStateChange.
        if (arrBox[tabId].isChecked)
        {
            UICheckBoxObject.current = arrBox[tabId];
            OnChange(true);
            UICheckBoxObject.current = null;
        }
        else
        {
            arrBox[tabId].isChecked = true;
        }

        _topPack.SetModeName("InterfaceName_Trophy");
    }

    protected override void OnReShow(params object[] args)
    {
        if (args.Length > 0)
        {
            gameCup = GetArgs<GameCup>(0);
        }
        else
        {
            gameCup = cupModel.curTorphy;
        }
        _topPack.ChangeMoneyType(0, EEconomic_Type.EconomicType_Ticket);
        itemPack.Show(gameCup.tableId);
        if (arrBox[tabId].isChecked)
        {
            UICheckBoxObject.current = arrBox[tabId];
            OnChange(true);
            UICheckBoxObject.current = null;
        }
        else
        {
            arrBox[tabId].isChecked = true;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        if (basePack != null)
        {
            basePack.OnClick(go);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        frameId++;
        // The cup card is refreshed every fifth frame rather than every frame; frameId is reset so
        // it stays small.
        if (frameId % 5 == 0)
        {
            frameId = 0;
            if (itemPack != null)
            {
                itemPack.Update();
            }
        }
    }

    protected override void OnBack()
    {
        // Sets the challenge panel to its trophy state before going back.
        UIChallengePanel.state = ChallengeState.torphy;
        GUIManager.Instance.OnBack();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (basePack != null)
        {
            basePack.SetState(false);
        }
    }

    void OnChange(bool state)
    {
        UICheckBoxObject checkObj = UICheckBoxObject.current;
        // Ignores the event for a box being unchecked, so only the newly checked tab acts.
        if (checkObj == null || checkObj.isChecked == false) return;
        switch (checkObj.name)
        {
            case "Tab_0":
                tabId = 0;
                rankPack.SetState(false);
                rewardPack.SetState(false);
                infoPack.SetState(true);
                infoPack.Show(gameCup);
                basePack = infoPack;
                    break;
            case "Tab_1":
                tabId = 1;
                rankPack.SetState(false);
                rewardPack.SetState(true);
                infoPack.SetState(false);
                rewardPack.Show(gameCup);
                basePack = rewardPack;
                    break;
            case "Tab_2":
                tabId = 2;
                // The rank pack is not shown yet. When the cup says its ranking needs refreshing,
                // the front rankings are requested and OnResult_Rank shows the pack on reply;
                // otherwise OnResult_Rank is called at once with a new ResponseBase.
                if (gameCup.IsRefreshRank())
                {
                    cupControl.Send_TorphyRank(gameCup.tableId, ECupRankPos.Front, OnResult_Rank);
                }
                else
                {
                    OnResult_Rank(new ResponseBase());
                }
                break;
        }
    }

    void OnResult_Rank(ResponseBase response)
    {
        // On a failed reply the error code is shown and the previous tab's pack stays visible,
        // although tabId is already 2.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            rankPack.SetState(true);
            rewardPack.SetState(false);
            infoPack.SetState(false);
            rankPack.Show(gameCup);
            basePack = rankPack;
        }
    }
}
