/*
 * Drives the match-waiting screen and then hands off to a player-info layout. OnEnable starts the
 * intro effects and, after 0.583 s, a countdown built from two constants plus the match delay;
 * OnUpdate runs it and reports a client timeout below one second. Show starts the match sound and
 * a repeating tick that spawns head icons drifting from random points. When allowed, Show also
 * starts a delay-start timer with a cancel button. showPlayerInfo stops the ticks and countdown,
 * picks one of six layouts by player count and tells the loading frame to continue, while
 * OnDisable cancels the timers.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILoadTorphyBase : ComponentBase
{
    private GameObject obj_state_0;

    private GameObject obj_eff_0;
    private GameObject obj_eff_1;
    private GameObject obj_eff_2;
    private GameObject obj_load_eff;
    private GameObject obj_head;

    private UILabel label_timer;

    private UIButton btn_cancel;

    /// <summary>
    /// Spawned head clones in creation order; tick adds at the back and destory removes from the
    /// front.
    /// </summary>
    private Queue<GameObject> queue;



    /// <summary>
    /// Six layouts where playerInfoN serves N players; playerInfo1 is bound to state_6 and the rest
    /// to state_1..state_5.
    /// </summary>
    private UILoadPlayerInfo playerInfo1;
    private UILoadPlayerInfo playerInfo2;
    private UILoadPlayerInfo playerInfo3;
    private UILoadPlayerInfo playerInfo4;
    private UILoadPlayerInfo playerInfo5;
    private UILoadPlayerInfo playerInfo6;

    /// <summary>
    /// Layout chosen by showPlayerInfo; while null, OnUpdate and UpdateMyProgress skip it.
    /// </summary>
    public UILoadPlayerInfo curPlayerInfo;

    /// <summary>
    /// Handle for the repeating tick timer, created fresh in each Show.
    /// </summary>
    private vp_Timer.Handle handle;

    /// <summary>
    /// Set once showPlayerInfo cancels the ticks, so a tick already due returns early.
    /// </summary>
    private bool bEnd;
    private bool bStartTimer_0 = false;
    /// <summary>
    /// Countdown seconds for onUpdate_0; it only runs while bStartTimer_0 is set.
    /// </summary>
    private float fTimer = 0;

    private bool bStartTimer_1 = false;

    private UILoadingFrame loadFrame;

    private PVPManagerControl pvpControl;
    private InGamingControl inControl;
    private SceneObjManagerModel sceneModel;
    private PlayerAttriModel playerModel;
    /// <summary>
    /// Delay-start timer opened in Show and closed in OnDisable.
    /// </summary>
    private vp_Timer.Handle delayTime;
	public UILoadTorphyBase(Transform tranf, UILoadingFrame frame)
		: base(tranf)
	{
        loadFrame = frame;
	}


    /// <summary>
    /// Clears all six layouts and empties the head queue.
    /// </summary>
    public override void  ClearDataComponent()
    {
        base.ClearDataComponent();

        playerInfo2.ClearDataComponent();
        playerInfo3.ClearDataComponent();
        playerInfo4.ClearDataComponent();
        playerInfo5.ClearDataComponent();
        playerInfo6.ClearDataComponent();
        playerInfo1.ClearDataComponent();
        if (queue != null)
        {
            queue.Clear();
        }
    }

    protected override void OnInit()
    {
        queue = new Queue<GameObject>();

        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        inControl = ControlManager.GetControl<InGamingControl>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>(); 
        obj_state_0 = UIUtils.FindGameObectByChild(transform, "state_0");
        obj_eff_0 = UIUtils.FindGameObectByChild(transform, "state_0/pipeizairu-load01");
        obj_eff_1 = UIUtils.FindGameObectByChild(transform, "state_0/pipeizairu-load01a");
        obj_eff_2 = UIUtils.FindGameObectByChild(transform, "state_0/pipeizairu-load0b");
        obj_load_eff = UIUtils.FindGameObectByChild(transform, "state_0/pipeizairu-load0b1");
        obj_head = UIUtils.FindGameObectByChild(transform, "state_0/head_item");


        label_timer = UIUtils.FindComponentByChild<UILabel>(transform, "state_0/label_timer");

        btn_cancel = UIUtils.FindComponentByChild<UIButton>(transform, "state_0/Btn_Cancel");

        playerInfo2 = new UILoadPlayerInfo(UIUtils.FindComponentByChild<Transform>(transform, "state_1"));
        playerInfo3 = new UILoadPlayerInfo(UIUtils.FindComponentByChild<Transform>(transform, "state_2"));
        playerInfo4 = new UILoadPlayerInfo(UIUtils.FindComponentByChild<Transform>(transform, "state_3"));
        playerInfo5 = new UILoadPlayerInfo(UIUtils.FindComponentByChild<Transform>(transform, "state_4"));
        playerInfo6 = new UILoadPlayerInfo(UIUtils.FindComponentByChild<Transform>(transform, "state_5"));
        playerInfo1 = new UILoadPlayerInfo(UIUtils.FindComponentByChild<Transform>(transform, "state_6"));

        // The head is the template for tick's clones, and StartPiPei turns the effects on later,
        // so all start hidden.
        UIUtils.SetActive(obj_head, false);
        UIUtils.SetActive(obj_eff_0, false);
        UIUtils.SetActive(obj_eff_1, false);
        UIUtils.SetActive(obj_eff_2, false);
        UIUtils.SetActive(obj_load_eff, false);

    }

    public void Show()
    {
        bEnd = false;
        bStartTimer_0 = false;
        bStartTimer_1 = false;
        UIUtils.SetData(label_timer, string.Empty);

        UIUtils.SetActive(obj_state_0, false);
        

        handle = new vp_Timer.Handle();
        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_pvp_match);
        // First tick after 1 s, then every 0.5 s for up to 1000 calls, tracked by handle so it can
        // be cancelled.
        vp_Timer.In(1f, tick, 1000, 0.5f, handle);

        // Cancel button and delay timer appear only when the match has a delay, no guide is
        // running and quick start is unavailable; when the timer ends, DelayStart enters the
        // match.
        if (inControl._initMatch.delayTime > 0f && GuideStatic.IsGuiding() == false && playerModel.CanQuickStart(false) == false)
        {
            UIUtils.SetActive(btn_cancel, true);

            delayTime = GlobalUI.OpenTimer(inControl._initMatch.delayTime, DelayStart);
        }
        else
        {
            UIUtils.SetActive(btn_cancel, false);
        }
    }

    public void OnEnable()
    {
        StartPiPei();
    }
    public void OnDisable()
    {
        bEnd = false;


        // Cancels ticks and closes the delay-start timer before ClearTimer.
        if (handle != null)
        {
            handle.Cancel();
        }
        GlobalUI.CloseTimer(delayTime);
        ClearTimer();
    }

    public void OnUpdate()
    {
        onUpdate_0();
        if (curPlayerInfo != null)
        {
            curPlayerInfo.Update();
        }
    }

    /// <summary>
    /// Only the cancel button reacts, leaving the match through the PVP control.
    /// </summary>
    public void OnClick(GameObject go)
    {
        if (go.name == "Btn_Cancel")
        {
            pvpControl.exitGame();
        }
    }

    /// <summary>
    /// Stops the countdown and ticks, hides the waiting state, then shows the layout matching the
    /// player count.
    /// </summary>
    public void showPlayerInfo()
    {
        GuideStatic.SetFirstPvp(false);
        bStartTimer_0 = false;
        if (handle != null)
        {
            handle.Cancel();
            bEnd = true;
        }
        UIUtils.SetActive(obj_state_0, false);

        // In custom PVP with the room's isObServer flag set, one is subtracted: four players then
        // give count 3 and playerInfo3.
        int count = sceneModel.GetAllPlayerInfo().Count;
        if (inControl._eGameMatchType == EGameMatchType.CustomPVP && ModelManager.GetModel<RoomManagerModel>().hostRoom.isObServer)
        {
            count--;
        }

        switch (count)
        {
            case 1:
                playerInfo1.Show();
                curPlayerInfo = playerInfo1;
                break;
            case 2:
                playerInfo2.Show();
                curPlayerInfo = playerInfo2;
                break;
            case 3:
                playerInfo3.Show();
                curPlayerInfo = playerInfo3;
                break;
            case 4:
                playerInfo4.Show();
                curPlayerInfo = playerInfo4;
                break;
            case 5:
                playerInfo5.Show();
                curPlayerInfo = playerInfo5;
                break;
            case 6:
                playerInfo6.Show();
                curPlayerInfo = playerInfo6;
                break;
            // Zero or more than six players fall back to the two-player layout.
            default:
                playerInfo2.Show();
                curPlayerInfo = playerInfo2;
                break;
        }


        // Swaps the match sound for the versus sound.
        if (Singleton<SoundManager>.Instance.IsPlaying(SoundManager.sfx_pvp_match))
        {
            Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_pvp_match, false);
        }

        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_pvp_vs);

        bStartTimer_1 = true;

        loadFrame.LoadTorphyPVP();
    }

    public void UpdateMyProgress(float vlue)
    {
        if (curPlayerInfo != null)
        {
            curPlayerInfo.UpdateMySelf(vlue);
        }
    }

    /// <summary>
    /// 匹配成功,但其他人并没有匹配成功,延迟匹配按钮被点击.
    /// </summary>
    private void DelayStart()
    {
        UIUtils.SetActive(btn_cancel, false);
        inControl._initMatch.Enter();
    }

    /// <summary>
    /// Enables tweeners on the head template so clones made from it in tick start animating.
    /// </summary>
    private void StartPiPei()
    {
        UITweener[] arr = obj_head.GetComponentsInChildren<UITweener>();
        foreach (UITweener item in arr)
        {
            item.enabled = true;
        }

        UIUtils.SetActive(obj_state_0, true);

        UIUtils.SetActive(obj_eff_1, true);
        UIPlayTween pt = UIUtils.GetCustomComponent<UIPlayTween>(obj_eff_1);
        if (pt != null)
        {
            pt.AddFinish(()=> { UIUtils.SetActive(obj_eff_1, false); });
            pt.Play(1);
        }

        
        // At 0.5 s the looping effects appear; custom PVP uses its own load effect instead of
        // obj_eff_2.
        AddTimer(0.5f, () =>
        {
            UIUtils.SetActive(obj_eff_0, true);
            if (inControl._eGameMatchType == EGameMatchType.CustomPVP)
            {
                UIUtils.SetActive(obj_load_eff, true);
            }
            else
            {
                UIUtils.SetActive(obj_eff_2, true);
            }
        });

        // At 0.583 s the intro effect is hidden even if its tween has not ended, and the countdown
        // starts as wait time plus client wait time plus match delay; constants of 30 and 5 with
        // no delay give 35.
        AddTimer(0.583f, () =>
        {
            UIUtils.SetActive(obj_eff_1, false);
            int serverTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.PVP_Client_Wait_Time);
            fTimer = TableInit.ConstantData.GetIntConstantById(EConstant_ID.PVPWaitPiPeiTime) + serverTime + inControl._initMatch.delayTime;
            bStartTimer_0 = true;
        });
    }

    /// <summary>
    /// Custom PVP keeps the label blank, while other modes show the remaining whole seconds. Below
    /// one second the countdown stops and the timeout is reported once.
    /// </summary>
    private void onUpdate_0()
    {
        if (!bStartTimer_0)
        {
            return;
        }

        fTimer -= Time.deltaTime;
        if(inControl._eGameMatchType != EGameMatchType.CustomPVP){
            UIUtils.SetData(label_timer, Language.ValueForKey("LoadRes_01", Utils.ToTimeFormat3((int)fTimer)));
        }
        if (fTimer < 1f)
        {
            bStartTimer_0 = false;
            pvpControl.OnClientTimeOut();
        }

    }

    /// <summary>
    /// Clones the head under state_0 at a random point in -300..299 on each axis and starts its
    /// TweenPosition from there. It then gives every tweener one random 1.5 to 2 s duration, and
    /// the finish callback removes one head.
    /// </summary>
    private void tick()
    {
        if (bEnd)
        {
            return;
        }
        if (obj_state_0 == null || obj_head == null)
        {
            return;
        }

        GameObject go = NGUITools.AddChild(obj_state_0, obj_head);
        go.SetActive(true);
        queue.Enqueue(go);

        float x = UnityEngine.Random.Range(-300, 300);
        float y = UnityEngine.Random.Range(-300, 300);

        Vector3 spawnPos = new Vector3(x, y, 1);
        go.transform.localPosition = spawnPos;
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.from = spawnPos;

        tp.AddOnFinished(new EventDelegate(destory));

        float time = UnityEngine.Random.Range(1.5f, 2f);
        UITweener[] arr = go.GetComponents<UITweener>();
        foreach (UITweener ut in arr)
        {
            ut.duration = time;
        }
        UISprite sprSrc = UIUtils.FindComponentByChild<UISprite>(go.transform, "icon_head");
        if (sprSrc != null)
        {
            UIUtils.SetData(sprSrc, GlobalUI.RandomPlayerIcon(0, true));
        }
    }

    /// <summary>
    /// Each finished tween removes the oldest live head; an empty queue, as after
    /// ClearDataComponent, is ignored.
    /// </summary>
    private void destory()
    {
        if (queue.Count <= 0)
        {
            return;
        }
        GameObject go = queue.Dequeue();
        GameObject.Destroy(go);
    }
}
