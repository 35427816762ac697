/*
 * Stops the effect automatically delayStopTime after each fresh play, and cancels that pending
 * timer when the effect is destroyed.
 */
using UnityEngine;

public class XEffect_Normal : XEffectObject
{
    public float delayStopTime = 1;
    protected override void PlayEffect()
    {
        base.PlayEffect();
        _handle = GlobalUI.OpenTimer(delayStopTime, Stop);
    }

    public override void destory()
    {
        base.destory();
        if (_handle != null)
        {
            _handle.Cancel();
        }
    }
}
