/*
 * Drives a UIPlayTween on this object from the keyboard, to preview open, close and custom tween
 * groups. Awake disables every child tweener and snaps those in the group numbered like
 * Method.EaseIn to their from state. It records their position, scale, rotation and alpha in
 * parallel lists. O plays that group along with the effect objects, C plays the EaseOut-numbered
 * group, Space plays iTweenGroup in the chosen direction, and R restores the recorded state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITweenPlay : MonoBehaviour
{
    public KeyCode eOpenUI = KeyCode.O;
    public KeyCode eCloseUI = KeyCode.C;
    public KeyCode eCustomUI = KeyCode.Space;
    public int iTweenGroup = 5;
    public bool bforward = true;

    private UIPlayTween _playTween;

    /// <summary>
    /// Parallel lists: index i in each holds the saved state of _listTranf[i].
    /// </summary>
    private List<Transform> _listTranf;
    private List<Vector3> _listLocalPos;
    private List<Vector3> _listLocalScale;
    private List<Vector3> _listLocalRotation;
    private List<float> _listAlpha;

    public List<GameObject> obj_Effect_0;   //特效列表
    public float delayTime;                 //特效播放延迟时间
    public GameObject obj_effect_1;

    void Awake()
    {
        _listTranf = new List<Transform>();
        _listLocalPos = new List<Vector3>();
        _listLocalScale = new List<Vector3>();
        _listLocalRotation = new List<Vector3>();
        _listAlpha = new List<float>();

        UITweener[] arrTweeners = GetComponentsInChildren<UITweener>(true);

        if (arrTweeners != null && arrTweeners.Length > 0)
        {
            foreach (var item in arrTweeners)
            {
                item.enabled = false;
                // Only tweeners whose tweenGroup equals the integer value of Method.EaseIn are
                // reset and recorded; the rest are just disabled.
                if (item.tweenGroup == (int)UITweener.Method.EaseIn)
                {
                    UIWidget widget = null;
                    if (item is TweenPosition)
                    {
                        item.transform.localPosition = (item as TweenPosition).from;
                    }
                    else if (item is TweenScale)
                    {
                        item.transform.localScale = (item as TweenScale).from;
                    }
                    else if (item is TweenAlpha)
                    {
                        widget = item.GetComponent<UIWidget>();
                        if (widget != null)
                        {
                            widget.alpha = (item as TweenAlpha).from;
                        }
                    }
                    else if (item is TweenRotation)
                    {
                        item.transform.localEulerAngles = (item as TweenRotation).from;
                    }

                    _listTranf.Add(item.transform);
                    _listLocalPos.Add(item.transform.localPosition);
                    _listLocalScale.Add(item.transform.localScale);
                    _listLocalRotation.Add(item.transform.localEulerAngles);
                    if (widget != null)
                    {
                        _listAlpha.Add(widget.alpha);
                    }
                    else
                    {
                        // A placeholder alpha of 1 keeps the alpha list as long as the others when
                        // there is no widget.
                        _listAlpha.Add(1);
                    }
                }
            }
        }
        

        // Effect objects start hidden, and only the open key shows them.
        if (obj_Effect_0 != null)
        {
            foreach (GameObject item in obj_Effect_0)
            {
                item.SetActive(false);
            }
        }

        _playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(eOpenUI) && _playTween != null)
        {
            // The group is set before Play, so the open key runs only the tweeners in that group.
            _playTween.tweenGroup = (int)UITweener.Method.EaseIn;
            _playTween.Play(true);
            playEffect();
        }
        if (Input.GetKeyDown(eCloseUI) && _playTween != null)
        {
            _playTween.tweenGroup = (int)UITweener.Method.EaseOut;
            _playTween.Play(true);
        }
        if (Input.GetKeyDown(eCustomUI) && _playTween != null)
        {
            _playTween.tweenGroup = iTweenGroup;
            _playTween.Play(bforward);
        }

        // R puts back each recorded transform and, where a widget exists, its alpha, so the open
        // tween can replay from its start.
        if (Input.GetKeyDown(KeyCode.R))
        {
            for (int i = 0, iMax = _listTranf.Count; i < iMax; i++)
            {
                _listTranf[i].localPosition = _listLocalPos[i];
                _listTranf[i].localScale = _listLocalScale[i];
                _listTranf[i].localEulerAngles = _listLocalRotation[i];

                UIWidget widget = _listTranf[i].GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.alpha = _listAlpha[i];
                }
            }
        }
    }

    void playEffect()
    {
        if (obj_Effect_0 != null)
        {
            foreach (GameObject item in obj_Effect_0)
            {
                item.SetActive(true);
            }
        }

        // The second effect appears after delayTime seconds through Invoke by method name. With a
        // zero or negative delay it is never shown.
        if (delayTime > 0)
        {
            Invoke("playEffect2", delayTime);
        }
    }

    void playEffect2()
    {
        if (obj_effect_1 != null)
        {
            obj_effect_1.SetActive(true);
        }

    }
}
