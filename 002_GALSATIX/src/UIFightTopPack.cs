/*
 * Drives the racing HUD's top strip for the watched character: nitro bar, rank, lap or distance,
 * speed, timer, camera label and a red overlay on the nitro bar. OnInit finds the widgets and
 * hides the strip. Show runs once, choosing the layout by guide course and match type and caching
 * the maximum nitrogen and the cost ratio that the red overlay uses. Update handles nitro, tilt,
 * speed and time, while Update_Rank and UpdateLap are called separately. Update_Rank posts sound
 * events when the rank changes. Nothing updates until Show has run, and observers get no updates.
 */
using UnityEngine;

public class UIFightTopPack : UIFightPackBase
{
    GameObject obj_pause;
    UISprite icon_pause;

    UILabel label_rank_text;
    UILabel label_rank_cur;
    UILabel label_rank_total;
    GameObject obj_rankBg;

    Transform tranf_nitro;
    UISlider slider_N2O;
    UISprite icon_nitro_fore;
    UISprite obj_nitro_light;
    UISprite icon_background3;//冲刺时的光背景

    GameObject obj_lap;
    GameObject obj_lap2;
    UILabel label_lap_text;
    UILabel label_lap_my;
    UILabel label_lap_total;
    UILabel label_distance;
    UISprite icon_lap_line;

    UILabel label_speed;
    UILabel label_time;
    UISprite icon_timer;
    UILabel label_des;

    UILabel label_btn_camera;

    UIPanel red_panel;
    UISprite red_sprite;
    UISprite icon_camera;
    bool bOpenRedMaskAnim = false;

    GameObject obj_btnCamera;
    GameObject obj_bar_effect;

    GameObject speed_anim;
    UIPlayTween playTween;

    InGamingControl inControl;
    Character mySelf;

    /// <summary>
    /// Cached in Show; the current nitro amount is divided by it to get a 0..1 ratio.
    /// </summary>
    float fMaxNitrogen = 0f;
    Transform targetCam;
    float fTime = 0f;
    float fRotationZAngle = 0f;
    float fMoveXPos = 0f;

    int imaxRank = 0;

    float angle = 0f;
    float nitroAngleZ = 0f;
    float nitroTargetX = 0f;
    float nitroX = 0f;
    /// <summary>
    /// Share of the full bar that one nitro use costs, e.g. a cost of 30 against 100 gives 0.3.
    /// </summary>
    float fRedMaskCache;
    /// <summary>
    /// Seconds left in the red overlay animation; StartRedMask sets it to 2.
    /// </summary>
    float fRedTimer;

    public UIFightTopPack(Transform tranf) : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        inControl = null;
        mySelf = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        inControl = ControlManager.GetControl<InGamingControl>();
        mySelf = inControl.sceneModel.LookCharacter;

