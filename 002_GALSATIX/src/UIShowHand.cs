/*
 * Shows a hand panel over this object when a static request names its type. Enabling schedules
 * startShow after 0.2 seconds on vp_Timer. If the shared currentType equals this component's type,
 * startShow clears it and queues showHand to run after the current panel's opening animation.
 * showHand builds the hierarchy path of a child GameObject named "clone" and opens UIHandPanel
 * with that path. OnDisable cancels the pending timer, and _show keeps repeated enables from
 * scheduling twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShowHand : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; the first instance whose startShow sees a matching type consumes
    /// the request by clearing it.
    /// </summary>
    static public string currentType = string.Empty;
    public string type = string.Empty;
    public int delay = 1;

    vp_Timer.Handle _handler;
    bool _show;
    GameObject _clone;
    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        if (_show)
            return;

        if (_handler == null)
            _handler = new vp_Timer.Handle();

        if (_clone == null)
        {
            // The child sits at this object's local origin, so its path points the hand panel at
            // this object's position.
            _clone = new GameObject("clone");
            _clone.transform.parent = this.transform;
            _clone.transform.localPosition = Vector3.zero;
        }

        _show = true;
        vp_Timer.In(0.2f, startShow, _handler);
    }

    void OnDisable()
    {
        if (!_show)
            return;

        if (_handler == null)
            return;

        _handler.Cancel();
        _show = false;
    }

    void startShow()
    {
        if (currentType == string.Empty)
            return;

        if (currentType == type)
        {
            currentType = string.Empty;

            Singleton<GUIManager>.Instance.GetCurPanel().AddOnOpenAnimFinishAction(showHand);
        }
    }


    void showHand()
    {
        // Runs later than startShow, so it checks again that the object is still active and not
        // disabled in the meantime.
        if (!gameObject.activeSelf)
            return;

        if (!_show)
            return;

        List<string> names = new List<string>();

        // Collects names from the clone upwards, stopping after "UI Root" or at the scene root.
        // Example: clone under Button under Panel under UI Root gives [clone, Button, Panel, UI
        // Root], which the loop below reverses into "UI Root/Panel/Button/clone".
        for (Transform node = _clone.transform; node != null; node = node.parent)
        {
            names.Add(node.gameObject.name);
            if (node.gameObject.name == "UI Root")
                break;
        }

        int begin = names.Count;
        string path = string.Empty;
        while (begin-- > 0)
        {
            path += names[begin];
            if (begin > 0)
                path += "/";
        }

        Singleton<GUIManager>.Instance.ShowPanel<UIHandPanel>(path);
    }
}
