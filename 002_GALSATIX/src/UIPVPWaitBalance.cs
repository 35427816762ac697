/*
 * Shows the waiting screen after a PVP race ends for the player. OnShow picks the failed, first or
 * finished banner and fills the current car and four race stats. It then fills one panel by match
 * type: the trophy best time, the ranked grade, or container-task progress. OnUpdate counts down a
 * timer seeded from pvpControl.fGameEndTimer. Once the open animation has finished and
 * pvpControl.isGameEnd is set, OnUpdate runs CheckTask once. After more than WaitTime seconds, and
 * once a task response has arrived, it starts UnLoad once. UnLoad adds the balance scene, shows
 * the balance panel for the mode and unloads the race scene when that panel reports it has loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPVPWaitBalance : UIBase {
    #region UI Define
    private GameObject obj_left;                    // 左侧根节点
    private GameObject obj_first;                   // 等待第一
    private GameObject obj_finish;                  // 等待第二
    private GameObject obj_failed;                  // 等待失败
    private UILabel label_timer;

    private UISprite icon_logo;                     // 车型Logo
    private UILabel label_carName;
    private UILabel label_pref;
    private UILabel label_winer;

    private UILabel[] arrLabel = null;              // 成绩信息

    private GameObject obj_task;
    private UILabel label_task;
    #endregion

    private SceneObjManagerModel sceneModel;
    private InGamingControl inControl;
    private PVPManagerControl pvpControl;
    private PlayerAttriModel playerModel;
    private CupMatchModel cupModel;
    private RankedGameModel rankedModel;
    private TaskManagerModel taskModel;
    protected TaskManagerControl taskControl;
    protected ContainerControl containerControl;

    private bool isAnimFinish;
    /// <summary>
    /// Seconds counted only while both the open animation and the game end have been reached.
    /// </summary>
    private float curWaitTime;
    private bool isBox; 	// 只执行开箱子操作
    /// <summary>
    /// Set by CheckTask, or by OnResponseFromWeb when a container was opened. It gates the scene
    /// switch.
    /// </summary>
    private bool isBackResponse;
    private bool isOne; 	// 只执行一次
    /// <summary>
    /// Minimum wait, in seconds, after the game end is seen before the switch to the balance scene.
    /// </summary>
    private const int WaitTime = 2;

    #region override Method

    public override void ClearUIData() {
        base.ClearUIData();
        obj_left = null;
        obj_first = null;
        obj_finish = null;
        obj_failed = null;
        label_timer = null;

        icon_logo = null;
        label_carName = null;
        label_pref = null;
        label_winer = null;

        arrLabel = null;
    }

    protected override void CreateComponent() {
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        cupModel = ModelManager.GetModel<CupMatchModel>();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        taskModel = ModelManager.GetModel<TaskManagerModel>();
        taskControl = ControlManager.GetControl<TaskManagerControl>();
        containerControl = ControlManager.GetControl<ContainerControl>();

        obj_left = UIUtils.FindGameObectByChild(transform, "left");
        obj_first = UIUtils.FindGameObectByChild(transform, "left/frist");
        obj_finish = UIUtils.FindGameObectByChild(transform, "left/finish");
        obj_failed = UIUtils.FindGameObectByChild(transform, "left/failed");
        label_timer = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_timer");

        icon_logo = UIUtils.FindComponentByChild<UISprite>(transform, "left/icon_logo");
        label_carName = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_carname");
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_pref_t");
        label_winer = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_winer");

        obj_task = UIUtils.FindGameObectByChild(transform, "left/obj_task");
        label_task = UIUtils.FindComponentByChild<UILabel>(transform, "left/obj_task/label_count");

        // The four stat labels are found as item_0 to item_3 and filled in OnShow as time, drift
        // distance, nitro time and wall hits.
        arrLabel = new UILabel[4];
        for (int i = 0; i < 4; ++i) {
            arrLabel[i] = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/grid/item_{0}/label_content", i);
        }
    }

    protected override void OnShow(params object[] args) {
        base.OnShow(args);
        isOne = false;
        isBackResponse = false;
        curWaitTime = 0f;
        UIUtils.SetActive(obj_first, false);
        UIUtils.SetActive(obj_finish, false);
        UIUtils.SetActive(obj_failed, false);

        // An unfinished race shows the failed banner. A finished race at rank 1 shows the
        // first-place banner, and any other finishing rank shows the finish banner.
        if (!sceneModel._MySelf.bFinishGame) {
            UIUtils.SetActive(obj_failed, true);
        } else {
            if (sceneModel._MySelf.GetCarRanking() == 1) {
                UIUtils.SetActive(obj_first, true);
            } else {
                UIUtils.SetActive(obj_finish, true);
            }
        }

        UIUtils.SetSprite(icon_logo, playerModel.GetCurCarItem().GetCarLogo(), true);
        UIUtils.SetText(label_carName, string.Format("[dae3ff]{0}[-]", Language.ValueForKey(playerModel.GetCurCarItem().GetItemBaseData()._sTitleKey)));
        UIUtils.SetText(label_pref, Language.ValueForKey("pvp_wait_pref", playerModel.GetCurCarItem()._iCarPrefPoint));

        // 成绩
        UIUtils.SetText(arrLabel[0], Utils.ToTimeFormat(sceneModel._MySelf.GetGamenEndTime()));
        // The float stats are truncated for display, for example 123.9 becomes 123.
        UIUtils.SetText(arrLabel[1], (int)sceneModel._MySelf._currentCharacterData._fTotal_DriftDistance);
        UIUtils.SetText(arrLabel[2], (int)sceneModel._MySelf._currentCharacterData.nitroUseTime);
        UIUtils.SetText(arrLabel[3], sceneModel._MySelf._currentCharacterData._iTotal_HitWall);

        // 历史最快
        UIUtils.SetText(label_winer, string.Empty);

        // 任务
        UIUtils.SetActive(obj_task, false);
        if (inControl._eGameMatchType == EGameMatchType.TorphyPVP) {
            GameCup cup = cupModel.curTorphy;
            if (cup != null) {
                string historyFormat = Language.ValueForKey("pvp_wait_history");
                historyFormat = historyFormat.Replace('&', '\n');
                UIUtils.SetText(label_winer, string.Format(historyFormat, Utils.ToTimeFormat(cup.historyBestScore)));
                UIUtils.SetActive(label_winer, true);
            }
        } else if (inControl._eGameMatchType == EGameMatchType.RankedGame) {
            RankedGameData rankedData = rankedModel.rankedGame;
            if (rankedData != null) {
                UIUtils.SetText(label_winer, rankedData.rankedGrade.name);
                UIUtils.SetActive(label_winer, true);
            }
        } else {
            string strValue = string.Empty;
            UIUtils.SetActive(obj_task, true);
            GameTask gameTask = taskModel.GetContainerTask();
            if (gameTask != null) {
                int iValue = gameTask._iCurrent;

                // The progress shown is one step ahead for a finished first place while the game
                // has not yet ended. It is then capped at the goal: current 3, goal 3 and a win
                // give 4, which is shown as 3.
                if (sceneModel._MySelf.GetCarRanking() == 1 && sceneModel._MySelf.bFinishGame) {
                    // 总之只要你是第一就可以加1,只有在切出去没有加载成功时不能加1
                    if (!pvpControl.isGameEnd) {
                        iValue++;
                    }
                }
                if (iValue > gameTask._tableData._iTaskGoal) {
                    iValue = gameTask._tableData._iTaskGoal;
                }
                strValue = Language.ValueForKey("pvp_wait_nofull", iValue, gameTask._tableData._iTaskGoal);
                UIUtils.SetText(label_task, Language.ValueForKey("pvp_wait_box_success", strValue));
            } else {                                                // 箱子已领取
                strValue = Language.ValueForKey("pvp_wait_full");
                UIUtils.SetText(label_task, 36, Language.ValueForKey("pvp_wait_box_success", strValue));
            }
        }

        // Re-armed on each show so that CheckTask runs only once after the game ends.
        isBox = true;
        waitTime = pvpControl.fGameEndTimer;    // 更新初始剩余时间
    }

    float waitTime;
    protected override void OnUpdate() {
        base.OnUpdate();
        
        // waitTime goes below zero after it runs out. The else branch then shows 0, and any
        // positive value is truncated, so 4.7 shows as 4.
        waitTime -= Time.deltaTime;
        if (waitTime > 0f) {
            UIUtils.SetText(label_timer, string.Format("[000000]{0}[-]", (int)waitTime));
        } else {
            UIUtils.SetText(label_timer, "[000000]0[-]");
        }

        // Waits for both the open animation and the game end before handling the task box and the
        // scene switch.
        if (isAnimFinish && pvpControl.isGameEnd) {
            if (isBox) {
                isBox = false;
                CheckTask();
            }

            curWaitTime += Time.deltaTime;
            // isOne stops the coroutine from starting again on later frames.
            if (curWaitTime > WaitTime && isBackResponse && !isOne) {
                isOne = true;
                CoroutineManager.StartCoroutine(UnLoad());
            }
        }
    }

    protected override void OnOpenAnimFinish() {
        base.OnOpenAnimFinish();
        isAnimFinish = true;
    }
    #endregion

    private IEnumerator UnLoad() {
        // The race scene's name is read before the additive load, so that the race scene can be
        // unloaded later.
        string curScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;   // 获取当前场景的名字
        UnityEngine.SceneManagement.SceneManager.LoadScene("06_Balance_Scene", LoadSceneMode.Additive);     // 进入结算场景
        yield return new WaitForSeconds(0.2f);

        // The callback is set before ShowPanel so that it is in place when the panel loads. It
        // reacts only to the three balance panel types.
        Singleton<GUIManager>.Instance.LoadUIFinish = (uiBase) => {
            if (uiBase is UIRankedBalance || uiBase is UIPVPBalance_Torphy || uiBase is UIPVPBalanceBase) {
                LoadUIFinish(curScene);
            }
        };

        // 结算主界面
        if (inControl._eGameMatchType == EGameMatchType.RankedGame) {
            Singleton<GUIManager>.Instance.ShowPanel<UIRankedBalance>();
        } else if (inControl._eGameMatchType == EGameMatchType.TorphyPVP) {
            Singleton<GUIManager>.Instance.ShowPanel<UIPVPBalance_Torphy>();
        } else {
            Singleton<GUIManager>.Instance.ShowPanel<UIPVPBalanceBase>();
        }
		
        // 让晶体消失
        sceneModel._MySelf.SetEnable(false);
    }

    /// <summary>
    /// Clears the race's cars and routes and lets the scene manager adjust the in-game camera. It
    /// then unloads the race scene whose name was captured in UnLoad.
    /// </summary>
    private void LoadUIFinish(string curScene) {
        // 在这里做释放
        GameCarManager.Clear();
        GALSATIX.RouteManager.Clear();
        Singleton<SceneManager>.Instance.DealInGameCamera();
        UnityEngine.SceneManagement.SceneManager.UnloadScene(curScene);
    }

    /// <summary>
    /// Trophy and ranked matches have no container, so they mark the response ready at once. Other
    /// modes store the container task on pvpControl. A finished task opens its container, with
    /// OnResponseFromWeb as the callback, and is submitted. Any other state marks the response
    /// ready.
    /// </summary>
    private void CheckTask() {
        if (inControl._eGameMatchType == EGameMatchType.TorphyPVP || inControl._eGameMatchType == EGameMatchType.RankedGame) { // 锦标赛不用箱子
            isBackResponse = true;
            return;
        }
        GameTask task = taskModel.GetContainerTask();
        pvpControl.gameTask = task;
        if (task != null && task._eStatus == ENUM_TaskStatus.Finish) {
            containerControl.OnTaskContainerOpen(task, OnResponseFromWeb);
            // 提交任务
            taskControl.OnSubmintTask(task._tableData._iTaskId, null);
        } else {
            isBackResponse = true;
        }
    }

    /// <summary>
    /// The item list is kept only when the response is a ChouJiangProto with items. isBackResponse
    /// is set in every case, so a response of another type does not block the scene switch.
    /// </summary>
    private void OnResponseFromWeb(ResponseBase response) {
        ChouJiangProto resp = response as ChouJiangProto;
        if (resp != null && resp.listItem != null) {
            pvpControl.listItem = resp.listItem;
        }
        isBackResponse = true;
    }
}
