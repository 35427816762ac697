/*
 * Relays each ShowEffectFinishEvent clip name to the PlayingShowEffectFinishAction subscriber, if
 * one is set, and drops that subscriber on destroy.
 */
using UnityEngine;
using System;

public class CarDisplayEventRecv : MonoBehaviour {

    public Action<string> PlayingShowEffectFinishAction;

    public void ShowEffectFinishEvent(string clipName)
    {
        if(PlayingShowEffectFinishAction != null)
            PlayingShowEffectFinishAction(clipName);
    }

    public void OnDestroy()
{
    PlayingShowEffectFinishAction = null;
}
}
