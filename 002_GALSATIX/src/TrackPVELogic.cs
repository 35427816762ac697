/*
 * Runs a single-player track challenge. OnInit loads the TrackData for iTableId and copies its
 * scene settings. OnEnter asks the server to enter, and on success OnResult_Enter records the
 * selected track and loads the scene. OnGameEnd sends the balance request with the car id and end
 * time, and on success UnLoad moves to the balance scene. A failed response in either step shows
 * its error code in an OK dialog.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 单机活动(地图挑战)
/// </summary>
public class TrackPVELogic : PVELogicBase
{
    /// <summary>
    /// 地图模型
    /// </summary>
    TrackModel trackModel;
    /// <summary>
    /// 地图控制器
    /// </summary>
    TrackControl trackControl;
    /// <summary>
    /// 地图数据
    /// </summary>
    public TrackData trackData { get; private set; }

    public TrackPVELogic() : base(EGameMatchType.TrackPVE) { }

    protected override void OnUnInit()
    {
        base.OnUnInit();
        this.trackModel = null;
        this.trackControl = null;
        this.trackData = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.trackModel = ModelManager.GetModel<TrackModel>();
        this.trackControl = ControlManager.GetControl<TrackControl>();
        // GetById may return null; the scene fields then keep their base values and the getters
        // below return defaults.
        this.trackData = this.trackModel.GetById(this.iTableId);
        if (this.trackData != null)
        {
            this.sceneParam = trackData.sceneParam;
            this.sceneData = trackData.sceneData;
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        // OnResult_Enter handles the reply, so the scene loads only after the server accepts
        // entry.
        this.trackControl.Send_Enter(this.OnResult_Enter, this.iTableId, this.playerModel.GetCurrentCarUniqueID());
    }

    protected override void OnInitSceneInfo()
    {
        base.OnInitSceneInfo();
        // iParam1 feeds both the lap count and the elimination delay, and iParam2 feeds both the
        // elimination loop and iGameEndTime; with iParam1 = 3, the track has 3 laps and a delay of
        // 3.
        if (this.trackData != null && this.trackData.playData != null)
        {
            //赛道圈数；
            this.levelInfoData._iCircleNum = this.trackData.playData.iParam1;
            //赛道衰减的时间开始延迟的时间；
            this.levelInfoData.fElimination_Delay = this.trackData.playData.iParam1;
            //赛道衰减的速度；
            this.levelInfoData.fElimination_Loop = this.trackData.playData.iParam2;
            //请求服务器的轮回时间；
            this.levelInfoData.iGameEndTime = this.trackData.playData.iParam2;
        }
    }

    protected override void OnExceptionExit()
    {
        base.OnExceptionExit();
        GlobalUI.OnBackChapter(this.inControl, this.GetDefaultUI());
    }

    protected override void OnGameEnd()
    {
        base.OnGameEnd();
        // Sends the end time reported by the player's own car, together with the table id and the
        // current car id.
        this.trackControl.Send_Balance(this.OnResult_Balance, this.iTableId, this.playerModel.GetCurrentCarUniqueID(), this.sceneModel._MySelf.GetGamenEndTime());
    }

    public override EMatchType GetLevelMatchType()
    {
        // With no track or play data the match type defaults to Match_Racing.
        if (this.trackData == null || this.trackData.playData == null)
            return EMatchType.Match_Racing;

        return this.trackData.playData.eMatchType;
    }

    public override int GetCurSceneId()
    {
        if (this.trackData == null || this.trackData.tableData == null)
            return 0;

        return this.trackData.tableData.sceneId;
    }

    public override string GetLevelName()
    {
        if (this.trackData == null || this.trackData.sceneData == null)
            return string.Empty;

        return Language.ValueForKey(this.trackData.sceneData._sNameId);
    }

    public override string GetDefaultUI()
    {
        return typeof(UIMapChallengeDetailPanel).Name;
    }

    ////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 进入活动的回调方法
    /// </summary>
    /// <param name="response">ResponseBase</param>
    private void OnResult_Enter(ResponseBase response)
    {
        // selectTrack is recorded only when entry succeeds, just before the scene loads.
        if (response.errorCode == EErrorCode.ErrorCode_Success)
        {
            this.trackModel.selectTrack = this.trackData;
            this.LoadScene();
        }
        else
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
    }

    /// <summary>
    /// 活动结算的回调方法
    /// </summary>
    /// <param name="response">ResponseBase</param>
    private void OnResult_Balance(ResponseBase response)
    {
        if (response.errorCode == EErrorCode.ErrorCode_Success)
        {
            // The success path reads trackData without a null check, so a track must have been
            // found in OnInit.
            this.trackData.lateRefreshTime = 0;

            // Runs as a coroutine so the unload can wait between steps.
            CoroutineManager.StartCoroutine (this.UnLoad ());

            //检测引导
            GuideStatic.CallBackAfterSave ();
        }
        else
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
    }

    private IEnumerator UnLoad () {
        // The race scene's name is captured before the balance scene is added, so the race scene
        // can still be unloaded by name at the end.
        string curScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
        // Loading additively keeps the race scene alive while the balance panel is shown.
        UnityEngine.SceneManagement.SceneManager.LoadScene ("06_Balance_Scene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        Singleton<GUIManager>.Instance.ShowPanel<UIMapBalancePanel> ();

        this.sceneModel._MySelf.SetEnable (false);

        // After a 0.2 second pause the cars and routes are cleared, the camera is handled, and
        // only then is the race scene unloaded.
        yield return new WaitForSeconds (0.2f);

        GameCarManager.Clear ();

        GALSATIX.RouteManager.Clear ();

        Singleton<SceneManager>.Instance.DealInGameCamera ();

        // Unloads only the race scene captured earlier, leaving the balance scene active.
        UnityEngine.SceneManagement.SceneManager.UnloadScene (curScene);
    }
}
