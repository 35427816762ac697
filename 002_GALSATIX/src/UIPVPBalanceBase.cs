/*
 * Drives the PVP result window after a race, which derived screens can extend. CreateComponent
 * looks up the controls and models and binds six rank rows, the scene labels, the match icon and
 * the reward-box widgets. OnShow fills the ranks, scene name and icon once per created window,
 * then the box task progress. After the open animation, a chain of callbacks may play box tweens,
 * open the container popup and refresh the progress, then checks for a level-up panel. The back
 * and next buttons leave the scene, behind a level-end cutscene on a successful finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPVPBalanceBase : UIBase
{
    protected UILabel label_sceneName;
    protected UILabel label_name;
    protected List<UIPlayerRankPVP> listBalance;

    protected UISprite icon_type;

    protected GameObject obj_box;
    protected UILabel label_box_count;
    protected UILabel label_box_desc;
    protected UISprite icon_box;

    protected InGamingControl inControl;
    protected SceneObjManagerModel sceneModel;
    protected RoomManagerControl roomControl;
    protected PlayerAttriModel playerModel;
    protected TaskManagerModel taskModel;

    protected bool isHadReward;
    protected bool isAnimFinish;
    protected bool isShow;

    protected GameTask gameTask;

    /// <summary>
    /// Each rank row runs its own ClearDataComponent before the list is dropped.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        inControl = null;
        sceneModel = null;
        if (listBalance != null)
        {
            for (int i = 0; i < listBalance.Count; i++)
            {
                listBalance[i].ClearDataComponent();
            }
            listBalance = null;
        }
        label_sceneName = null;
        icon_type = null;
        label_box_count = null;
        label_box_desc = null;
        icon_box = null;
    }
    protected override void CreateComponent()
    {
        mTweenDuration = 0.3F;
        eColliderMode = UIWindowColliderMode.None;
        listBalance = new List<UIPlayerRankPVP>();

        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        taskModel = ModelManager.GetModel<TaskManagerModel>();

        label_sceneName = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/label_scenename");
        label_name = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/label_level");

        // Exactly six row slots, adapter/item_0 to adapter/item_5, are bound; OnShowRank never
        // shows more players than this.
        for (int i = 0; i < 6; i++)
        {
            listBalance.Add(new UIPlayerRankPVP(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/item_{0}", i)));
        }

        icon_type = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/icon_type");

        obj_box = UIUtils.FindGameObectByChild(mTransform, "adapter/box");
        label_box_count = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/box/label_box_count");
        label_box_desc = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/box/label_box_des");
        icon_box = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/box/icon_box/icon");
        // isShow is reset only here, so ShowUI fills the window only once per CreateComponent.
        isShow = false;
    }

    protected override void OnShow(params object[] args)
    {
        // ShowUI runs first and also starts the open tween; showInfo then draws the box progress.
        ShowUI();
        showInfo();
    }

    /// <summary>
    /// With no current box task, the box icon drops to half alpha and both labels get fixed
    /// localized texts. Otherwise the count shows current/goal and the description gets the
    /// remainder; for example current 3 and goal 5 show 3/5 and pass 2.
    /// </summary>
    private void showInfo()
    {
        gameTask = inControl.pvpControl.gameTask;
        if (gameTask == null)
        {
            icon_box.alpha = 0.5f;
            UIUtils.SetText(label_box_count, Language.ValueForKey("activity_09"));
            UIUtils.SetText(label_box_desc, Language.ValueForKey("activity_107"));
        }
        else
        {
            icon_box.alpha = 1f;
            UIUtils.SetText(label_box_count, Language.ValueForKey("{0}/[00d8ff]{1}[-]", gameTask._iCurrent, gameTask._tableData._iTaskGoal));
            UIUtils.SetText(label_box_desc, Language.ValueForKey("pvp_b_task_desc", gameTask._tableData._iTaskGoal - gameTask._iCurrent));
        }
    }

    /// <summary>
    /// 请求返回结算，打开领奖弹框
    /// </summary>
    private void OnResponseFromWeb()
    {
        // The level-up check always comes last: at the end of the box chain, or at once when there
        // is no chain.
        System.Action finishPVP = () =>
        {
            if (inControl._initMatch.CheckPlayerLevelUp())
            {
                Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(inControl._initMatch.iPrevLevel, playerModel.m_baseInfo._PlayerGrade);
            }
        };

        UIPlayTween tween = null;
        // The box sequence runs only when the match produced items; an empty or null list goes
        // straight to the level-up check.
        if (inControl.pvpControl.listItem != null && inControl.pvpControl.listItem.Count > 0)
        {
            // This SetCur2Collider(false) is paired with the SetCur2Collider(true) in the final
            // stage of the chain below.
            Singleton<GUIManager>.Instance.SetCur2Collider(false);
            tween = UIUtils.GetCustomComponent<UIPlayTween>(obj_box);
            // Stages: tween group 5 plays, and its finish opens the container popup. The popup's
            // callback plays group 6, whose finish restores the colliders, loads the next box
            // task, redraws it and plays group 7 on the count label. That last finish runs the
            // level-up check. Each AddFinish is registered before its Play.
            tween.AddFinish(() =>
            {
                List<stItemInfo> boxItem = inControl.pvpControl.gameTask._tableData.GetItems();
                Table_Container _tableContainer = null;
                // The popup title comes from the first reward item id that has a container table
                // entry.
                foreach (stItemInfo item in boxItem)
                {
                    _tableContainer = TableInit.container[item._iItemId];
                    if (_tableContainer != null)
                        break;   //取匹配宝箱名称
                }
                Singleton<GUIManager>.Instance.ShowPanel<UIContainerPop>(_tableContainer.sName, inControl.pvpControl.listItem, UIContainerPop.ContainerType.Purple, () =>
                    {
                        tween.AddFinish(() =>
                        {
                            Singleton<GUIManager>.Instance.SetCur2Collider(true);
                            // The next container task replaces the one just claimed, and showInfo
                            // redraws the labels from it.
                            inControl.pvpControl.gameTask = taskModel.GetContainerTask();
                            showInfo();
                            UIUtils.GetCustomComponent<UIPlayTween>(label_box_count.gameObject).AddFinish(() =>
                            {
                                finishPVP();
                            });
                            UIUtils.GetCustomComponent<UIPlayTween>(label_box_count.gameObject).Play(7, true);
                        });
                        tween.Play(6, true);
                    });
            });
            tween.Play(5, true);
        }
        else
        {
            finishPVP();
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        // Buttons are told apart by GameObject name only.
        switch (go.name)
        {
            case "Btn_back":
                OnBackHome();
                break;
            case "Btn_next":
                OnBackPVP();
                break;
        }
    }
    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        isAnimFinish = true;
        GlobalUI.CheckOpenTaskNotice();
        // The reward chain starts only once the open animation has finished, after the task notice
        // check and before the guide check.
        OnResponseFromWeb();
        GuideStatic.checkOpenGuide();
    }
    /// <summary>
    /// Overridden empty; ShowUI starts the open tween itself through base.PlayOpenTween, after the
    /// labels are filled.
    /// </summary>
    protected override void PlayOpenTween()
    {
    }

    public void ShowUI()
    {
        if (isShow)
        {
            return;
        }
        isShow = true;

        OnShowRank();

        Table_SceneData curSceneData = TableInit.SceneData[inControl._initMatch.GetCurSceneId()];
        if (curSceneData == null)
        {
            UIUtils.SetText(label_sceneName, string.Empty);
            UIUtils.SetText(label_name, string.Empty);
        }
        else
        {
            // The localized scene name is split on '-'. The first part goes to the scene label
            // with one colour tag swapped and a closing tag appended, and a second part goes to
            // label_name in that other colour.
            string[] _tempStringArr = Language.ValueForKey(curSceneData._sNameId).Split('-');
            if (_tempStringArr.Length > 0)
            {
                UIUtils.SetText(label_sceneName, _tempStringArr[0].Replace("c8dff8", "d0fd50") + "[-]");
            }
            if (_tempStringArr.Length > 1)
            {
                // ChangeFont runs before printedSize is read, since the position below depends on
                // the printed width.
                label_sceneName.ChangeFont();
                UIUtils.SetText(label_name, "[d0fd50]-" + _tempStringArr[1] + "-]");
                // label_name is placed 2 units right of where the scene label's text ends,
                // computed as printed width times x-scale, so the two read as one line.
                label_name.transform.localPosition = new Vector3(label_sceneName.transform.localPosition.x + label_sceneName.printedSize.x * label_sceneName.transform.localScale.x + 2, label_name.transform.localPosition.y, label_name.transform.localPosition.z);

            }
            else
            {
                UIUtils.SetText(label_name, string.Empty);
            }
        }

        // The sprite name is the art name for the match type with an "a" suffix.
        string _itemName =  GlobalArtResName.GetMatchType(inControl._initMatch.GetLevelMatchType())+"a";
        UIUtils.SetSprite(icon_type, _itemName);

        base.PlayOpenTween();
    }

    /// <summary>
    /// All six rows are hidden first, then the first min(rows, players) are shown in GetAll order.
    /// For example 4 players fill rows 0 to 3 and leave rows 4 and 5 hidden, and players beyond six
    /// are not shown.
    /// </summary>
    private void OnShowRank()
    {
        foreach (UIPlayerRankPVP playerRank in listBalance)
        {
            playerRank.SetState(false);
        }
        List<PlayerRankInfo> arrBalanceInfo = inControl._initMatch.GetAll();
        int shownCount = Mathf.Min(listBalance.Count, arrBalanceInfo.Count);
        for (int i = 0; i < shownCount; i++)
        {
            listBalance[i].SetState(true);
            listBalance[i].Show(arrBalanceInfo[i]);
        }
    }

    /// <summary>
    /// Custom PVP rooms send an exit with 0 before returning to the match's default UI. On a
    /// successful finish the level-end cutscene plays first and runs the same action from its
    /// callback.
    /// </summary>
    private void OnBackPVP()
    {
        System.Action action = () =>
        {
            if (inControl._eGameMatchType == EGameMatchType.CustomPVP)
            {
                roomControl.SendExitScene(null, 0);
            }
            GlobalUI.OnBackChapter(inControl, inControl._initMatch.GetDefaultUI());
        };

        if (inControl._eGameEndState == EGameEndState.SuccessEnd)
        {
            inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, action);
        }
        else
        {
            action();
        }
    }

    /// <summary>
    /// Same flow as OnBackPVP, but it sends an exit with 1 and returns to the main view.
    /// </summary>
    private void OnBackHome()
    {
        System.Action action = () =>
        {
            if (inControl._eGameMatchType == EGameMatchType.CustomPVP)
            {
                roomControl.SendExitScene(null, 1);
            }
            GlobalUI.OnBackChapter(inControl, typeof(UIMainView).Name);
        };

        if (inControl._eGameEndState == EGameEndState.SuccessEnd)
        {
            inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, action);
        }
        else
        {
            action();
        }
    }
}
