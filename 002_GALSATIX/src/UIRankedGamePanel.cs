/*
 * Runs the ranked-match main panel. CreateComponent fetches the ranked model and controls and
 * binds four sub-components to the "background", "main", "rank" and "rankR" children. OnShow marks
 * the panel as entered, seeds curState, loads the season background and always opens on the
 * top-five view. OnUpdate polls the ranked state every FRAMECOUNT frames and refreshes the main
 * pack when the state changes. OnClicked routes by button name. Opening the full leaderboard hides
 * the top-five head, and isRank records this so that OnBack closes the list before leaving the
 * panel.
 */
using System;
using UnityEngine;

/// <summary>
/// 排位赛主面板
/// </summary>
public class UIRankedGamePanel:UIPanelBase
{
    const int FRAMECOUNT = 10;//10帧刷新一次
    LoadTextureUI loadUI;     //背景图
    UIRankedGameMain packMain;
    UIRankedGameRankHead packHead;
    UIRankedGameRank packRank;
    RankedGameModel rankedModel;
    RankedGameControl rankedControl;
    RankManagerControl rankControl;
    private int frameCount;

    public UIRankedGamePanel()
    {
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        rankedModel = null;
        rankedControl = null;
        rankedControl = null;
        if (loadUI != null)
        {
            loadUI.ClearDataComponent();
            loadUI = null;
        }
        if (packMain != null)
        {
            packMain.ClearDataComponent();
            packMain = null;
        }
        if (packHead != null)
        {
            packHead.ClearDataComponent();
            packHead = null;
        }
        if (packRank != null)
        {
            packRank.ClearDataComponent();
            packRank = null;
        }
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        // The top bar gets its title from this key.
        _topPack.SetModeName("InterfaceName_RankedGame");
        //获取数据模型
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        rankedControl = ControlManager.GetControl<RankedGameControl>();
        rankControl = ControlManager.GetControl<RankManagerControl>();

        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "background"));
        packMain = new UIRankedGameMain(UIUtils.FindComponentByChild<Transform>(transform, "main"));
        packHead = new UIRankedGameRankHead(UIUtils.FindComponentByChild<Transform>(transform, "rank"));
        packRank = new UIRankedGameRank(UIUtils.FindComponentByChild<Transform>(transform, "rankR"));
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        rankedModel.rankedGame.SetEnterPanel();
        curState = rankedModel.rankedGame.rankedState;
        loadUI.Show(rankedModel.rankedGame.rankedSeason.backgroundPath, true,true);
        packMain.Show();
        packHead.Show();
        HideRank();
    }

    /// <summary>
    /// Starts at Null, but OnShow overwrites it with the model's state so that the first poll
    /// refreshes only on a real change.
    /// </summary>
    private ERankedState curState = ERankedState.Null;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        frameCount++;
        // The counter resets at every poll, so polls land on frames 10, 20, 30 and so on, and
        // frameCount never exceeds 10.
        if (frameCount % FRAMECOUNT == 0)
        {
            frameCount = 0;
            // The value returned by UpdateState is compared with the last state seen. Only a
            // difference triggers Refresh.
            ERankedState lastState = rankedModel.rankedGame.UpdateState();
            if (lastState != curState)
            {
                packMain.Refresh();
                curState = lastState;
            }
            // Update on the main pack runs at every poll, whether or not the state changed.
            packMain.Update();
        }
    }

    /// <summary>
    /// True while the full leaderboard replaces the top-five head.
    /// </summary>
    bool isRank = false;

    protected override void OnBack()
    {
        // With the leaderboard open, Back runs the same steps as HideRank and stays on this panel.
        // Otherwise the base class handles Back.
        if (isRank)
        {
            isRank = false;
            packRank.SetState(false);
            packHead.SetState(true);
            packHead.Show();
        }
        else
        {
            base.OnBack();
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_badge":
                //点击查看徽章
                Singleton<GUIManager>.Instance.ShowPanel<UIRankedBadgePop>();
                break;
            case "Btn_Rule":
                Singleton<GUIManager>.Instance.ShowPanel<UIRolePanel>(TableInit.Rule[6].dicRule);
                break;
            case "Btn_selectcar":
                // The car picker is limited by the current grade's dicLimit, and the chosen car is
                // handed to the main pack through OnChange_Car.
                Singleton<GUIManager>.Instance.ShowPanel<UILevelSelectCar>(rankedModel.rankedGame.rankedGrade.dicLimit, new Action<CarItem>(OnChange_Car));
                break;
            case "Btn_Start":
                OnClick_Start();
                break;
            case "Btn_Rank":
                ShowRank();
                break;
            case "Btn_hide":
                HideRank();
                break;
            default:
                break;
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        //徽章继承提升
        if (rankedModel.rankedGame!=null && rankedModel.rankedGame.isBadgeJiCheng)
        {
            // UpdateJiCheng runs before the dialog opens, and the dialog has no close callback.
            rankedModel.rankedGame.UpdateJiCheng();

            UIPublicManager.OpenDialogOK(null, EDialogOK.RankedLevelUp2, "dialog2_ranked2_title", string.Empty);
        }

        //保级赛或者晋级赛提示
        if (rankedModel.rankedGame != null && rankedModel.rankedGame.rankedType > ERankedType.Normal && rankedModel.rankedGame.IsOpenPop())
        {
            // RankedType_State is stored as "0" or "1". The promotion or relegation tip appears
            // once, then the flag is set to "1". The flag returns to "0" when rankedType drops
            // back to Normal or below, so a later promotion or relegation phase shows the tip
            // again.
            bool state = Utils.ToBoolean(PlayerPrefs.GetString("RankedType_State", "0"));
            if (!state)
            {
                PlayerPrefs.SetString("RankedType_State", "1");
                if (rankedModel.rankedGame.rankedType == ERankedType.Promotion)
                {
                    UIPublicManager.OpenDialogOK(null, EDialogOK.RankedTip, "rankedType_promation_title", "rankedType_promation_content");
                }
                else
                {
                    UIPublicManager.OpenDialogOK(null, EDialogOK.RankedTip, "rankedType_decline_title", "rankedType_decline_content");
                }
            }
        }
        else if (rankedModel.rankedGame.rankedType <= ERankedType.Normal)
        {
            PlayerPrefs.SetString("RankedType_State", "0");
        }
    }

    private void ShowRank()
    {
        // Requests the local ranked list with arguments 0 and 100, the same request
        // UIRankedGameRank sends. The view switches only on success. Otherwise the error code text
        // is shown as a warning.
        rankControl.Send_ListRank((response) =>
        {
            if (response.errorCode == EErrorCode.ErrorCode_Success)
            {
                isRank = true;
                packHead.SetState(false);
                packRank.Show();
                packRank.PlayTween(true, null);
            }
            else
            {
                UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
            }
        }, ERankType.ERankedGameLocalS, 0, 100);
    }

    private void HideRank()
    {
        // OnShow calls this as well, so the panel always opens on the top-five view.
        isRank = false;
        packRank.SetState(false);
        packHead.SetState(true);
        packHead.Show();
    }

    private void OnChange_Car(CarItem carItem)
    {
        packMain.ChangeCar(carItem);
    }

    private void OnClick_Start()
    {
        if (!rankedModel.rankedGame.IsCanEnter)
        {
            //结算中不可进入
            return;
        }
        // packMain.levelLimit selects the outcome. A value of 1 gives the car-quality warning. A
        // value of 2 gives the tier warning. Any other value starts the first ranked round.
        if (packMain.levelLimit == 1)
        {
            //车辆品质不合格
            UIPublicManager.OpenDialogWarnText("WarnText_CarQualityNotEnough");
        }
        else if (packMain.levelLimit == 2)
        {
            RankedGameData data = rankedModel.rankedGame;
            // The tier warning appears only when a season is set and the grade limits contain a
            // Tier entry. Otherwise this click does nothing.
            if (data.rankedSeason != null && data.rankedGrade.dicLimit.ContainsKey((int)ECarKeyType.Tier))
            {
                int tier = data.rankedGrade.dicLimit[(int)ECarKeyType.Tier];
                //等级达到{0}级才能进入比赛赛事
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("WarnText_GradeLimitNotEnough2", GlobalArtResName.GetTireText(tier)));
            }
        }
        else
        {
            //排位赛，开始第一轮比赛
            Singleton<SceneManager>.Instance.InitBattleSceneData(0, EGameMatchType.RankedGame);
        }
    }

}
