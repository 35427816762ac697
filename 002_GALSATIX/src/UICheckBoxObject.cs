using UnityEngine;

/// <summary>
/// Check box on a clickable object: a click ticks it (a box under a radio root only ticks, and
/// unticks the other boxes under that root). Each change shows checkSprite for the state and calls
/// onStateChange, with current set to the box that changed.
/// </summary>
public class UICheckBoxObject : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    /// <summary>
    /// The box whose change is being reported.
    /// </summary>
    public static UICheckBoxObject current;

    public UIWidget checkSprite;
    public Transform radioButtonRoot;
    public bool startsChecked;

    public OnStateChange onStateChange;

    private bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set { Set(value); }
    }

    void Awake()
    {
        mChecked = startsChecked;
        UIUtils.SetActive(checkSprite, mChecked);
    }

    void OnClick()
    {
        if (enabled)
        {
            isChecked = radioButtonRoot != null || !mChecked;
        }
    }

    private void Set(bool state)
    {
        if (mChecked == state)
        {
            return;
        }
        // A ticked radio box unticks the others of its root first, so their handlers run before
        // this one.
        if (state && radioButtonRoot != null)
        {
            foreach (UICheckBoxObject box in radioButtonRoot.GetComponentsInChildren<UICheckBoxObject>(true))
            {
                if (box != this)
                {
                    box.Set(false);
                }
            }
        }
        mChecked = state;
        UIUtils.SetActive(checkSprite, state);

        UICheckBoxObject prev = current;
        current = this;
        if (onStateChange != null)
        {
            onStateChange(state);
        }
        current = prev;
    }
}
