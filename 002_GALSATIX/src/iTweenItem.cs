/*
 * Carries a tween ID and its callbacks; on completion it passes the ID to TweenCompleteAction and,
 * if DestroyedAfterFinish is set, destroys its own GameObject.
 */
using System;
using UnityEngine;

public class iTweenItem : MonoBehaviour
{
    public string TweenID = string.Empty;
    public bool DestroyedAfterFinish = false;
    public Action<string> TweenStartAction;
    public Action<string> TweenUpdateAction;
    public Action<string> TweenCompleteAction;

    public void ClearAllActions()
    {
        TweenStartAction = null;
        TweenUpdateAction = null;
        TweenCompleteAction = null;
    }

    private void OnTweenStart()
    {
        Debug.Log("OnTweenStart");
    }

    private void OnTweenUpdate()
    {

    }

    private void OnTweenComplete()
    {
        Debug.Log("OnTweenComplete = ");
        if (TweenCompleteAction != null)
            TweenCompleteAction(TweenID);

        if (DestroyedAfterFinish)
            Utils.SafeDestroyGameObject(this.gameObject);
    }

    /// <summary>
    /// Clearing the actions on destroy drops the delegate references the component held.
    /// </summary>
    public void OnDestroy()
    {
        ClearAllActions();
    }
}
