/*
 * Runs a challenge hub panel that switches between a centre view of three entry buttons and three
 * sub-views: the stamina list, the track list and the Torphy list on the bottom object. The static
 * state field decides the view. CreateComponent finds the children and builds the list packs once.
 * OnShow restores the view for the current state and fills the button textures and texts. Clicks
 * move state into a sub-view, and OnBack moves it back, each with paired tweens. Because state is
 * static and nothing here resets it on hide, the next OnShow opens on the last sub-view unless
 * other code changes it.
 */
using UnityEngine;

public class UIChallengePanel : UIPanelBase
{
    /// <summary>
    /// Static, so it is shared by every instance and kept between showings. OnShow reads it to pick
    /// the view, and within this file only the Show methods and OnBack change it.
    /// </summary>
    public static ChallengeState state = ChallengeState.normal;

    GameObject obj_center;
    GameObject obj_bottom;
    UITorphyListPack torphyPack;
    UIPlayTween playTweenT;

    UITrackListPack trackPack;
    UIStaminaListPack staminaPack;
    UIPlayTween playTrack;
    UIPlayTween playStamina;

    /// <summary>
    /// The slot arrays below are indexed 0 to 2 to match the children Btn_Item_0 to Btn_Item_2.
    /// arrImg is the unlocked face, and arrImgMask is the copy under the lock overlay; OnShow gives
    /// both the same texture.
    /// </summary>
    UITexture[] arrImg = new UITexture[3];
    UITexture[] arrImgMask = new UITexture[3];
    GameObject[] arrLock = new GameObject[3];
    UILabel[] arrLabel = new UILabel[3];
        /// <summary>
        /// Slot order: 0 is StaminaMatch, 1 is SaiDaoSaiSi and 2 is Torphy. OnClicked maps the
        /// buttons to OpenStamina, OpenMapChallenge and OpenCupMatch in that same order, so
        /// reordering one without the other locks or labels the wrong button.
        /// </summary>
        EFuncOpen[] arrFunc = new EFuncOpen[] { EFuncOpen.StaminaMatch, EFuncOpen.SaiDaoSaiSi, EFuncOpen.Torphy };
    UILabel[] arrLabel1 = new UILabel[3];
    UILabel[] arrLabel2 = new UILabel[3];
    UILabel[] arrLabel3 = new UILabel[3];

