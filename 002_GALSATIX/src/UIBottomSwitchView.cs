/*
 * A bottom bar with previous and next buttons that slides from mFromPos to mToPos over 0.2 seconds
 * when enabled or shown, and slides back when disabled or hidden. Each opening clears both button
 * labels, and callers attach or detach click handlers through ChangeClickEventListeners.
 */
using UnityEngine;

public class UIBottomSwitchView : MonoBehaviour
{
    //改变语言后，必须重写的数据
    //mPreLabel
    //mNextLabel

    UIButton mPreBtn;
    UIButton mNextBtn;

    UILabel mPreLabel;
    UILabel mNextLabel;

    /// <summary>
    /// Local positions; as public fields they can be changed in the inspector.
    /// </summary>
    public Vector3 mFromPos = new Vector3(0, -120, 0);
    public Vector3 mToPos = new Vector3(0, 0, 0);
    void Awake()
    {
        mPreBtn = Utils.FindComponentInChildren<UIButton>(this.transform, "Btn_Pre_Btn");
        mNextBtn = Utils.FindComponentInChildren<UIButton>(this.transform, "Btn_Next_Btn");

        mPreLabel = Utils.FindComponentInChildren<UILabel>(this.transform, "Btn_Pre_Btn/Label");
        mNextLabel = Utils.FindComponentInChildren<UILabel>(this.transform, "Btn_Next_Btn/Label");

    }

    public void OnEnable()
    {
        
        PlayOpenTween();
        InitLauguage();
    }

    public void OnDisable()
    {
        PlayCloseTween();
    }

    public void Show()
    {
        PlayOpenTween();
        InitLauguage();
    }

    public void Hide()
    {
        PlayCloseTween();
    }

    //更新数据
    void InitLauguage()
    {
        // Both labels are set to the empty string each time the bar opens.
        UIUtils.SetData(mPreLabel, string.Empty);
        UIUtils.SetData(mNextLabel, string.Empty);

    }

    void PlayOpenTween()
    {

            // Snaps to the hidden position first, so the slide always starts from mFromPos even if
            // a close tween was still running.
            this.gameObject.transform.localPosition = mFromPos;
            InitLauguage();
            UIUtils.BeginTweenPosition(this.gameObject, 0.2f, mFromPos, mToPos);
    }

    /// <summary>
    /// To detach, pass the same delegates with isAdd false; a button that was not found is skipped.
    /// </summary>
    public void ChangeClickEventListeners(UIEventListener.VoidDelegate preEL, UIEventListener.VoidDelegate nextEL, bool isAdd = true)
    {
        if (null != mPreBtn)
        {
            if (isAdd)
            {
                UIEventListener.Get(mPreBtn.gameObject).onClick += preEL;

            }
            else
            {
                UIEventListener.Get(mPreBtn.gameObject).onClick -= preEL;

            }
        }

        if (null != mNextBtn)
        {
            if (isAdd)
            {
                UIEventListener.Get(mNextBtn.gameObject).onClick += nextEL;
            }
            else
            {
                UIEventListener.Get(mNextBtn.gameObject).onClick -= nextEL;
            }
        }

    }

    void PlayCloseTween()
    {
        // The close tween starts from mToPos, not from the current position.
        UIUtils.BeginTweenPosition(this.gameObject, 0.2f, mToPos, mFromPos);
    }

}
