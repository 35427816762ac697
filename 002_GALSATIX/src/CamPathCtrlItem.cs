/*
 * Plays a list of camera path clips one after another on the in-game main camera. PlayOneClip
 * activates and anchors a clip's path object, starts its CameraPathAnimator and launches
 * PlayCameraAlpha on CamPathManager. That coroutine waits out the clip, posts an End event,
 * advances _playingIndex and calls PlayOneClip again, so the coroutine chain is the playback loop.
 * AllFinish fires when a non-looping list runs out or a clip cannot be resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Resource;
using UnityEngine;

public class CamPathCtrlItem
{
    private CameraAlpha _camAlhpa;
    private Transform _movingTransform;
    private Transform _lookAtTarget;
    private bool _isLoop;
    [SerializeField]
    private int _playingIndex;
    private CameraPathAnimator.orientationModes _orientationMode = CameraPathAnimator.orientationModes.none;
    private List<CameraPathItem> _camPathList = new List<CameraPathItem>();
    private eCamPathType _camPathType = eCamPathType.Max;
    private CameraPathAnimator _crtCameraPathAni;

    public Transform LookAtTarget
    {
        get { return _lookAtTarget; }
        set { _lookAtTarget = value; }
    }

    public bool IsLoop
    {
        get { return _isLoop; }
        set { _isLoop = value; }
    }

    public int PlayingIndex
    {
        get { return _playingIndex; }
        set { _playingIndex = value; }
    }

    public Action AllFinish;

    /// <summary>
    /// Ensures the camera has a CameraAlpha component and leaves it disabled. Only scenery paths
    /// loop; countdown paths and any other type keep _isLoop false.
    /// </summary>
    public CamPathCtrlItem(eCamPathType camPath, List<CameraPathItem> cpList, CameraPathAnimator.orientationModes oriMode)
    {
        _movingTransform = SingletonManagers.InGameMainCamera.transform;
        _camPathType = camPath;
        _camPathList.AddRange(cpList);
        _orientationMode = oriMode;
        _camAlhpa = Utils.AddComponentIfNotExist<CameraAlpha>(_movingTransform);
        Utils.SetComponentEnable(_camAlhpa, false);

        switch (camPath)
        {
            case eCamPathType.SceneryCamPath:
                _isLoop = true;
                break;
            case eCamPathType.CountDownCamPath:
                _isLoop = false;
                break;
        }
    }

    #region Public Methods

    public void Play(Action finishAction)
    {
        // The handler is added, not replaced, so each Play call leaves earlier handlers
        // subscribed, and all of them run on finish.
        AllFinish += finishAction;
        if (Utils.IsListNullOrEmpty<CameraPathItem>(_camPathList))
        {
            AllAniFinishEvent();
            return;
        }
        _playingIndex = 0;
        PlayOneClip();
    }

    #endregion

    #region Private Methods

    public void PlayOneClip()
    {
        // Running off the end either finishes the list (non-looping) or wraps to index 0
        // (looping), so a looping list repeats until Stop or a failed clip lookup ends it.
        if (_camPathList.Count == _playingIndex)
        {
            if (!_isLoop)
            {
                AllAniFinishEvent();
                return;
            }
            _playingIndex = 0;
        }
        //Attache to pos
        var attacheTar = _camPathList[_playingIndex];
        if (null == attacheTar)
        {
            AllAniFinishEvent();
            return;
        }
        if (!CamPathManager.Instance.CameraPathInGameScene.ContainsKey(attacheTar.strCamPathPrefab))
        {
            AllAniFinishEvent();
            return;
        }
        var attacheObj = CamPathManager.Instance.CameraPathInGameScene[attacheTar.strCamPathPrefab];
        // If the scene entry exists but holds null, nothing starts and AllFinish is not raised,
        // which leaves playback idle.
        if (null != attacheObj)
        {
            //Active camPathObj
            attacheObj.SetActive(true);
            Transform attacheTransform = null;
            //Use in card show with "AnchorPointName"
            if ((int)_camPathType == 0)
            {
                attacheTransform = Utils.FindTransform(attacheTar.AnchorPointName);
            }
            //Use in count down anim play whith "lookAtTransform"
            else if (_camPathType == eCamPathType.CountDownCamPath)
            {
                attacheTransform = _lookAtTarget;
            }

            if (null == attacheTransform)
            {
                throw new Exception("Attached Transform is null!");
            }

            //重置位置、旋转
            attacheObj.transform.position = attacheTransform.position;
            attacheObj.transform.rotation = Quaternion.identity;
            
            _crtCameraPathAni = Utils.GetComponent<CameraPathAnimator>(attacheObj);
            if (null == _crtCameraPathAni)
            {
                throw new Exception("CameraPathAnimator is null!");
            }
            //Set cam init data
            CamPathManager.SetCamAnimatorInitData(_camPathType == eCamPathType.CountDownCamPath, _crtCameraPathAni, _movingTransform, false, CameraPathAnimator.animationModes.once, _orientationMode);
            if (null != _lookAtTarget)
            {
                _crtCameraPathAni.orientationTarget = _lookAtTarget;
                _crtCameraPathAni.EularAngle = _lookAtTarget.eulerAngles;
            }
            _crtCameraPathAni.enabled = true;

            // Countdown clips run at speed 1.0 regardless of the item's MoveSpeed.
            CamPathManager.StartCamAnimator(_crtCameraPathAni, _camPathType == eCamPathType.CountDownCamPath ? 1.0f : attacheTar.MoveSpeed);

            CamPathManager.Instance.StartCoroutine(PlayCameraAlpha(_crtCameraPathAni.animationTime, attacheTar, _crtCameraPathAni));
            SendEvent(eCamPathEventType.Start);
        }
    }

    public IEnumerator PlayCameraAlpha(float totalTime,CameraPathItem cpItem ,CameraPathAnimator camAni)
    {
        // fadeOutTime is the moment the fade-back starts, measured from the clip's start, so the
        // two waits add up to totalTime. Example: totalTime 5 with fractions 0.2 and 0.8 gives a 1
        // s fade from 0 to 1, a 4 s wait, a 1 s fade from 1 to 0 and a 1 s wait.
        float fadeInTime = cpItem.FadeInNormalizedTime * totalTime;
        float fadeOutTime = cpItem.FadeOutNormalizedTime * totalTime;
        float fadeCostTime = totalTime - fadeOutTime;
        ShowCountUI();
        CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(0f, 1f, fadeInTime, null);
        yield return new WaitForSeconds(fadeOutTime);
        CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(1f, 0f, fadeCostTime, null);
        yield return new WaitForSeconds(fadeCostTime);
        // The End event reports the index of the clip that just finished, because the increment
        // comes after it.
        SendEvent(eCamPathEventType.End);
        _playingIndex++;
        if (camAni != null)
        {
            camAni.Stop();
            UIUtils.SetActive(camAni, false);
        }
        PlayOneClip();
    }

    public void ShowCountUI()
    {
        // Remaining clips = count − index, and the UI shows only when 1 ≤ remaining ≤
        // CountDownCount. With 5 clips and CountDownCount 3, indices 0 and 1 show nothing, index 2
        // shows 3 and index 4 shows 1.
        if (_camPathType == eCamPathType.CountDownCamPath && (_camPathList.Count - _playingIndex) >= 1 && _camPathList.Count - _playingIndex <= CamPathManager.CountDownCount)
        {
            ControlManager.GetControl<InGamingControl>().SetCountDownUI(true, _camPathList.Count - _playingIndex);
        }
    }

    public void Stop()
    {
        if (null == _crtCameraPathAni)
        {
            return;
        }
        _crtCameraPathAni.Stop();
        _crtCameraPathAni.gameObject.SetActive(false);
        // Stops every coroutine on CamPathManager, not just this item's, which keeps
        // PlayCameraAlpha from moving on to the next clip; AllFinish is not raised.
        CamPathManager.Instance.StopAllCoroutines();
    }

    private void AllAniFinishEvent()
    {
        if (AllFinish != null)
        {
            AllFinish();
        }
    }

    private void SendEvent(eCamPathEventType type)
    {
        CamPathEvent pathEvent = new CamPathEvent();
        pathEvent.CamPathType = _camPathType;
        pathEvent.EventType = type;
        pathEvent.PlayingIndex = _playingIndex;
        // True only at the final list position; on a looping list this happens again on each lap.
        pathEvent.IsLastOne = _playingIndex == (_camPathList.Count - 1);
        EventManager.PostEvent(eEventDefine.EventType_CameraPath, pathEvent);
    }

   #endregion
}