        obj_pause = UIUtils.FindGameObectByChild(transform, "nitro_anim/Btn_Pause");
        icon_pause = UIUtils.FindComponentByChild<UISprite>(transform, "background/icon_pause");
        label_rank_text = UIUtils.FindComponentByChild<UILabel>(transform, "background/rank/label_text");
        label_rank_total = UIUtils.FindComponentByChild<UILabel>(transform, "background/rank/label_rank_total");
        label_rank_cur = UIUtils.FindComponentByChild<UILabel>(transform, "nitro_anim/rank/label_rank_my");
        obj_rankBg = UIUtils.FindGameObectByChild(transform, "background/rank");
        tranf_nitro = UIUtils.FindComponentByChild<Transform>(transform, "background");
        slider_N2O = UIUtils.FindComponentByChild<UISlider>(transform, "nitro_anim/bar_n2o");
        icon_nitro_fore = UIUtils.FindComponentByChild<UISprite>(transform, "nitro_anim/bar_n2o/foreground");
        obj_nitro_light = UIUtils.FindComponentByChild<UISprite>(transform, "nitro_anim/bar_n2o/icon_light");
        icon_background3 = UIUtils.FindComponentByChild<UISprite>(transform, "nitro_anim/bar_n2o/background3");
        obj_lap = UIUtils.FindGameObectByChild(transform, "nitro_anim/normal");
        label_lap_my = UIUtils.FindComponentByChild<UILabel>(transform, "nitro_anim/normal/label_lap");
        obj_lap2 = UIUtils.FindGameObectByChild(transform, "background/normal");
        label_lap_text = UIUtils.FindComponentByChild<UILabel>(transform, "background/normal/label_text");
        label_lap_total = UIUtils.FindComponentByChild<UILabel>(transform, "background/normal/label_total");
        label_distance = UIUtils.FindComponentByChild<UILabel>(transform, "background/normal/label_distance");
        icon_lap_line = UIUtils.FindComponentByChild<UISprite>(transform, "background/normal/Sprite");
        label_speed = UIUtils.FindComponentByChild<UILabel>(transform, "nitro_anim/speed/speed/label");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "nitro_anim/time/label_time");
        icon_timer = UIUtils.FindComponentByChild<UISprite>(transform, "nitro_anim/time/icon_timer");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "nitro_anim/time/label_s");

        label_btn_camera = UIUtils.FindComponentByChild<UILabel>(transform, "nitro_anim/Btn_Camera/label");
        red_panel = UIUtils.FindComponentByChild<UIPanel>(transform, "nitro_anim/redMask");
        red_sprite = UIUtils.FindComponentByChild<UISprite>(transform, "nitro_anim/redMask/redBar");
        icon_camera = UIUtils.FindComponentByChild<UISprite>(transform, "background/icon_camera");
        obj_btnCamera = UIUtils.FindGameObectByChild(transform, "nitro_anim/Btn_Camera");
        obj_bar_effect = GlobalUI.LoadUIFX(tranf_nitro.gameObject, "fx_lengliang_ef");
        speed_anim = UIUtils.FindGameObectByChild(transform, "nitro_anim/speed");
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(speed_anim);

        // Each Update moves the strip 1% of the way toward its target; the targets are the car's Z
        // rotation times 0.5 for the angle and times 5 for x.
        fTime = 0.01f;
        fRotationZAngle = 0.5f;
        fMoveXPos = 5f;

        // The red overlay starts hidden, and the whole strip stays inactive until Show.
        red_panel.alpha = 0f;

        UIUtils.SetActive(gameObject, false);

        GameObject effect = GlobalUI.LoadUIFX(obj_nitro_light.gameObject, "fx_danqitiao01_ef");
        GlobalUI.SetParticleScale(effect, GlobalUI.screenScale);
    }

    bool isInit;

    public void Show()
    {
        // Only the first call does anything; later calls return here.
        if (isInit)
        {
            return;
        }
        isInit = true;

        fMaxNitrogen = mySelf.GetMaxNitrogen();

        UIUtils.SetActive(gameObject, true);
        InitLanguage();

        // The pause button and its icon are hidden in PVP or when GlobalUI.checkIsHidePause says
        // so.
        if (GlobalUI.checkIsHidePause(inControl) || inControl.pvpControl.IsPVPMode)
        {
            UIUtils.SetActive(obj_pause, false);
            UIUtils.SetActive(icon_pause, false);
        }
        else
        {
            UIUtils.SetActive(obj_pause, true);
            UIUtils.SetActive(icon_pause, true);
        }

        // CheckCourse 0 uses the match-type layout; any other course hides the rank, lap and
        // camera pieces and leaves matchType at its default value.
        if (GuideStatic.CheckCourse() == 0)
        {
            ResetLapAndTime();
            UIUtils.SetActive(icon_camera, true);
            UIUtils.SetActive(obj_btnCamera, true);
        }
        else
        {
            SetGuideLapAndRank();
        }

        targetCam = SingletonManagers.InGameMainCamera.transform;

        // The total lap count is formatted through the {0} language key.
        UIUtils.SetData(label_lap_total, Language.ValueForKey("{0}", inControl.GetAllLapNum()));
        if (!mySelf.IsObserver())
        {
            float nitroCost = mySelf.GetCarPhysics().GetNitroCost(1);
            // Skipped for observers, whose Update never reaches the red overlay code.
            fRedMaskCache = nitroCost / fMaxNitrogen;
        }

        // Resetting the sentinel means the next rank read posts no sound.
        prevRank = -1;
        Update_Rank();
        UpdateLap();
    }

    public void Update()
    {
        if (!isInit
            || inControl == null
            || inControl._CompetitionRule == null)
        {
            return;
        }

        if (mySelf.IsObserver())
        {
            return;
        }

        // SetNitroBar runs first so UpdateRedMask reads this frame's bar value.
        SetNitroBar(Mathf.Clamp01(mySelf.GetCurrentN2O() / fMaxNitrogen));
        UpdateRedMask();

        if (targetCam != null
            && targetCam.gameObject.activeSelf
            && mySelf.GetCarPhysics() != null)
        {
            angle = mySelf.GetCarPhysics().GetRotationZ() * fRotationZAngle;
            // LerpAngle takes the shorter way round, so 355 from localEulerAngles counts as -5.
            // With a car rotation of 10, the angle target is 5 and the x target 50.
            nitroAngleZ = Mathf.LerpAngle(tranf_nitro.localEulerAngles.z, angle, fTime);
            tranf_nitro.localRotation = Quaternion.Euler(0f, 0f, nitroAngleZ);

            nitroTargetX = mySelf.GetCarPhysics().GetRotationZ() * fMoveXPos;
            nitroX = Mathf.Lerp(tranf_nitro.localPosition.x, nitroTargetX, fTime);
            tranf_nitro.localPosition = new Vector3(nitroX, 0, 0);
        }

        // lateSpeed starts at -1, so the first rounded speed is always written.
        int speed = Mathf.RoundToInt(mySelf.GetCurSpeed());
        if (lateSpeed != speed)
        {
            lateSpeed = speed;

            UIUtils.SetData(label_speed, speed);
        }

        if (matchType == EMatchType.Match_Timer)
        {
            // Timer matches show the rule's fEndTimer and the racer's TotalLapLeftDistance to one
            // decimal; other matches show elapsed game time.
            UIUtils.SetData(label_time, Utils.ToTimeFormat(inControl._CompetitionRule.fEndTimer));
            UIUtils.SetData(label_distance, mySelf._currentCharacterData._racerData.TotalLapLeftDistance.ToString("0.0"));
        }
        else
        {
            UIUtils.SetData(label_time, Utils.ToTimeFormat(inControl.GetGamePassedTime()));
        }      

        if (obj_rankBg.activeSelf)
        {
            // Only cached here; the label is written in Update_Rank.
            imaxRank = inControl._CompetitionRule.GetAllCar();
        }
    }

    int prevRank = -1;

    public void Update_Rank()
    {
        if (!isInit
            || inControl == null
            || inControl._CompetitionRule == null)
        {
            return;
        }

        if (mySelf.IsObserver())
        {
            return;
        }

        if (obj_rankBg.activeSelf
            && label_rank_cur.gameObject.activeSelf)
        {
            imaxRank = inControl._CompetitionRule.GetAllCar();
            int iRank = mySelf.GetCarRanking();

            UIUtils.SetData(label_rank_total, imaxRank);
            UIUtils.SetData(label_rank_cur, iRank);

            // A lower number is a better place: 3 to 2 posts sound 39, 2 to 1 posts 41, and 1 to 2
            // posts 40. The first read and an unchanged rank post nothing.
            if (prevRank != -1 && iRank != prevRank)
            {
                if (iRank < prevRank)
                {
                    if (iRank == 1)
                    {
                        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("排名第一", 41, true));
                    }
                    else
                    {
                        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("排名上升", 39, true));
                    }
                }
                else
                {
                    EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("排名下降", 40, true));
                }
            }
            prevRank = iRank;
        }
    }

    public void UpdateLap()
    {
        if (mySelf.IsObserver())
        {
            return;
        }

        // Timer matches have no lap counter.
        if (matchType != EMatchType.Match_Timer)
        {
            UIUtils.SetData(label_lap_my, mySelf.GetLapIndex());
        }
    }

    public void SetCamText(GALSATIX.GALSATIXCamera camera)
    {
        if (camera != null)
        {
            UIUtils.SetData(label_btn_camera, camera.CameraViewStyleDes);
        }
        else
        {
            UIUtils.SetData(label_btn_camera, string.Empty);
        }
    }

    public void StartRedMask()
    {
        bOpenRedMaskAnim = true;
        red_panel.alpha = 1f;
        // The overlay animates for two seconds of Update calls.
        fRedTimer = 2f;
    }

    public void CloseRedMask()
    {
        bOpenRedMaskAnim = false;
        red_panel.alpha = 0f;
    }

    public void PlayTween(int tweenGroup)
    {
        // Every tweener under the speed object is disabled first, so tweens from another group
        // stop before the chosen group plays.
        UITweener[] tweens = speed_anim.GetComponentsInChildren<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.enabled = false;
        }
        playTween.Play(tweenGroup, true);
    }

    void InitLanguage()
    {
        UIUtils.SetData(label_rank_text, "Fight_tip_rank", true);
    }

    EMatchType matchType;

    void ResetLapAndTime()
    {
        matchType = inControl._initMatch.GetLevelMatchType();
        switch (matchType)
        {
            // Timer matches show distance in place of the lap numbers and swap the timer icon;
            // elimination matches hide both lap groups.
            case EMatchType.Match_Timer:
                UIUtils.SetActive(obj_lap, true);
                UIUtils.SetActive(obj_lap2, true);
                UIUtils.SetData(label_lap_text, "Fight_tip_mi", true);
                UIUtils.SetActive(label_lap_my, false);
                UIUtils.SetActive(label_lap_total, false);
                UIUtils.SetActive(label_distance, true);
                UIUtils.SetData(icon_timer, "gaming-icon10");
                UIUtils.SetActive(icon_lap_line, false);
                UIUtils.SetData(label_des, "Fight_InGame_10", true);
                break;
            case EMatchType.Match_Elimination:
                UIUtils.SetActive(obj_lap, false);
                UIUtils.SetActive(obj_lap2, false);
                UIUtils.SetData(label_des, string.Empty);
                break;
            default:
                UIUtils.SetActive(obj_lap, true);
                UIUtils.SetActive(obj_lap2, true);
                UIUtils.SetData(label_lap_text, "Fight_tip_lap", true);
                UIUtils.SetActive(label_distance, false);
                UIUtils.SetActive(label_lap_my, true);
                UIUtils.SetActive(label_lap_total, true);
                UIUtils.SetData(icon_timer, "gaming-icon09");
                UIUtils.SetActive(icon_lap_line, true);
                UIUtils.SetData(label_des, string.Empty);
                break;
        }
    }

    void SetGuideLapAndRank()
    {
        UIUtils.SetActive(obj_rankBg, false);
        UIUtils.SetActive(label_rank_cur, false);
        UIUtils.SetActive(obj_lap, false);
        UIUtils.SetActive(obj_lap2, false);
        UIUtils.SetActive(icon_camera, false);
        UIUtils.SetActive(obj_btnCamera, false);
        UIUtils.SetData(label_des, string.Empty);

        // Course 3 brings back the rank and lap parts, while the camera pieces stay hidden.
        if (GuideStatic.CheckCourse() == 3)
        {
            UIUtils.SetActive(obj_rankBg, true);
            UIUtils.SetActive(label_rank_cur, true);
            UIUtils.SetActive(obj_lap, true);
            UIUtils.SetActive(obj_lap2, true);
            UIUtils.SetActive(label_lap_my, true);
        }
    }

    void UpdateRedMask()
    {
        // Once idle, the overlay's alpha is set to 0 again on each Update.
        if (fRedTimer <= 0f
            || !bOpenRedMaskAnim)
        {
            CloseRedMask();
            return;
        }

        float pos = 0;
        float slider = slider_N2O.value;
        // During the first second the fill starts one cost below the bar and grows back. For
        // example, with bar 0.8 and cost 0.3, timer 2 gives 0.5 and 1.5 gives 0.65, and from timer
        // 1 on the fill equals 0.8.
        if (fRedTimer > 1f)
        {
            red_sprite.fillAmount = Mathf.Clamp01(slider - fRedMaskCache * (fRedTimer - 1f));
        }
        else
        {
            red_sprite.fillAmount = slider;
        }

        // The clip offset moves from bar minus cost times timer, e.g. 0.2 at timer 2 and 0.5 at
        // timer 1, scaled by 390.
        pos = Mathf.Clamp01(slider - fRedMaskCache * fRedTimer);
        red_panel.clipOffset = new Vector2(
                pos * 390f,
                0);

        // Using frame time makes the two seconds count real time rather than frames.
        fRedTimer -= Time.deltaTime;
    }

    float lateSpeed = -1;
    float lateSlider = -1;

    void SetNitroBar(float slider)
    {
        // An exact float compare skips repeats of the same ratio; lateSlider starts at -1, so the
        // first call always applies.
        if (slider == lateSlider)
        {
            return;
        }
        lateSlider = slider;
        if (slider < 1f)
        {
            UIUtils.SetData(icon_nitro_fore, "gaming-board04");
            UIUtils.SetActive(obj_bar_effect, false);
            UIUtils.SetActive(icon_background3, false);
        }
        else
        {
            UIUtils.SetActive(obj_bar_effect, true);
            UIUtils.SetActive(icon_background3, true);
        }
        // Only a ratio of exactly 1 swaps to the full sprite; otherwise a ratio up to 0.07 closes
        // the red overlay.
        if (slider == 1f)
        {
            UIUtils.SetData(icon_nitro_fore, "gaming-board04a");
        }
        else if (slider <= 0.07f)
        {
            CloseRedMask();
        }

        if (slider == 0 || slider == 1f)
        {
            slider_N2O.value = slider;
        }
        else
        {
            // Partial ratios map into the range between 0.07 and 0.94, e.g. 0.5 shows 0.505 and
            // 0.01 shows 0.0787, so only an empty or full ratio reaches 0 or 1.
            slider_N2O.value = 0.87f * slider + 0.07f;
        }

        // The light effect shows only on a partly filled bar.
        if (slider_N2O.value == 0f
            || slider_N2O.value == 1f)
        {
            UIUtils.SetActive(obj_nitro_light, false);
        }
        else
        {
            UIUtils.SetActive(obj_nitro_light, true);
        }
    }
}