    UILabel[] lockArrLabel1 = new UILabel[3];
    UILabel[] lockArrLabel2 = new UILabel[3];
    UILabel[] lockArrLabel3 = new UILabel[3];
    /// <summary>
    /// Base texture name per slot, in arrFunc order. OnShow appends _English when Chinese resources
    /// are not in use.
    /// </summary>
    string[] arrTexName = new string[] { "ui-beisai-anniu02-1", "ui-beisai-anniu02", "ui-beisai-anniu01" };
    PlayerAttriModel playerModel;
    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { ModelManager.GetModel<CupMatchModel>(), ModelManager.GetModel<TrackModel>(), ModelManager.GetModel<StaminaModel>() };
    }

    /// <summary>
    /// Lets each list pack clear its own components through ClearDataComponent before its reference
    /// is dropped. Most slot arrays are then set to null, so the panel keeps no references to the
    /// view objects.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        obj_center = null;
        obj_bottom = null;
        if (torphyPack != null)
        {
            torphyPack.ClearDataComponent();
            torphyPack = null;
        }
        if (trackPack != null)
        {
            trackPack.ClearDataComponent();
            trackPack = null;
        }
        if (staminaPack != null)
        {
            staminaPack.ClearDataComponent();
            staminaPack = null;
        }
        arrImg = null;
        arrLock = null;
        arrFunc = null;
        arrImgMask = null;
        arrLabel1 = null;
        arrLabel2 = null;
        arrLabel3 = null;
        lockArrLabel1 = null;
        lockArrLabel2 = null;
        lockArrLabel3 = null;
    }

    /// <summary>
    /// Finds every child once by path. The track and stamina packs are built on their own children.
    /// The Torphy pack and playTweenT both sit on adapter/bottom, so switching obj_bottom on or off
    /// shows or hides that list.
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();

        _topPack.SetModeName("InterfaceName_Maneuver");

        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        obj_center = UIUtils.FindGameObectByChild(transform, "adapter/center");
        obj_bottom = UIUtils.FindGameObectByChild(transform, "adapter/bottom");
        playTweenT = UIUtils.GetCustomComponent<UIPlayTween>(obj_bottom);
        torphyPack = new UITorphyListPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/bottom"));

        trackPack = new UITrackListPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/track"));
        staminaPack = new UIStaminaListPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/stamina"));

        for (int i = 0; i < 3; ++i)
        {
            // Each path takes the slot index as its {0} argument, so slot 1 reads Btn_Item_1. The
            // icon_lock branch holds the locked face with its own copies of the three labels.
            arrImg[i] = UIUtils.FindComponentByChild<UITexture>(transform, "adapter/center/frame/Btn_Item_{0}/img", i);
            arrLock[i] = UIUtils.FindGameObectByChild(transform, "adapter/center/frame/Btn_Item_{0}/icon_lock", i);
            arrImgMask[i] = UIUtils.FindComponentByChild<UITexture>(transform, "adapter/center/frame/Btn_Item_{0}/icon_lock/img", i);
            arrLabel[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/icon_lock/icon_tip/Label", i);
            arrLabel1[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/img/Label1", i);
            arrLabel2[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/img/Label2", i);
            arrLabel3[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/img/Label3", i);
            lockArrLabel1[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/icon_lock/img/Label1", i);
            lockArrLabel2[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/icon_lock/img/Label2", i);
            lockArrLabel3[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/frame/Btn_Item_{0}/icon_lock/img/Label3", i);
        }

        // Only the stamina pack is switched off here. The track pack is left for ShowNormal,
        // ShowTorphy or the state switch in OnShow.
        staminaPack.SetState(false);
        // The two sub-view tween players are taken from the packs' own game objects, so they must
        // be fetched after the packs are constructed.
        playTrack = UIUtils.GetCustomComponent<UIPlayTween>(trackPack.gameObject);

        playStamina = UIUtils.GetCustomComponent<UIPlayTween>(staminaPack.gameObject);

        _topPack.SetNoticeState(true);
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // For any sub-view state, the centre buttons are switched off and their group 1 tween is
        // ended before the matching Show method runs. Normal state instead goes through
        // ShowNormal, which turns the centre on and every sub-view off.
        switch (state)
        {
            case ChallengeState.normal:

                ShowNormal();
                break;
            case ChallengeState.torphy:
                {
                    UIUtils.SetActive(obj_center, false);
                    TweenUtils.End(obj_center.transform, 1, false);
                    ShowTorphy();
                }
                break;
            case ChallengeState.track:
                UIUtils.SetActive(obj_center, false);
                TweenUtils.End(obj_center.transform, 1, false);
                ShowTrack();
                break;
            case ChallengeState.stamina:
                UIUtils.SetActive(obj_center, false);
                TweenUtils.End(obj_center.transform, 1, false);
                ShowStamina();
                break;
        }

        // Runs for all three slots on every show, whatever the state, so the centre is already
        // filled when OnBack later switches it back on.
        for (int i = 0, imax = arrFunc.Length; i < imax; ++i)
        {
            Texture texture = GlobalUI.LoadUITexture(arrTexName[i] + (Language.useChinesResource ? string.Empty : "_English"));
            UIUtils.SetTexture(arrImg[i], texture);
            UIUtils.SetTexture(arrImgMask[i], texture);

            // The lock tip shows the function's display name, read from the FuncOpen table row at
            // the enum's integer value and wrapped in an NGUI colour tag.
            UIUtils.SetText(arrLabel[i], string.Format("[c6cfe0]{0}[-]", Language.ValueForKey(TableInit.FuncOpen[(int)arrFunc[i]]._sFuncName)));
            // The three text lines are built from the enum name: slot 0 gives
            // UIChallengePanel_StaminaMatch_1, _2 and _3. The locked copies get the same strings,
            // so both faces read alike.
            UIUtils.SetText(arrLabel1[i], string.Format("UIChallengePanel_{0}_1", arrFunc[i]));
            UIUtils.SetText(arrLabel2[i], string.Format("UIChallengePanel_{0}_2", arrFunc[i]));
            UIUtils.SetText(arrLabel3[i], string.Format("UIChallengePanel_{0}_3", arrFunc[i]));
            UIUtils.SetText(lockArrLabel1[i], string.Format("UIChallengePanel_{0}_1", arrFunc[i]));
            UIUtils.SetText(lockArrLabel2[i], string.Format("UIChallengePanel_{0}_2", arrFunc[i]));
            UIUtils.SetText(lockArrLabel3[i], string.Format("UIChallengePanel_{0}_3", arrFunc[i]));
        }
        // Runs after the textures and texts are set, so each slot ends with exactly one of its two
        // faces active.
        CheckLock();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Item_0":
                // Each button checks its function-open state and does nothing while locked.
                OpenStamina();
                break;
            case "Btn_Item_1":
                OpenMapChallenge();
                break;
            case "Btn_Item_2":
                OpenCupMatch();
                break;
        }
    }

    public void OpenMapChallenge()
    {
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.SaiDaoSaiSi))
        {
            ShowTrack();
        }
    }

    public void OpenCupMatch()
    {
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Torphy))
        {
            OnResult_Torphy();
        }
    }

    public void OpenStamina()
    {
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.StaminaMatch))
        {
            ShowStamina();
        }
    }

    /// <summary>
    /// In normal state, back leaves the panel through GUIManager. In a sub-view state, it sets
    /// state to normal, turns the centre on and plays uiPlayTween group 3 on it. It also plays the
    /// sub-view's own tween as group 4 and hides the sub-view only in that tween's finish callback,
    /// so the sub-view stays visible while it tweens.
    /// </summary>
    protected override void OnBack()
    {
        switch (state)
        {
            case ChallengeState.normal:
                Singleton<GUIManager>.Instance.OnBack();
                break;
            case ChallengeState.torphy:
                {
                    state = ChallengeState.normal;

                    playTweenT.AddFinish(delegate
                    {
                        UIUtils.SetActive(obj_bottom, false);
                    });
                    UIUtils.SetActive(obj_center, true);
                    // The target is set again because PlayOpenTween and PlayCloseTween point
                    // uiPlayTween at the whole panel.
                    uiPlayTween.tweenTarget = obj_center;
                    uiPlayTween.Play(3, true);
                    playTweenT.Play(4, true);
                }
                break;
            case ChallengeState.stamina:
                {
                    state = ChallengeState.normal;
                    UIUtils.SetActive(obj_center, true);
                    uiPlayTween.tweenTarget = obj_center;
                    uiPlayTween.Play(3, true);
                    playStamina.AddFinish(delegate
                    {
                        staminaPack.Hide();
                    });
                    playStamina.Play(4, true);
                }
                break;
            // Covers the track state and any other value, undoing what ShowTrack turned on.
            default:
                state = ChallengeState.normal;
                UIUtils.SetActive(obj_center, true);
                uiPlayTween.tweenTarget = obj_center;
                uiPlayTween.Play(3, true);

                playTrack.AddFinish(delegate
                {
                    UIUtils.SetActive(trackPack.gameObject, false);
                });
                playTrack.Play(4, true);
                break;
        }
    }

    /// <summary>
    /// Forwards the per-frame update to the track and Torphy lists only. The stamina list gets no
    /// update from here.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        trackPack.Update();

        torphyPack.Update();
    }

    protected override void PlayOpenTween()
    {
        // uiPlayTween is shared. The open and close tweens aim it at the whole panel, while OnBack
        // and ShowTorphy aim it at obj_center, so every use sets the target first.
        uiPlayTween.tweenTarget = gameObject;
        base.PlayOpenTween();
    }

    protected override void PlayCloseTween()
    {
        // The notice is hidden before the close tween, and OnOpenAnimFinish shows it again after
        // the panel opens.
        _topPack.HideNotice();
        uiPlayTween.tweenTarget = gameObject;
        base.PlayCloseTween();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        GuideStatic.checkOpenGuide();

        _topPack.ShowNotice();
    }

    void OnResult_challenge(ResponseBase response)
    {
        // For any error code other than success, the code's enum name is shown in an OK dialog.
        // Only on success is the track list shown.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            ShowTrack();
        }
    }

    /// <summary>
    /// ShowTorphy has just pointed uiPlayTween at obj_center, so group 2 plays on the centre
    /// buttons while the bottom list tweens in with playTweenT.
    /// </summary>
    void OnResult_Torphy()
    {
        ShowTorphy();
        uiPlayTween.Play(2, true);
    }

    /// <summary>
    /// Resets to the centre view with no tween, switching off the bottom Torphy object and both
    /// list packs. The title key is set back, since the sub-views change it.
    /// </summary>
    void ShowNormal()
    {
        state = ChallengeState.normal;
        UIUtils.SetActive(obj_center, true);
        UIUtils.SetActive(obj_bottom, false);
        trackPack.SetState(false);
        staminaPack.SetState(false);
        _topPack.SetModeName("InterfaceName_Maneuver");
    }

    /// <summary>
    /// The current view's colliders are switched off for the entry tween. The finish callback
    /// switches them back on and runs the guide check. It is added before Play so that it is in
    /// place when group 3 ends.
    /// </summary>
    void ShowTrack()
    {
        state = ChallengeState.track;
        UIUtils.SetActive(obj_center, false);
        UIUtils.SetActive(obj_bottom, false);
        trackPack.SetState(true);
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);

        playTrack.AddFinish(() =>
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            GuideStatic.checkOpenGuide();
        });

        playTrack.Play(3, true);
        trackPack.Show();
        _topPack.SetModeName("InterfaceName_Track");
    }

    /// <summary>
    /// Follows the same pattern as ShowTrack, but the pack's Show runs before the tween starts. The
    /// title key is again InterfaceName_Track.
    /// </summary>
    void ShowStamina()
    {
        state = ChallengeState.stamina;
        UIUtils.SetActive(obj_center, false);
        UIUtils.SetActive(obj_bottom, false);
        staminaPack.SetState(true);
        staminaPack.Show();
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        playStamina.AddFinish(() =>
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            GuideStatic.checkOpenGuide();
        });

        playStamina.Play(3, true);
        _topPack.SetModeName("InterfaceName_Track");
    }

    /// <summary>
    /// Unlike the other sub-views, this leaves obj_center active and does not touch the stamina
    /// pack. OnResult_Torphy then tweens the centre, and OnShow switches the centre off itself
    /// before calling this.
    /// </summary>
    void ShowTorphy()
    {
        state = ChallengeState.torphy;
        UIUtils.SetActive(obj_bottom, true);
        uiPlayTween.tweenTarget = obj_center;
        trackPack.SetState(false);
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        playTweenT.AddFinish(() =>
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        });

        playTweenT.Play(3, true);
        torphyPack.Show();
        _topPack.SetModeName("InterfaceName_Trophy");
    }

    /// <summary>
    /// For each slot, an open function hides the lock and shows the plain face, and a closed
    /// function does the reverse.
    /// </summary>
    void CheckLock()
    {
        for (int i = 0; i < arrFunc.Length; ++i)
        {
            if (GlobalUI.CheckIsFuncOpen(arrFunc[i], false))
            {
                UIUtils.SetActive(arrLock[i], false);
                UIUtils.SetActive(arrImg[i], true);
            }
            else
            {
                UIUtils.SetActive(arrLock[i], true);
                UIUtils.SetActive(arrImg[i], false);
            }
        }
    }


    /// <summary>
    /// Hides only the stamina list. State is kept, so if stamina was the last view, the next OnShow
    /// calls ShowStamina again.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        if (staminaPack != null)
        {
            staminaPack.Hide();
        }
    }
}
