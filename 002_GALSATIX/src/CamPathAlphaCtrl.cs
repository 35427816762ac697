/*
 * Drives a CameraAlpha fade timed to a camera path animation. PlayCameraAlphaAni stores the
 * inputs, enables the component and zeroes the clock, and Update then advances elapsed time each
 * frame. Alpha falls from 1 to 0 over the fade-in fraction, stays 0 mid-path and rises back to 1
 * after the fade-out fraction. Past the animation time the component is disabled and FinishAction
 * runs.
 */
using System;
using UnityEngine;

public class CamPathAlphaCtrl : MonoBehaviour
{
    private CameraAlpha mCamAlpha;
    private CameraPathAnimator mCamPathAni;

    private float mFadeInNorTime;
    private float mFadeOutNorTime;
    //统计累计时间， 用于中间做色块渐现渐隐
    private float mPastTime;
    private bool mStartAlphaAni;
    private eCamPathType CamPathType = eCamPathType.Max;
    private int mCntNum;

    public Action FinishAction;

    private void Update()
    {
        // A fade-in fraction near 0 or a fade-out fraction near 1 would make one of the divisors
        // below zero, so in that case Update does nothing.
        if (!mStartAlphaAni || null == mCamAlpha || null == mCamPathAni || mFadeInNorTime < 1e-06f || mFadeOutNorTime > 0.999999f)
        {
            return;
        }

        if (mPastTime > mCamPathAni.animationTime)
        {
            Utils.SetComponentEnable(mCamAlpha, false);
            mStartAlphaAni = false;
            if (FinishAction != null)
            {
                FinishAction();
            }
            return;
        }
        mPastTime += Time.deltaTime;
        // Example with animationTime 4, fade-in 0.25 and fade-out 0.75: from 0 to 1 s alpha falls
        // from 1 to 0 (0.5 at 0.5 s), from 1 to 3 s it stays 0, and from 3 to 4 s it rises to 1
        // (0.5 at 3.5 s).
        if (mPastTime >=0 && mPastTime <= mCamPathAni.animationTime * mFadeInNorTime)
        {
            float fadeProgress = mPastTime / (mCamPathAni.animationTime * mFadeInNorTime);
            mCamAlpha.Alpha = Mathf.Lerp(1, 0, fadeProgress);
            ControlManager.GetControl<InGamingControl>().SetCountDownUI(false, mCntNum);
        } 
        else if (mPastTime >= mCamPathAni.animationTime * mFadeOutNorTime)
        {
            float fadeProgress = (mPastTime - mCamPathAni.animationTime * mFadeOutNorTime) / (mCamPathAni.animationTime * (1 - mFadeOutNorTime));
            mCamAlpha.Alpha = Mathf.Lerp(0, 1, fadeProgress);
            ControlManager.GetControl<InGamingControl>().SetCountDownUI(false, mCntNum);
        }
        else
        {
            mCamAlpha.Alpha = 0;
            ControlManager.GetControl<InGamingControl>().SetCountDownUI(eCamPathType.CountDownCamPath == CamPathType, mCntNum);
        }
    }

    public void PlayCameraAlphaAni(CameraPathAnimator camPathAni, CameraAlpha camAlpha, eCamPathType cpType, float fadeInNorTime, float fadeOutNorTime, int cntNum)
    {
        mCamPathAni = camPathAni;
        mCamAlpha = camAlpha;
        CamPathType = cpType;
        mFadeInNorTime = fadeInNorTime;
        mFadeOutNorTime = fadeOutNorTime;
        mCntNum = cntNum;
        Utils.SetComponentEnable(mCamAlpha, true);
        mPastTime = 0;
        mStartAlphaAni = true;
    }

    public void PlayBlackScreenEffect(CameraAlpha camAlhpa,float blackTime,Action<CameraAlpha> action)
    {
    }
}
