/*
 * One pooled stunt notification entry owned by a UIFightStuntPack. Show sets its icon, title and
 * value text and plays tween group 5. Each MoveNext slides it 60 units down and counts the move.
 * CloseTween plays group 6, and when that finishes OnDelete resets the count and hands the entry
 * back to the owner's pool.
 */
using UnityEngine;
/// <summary>
/// 特技动画小组件
/// </summary>
public class UIFightStuntAnimPack : ComponentBase
{
    #region 参数和对象
    private UISprite icon_flag;
    private UILabel label_title;
    private UILabel label_distance;
    //下一个特技需要移动的距离（包括局部strechwlidget高度）
    private float fNextMoveDistance;

    /// <summary>
    /// Number of slides since the entry was last returned to the pool; the owner sorts and chooses
    /// moves by this count.
    /// </summary>
    public int iMoveCount
    {
        get;
        private set;
    }
    /// <summary>
    /// Stunt type currently shown; the owner's dictionary uses it as the key.
    /// </summary>
    public ECarControlType _eType
    {
        get;
        private set;
    }

    private UIPlayTween playTween;
    private UIFightStuntPack stunkPack;
    #endregion
    #region 构造
    public UIFightStuntAnimPack(Transform tranf, UIFightStuntPack pack)
        : base(tranf)
    {
        this.stunkPack = pack;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_flag = null;
        label_title = null;
        label_distance = null;
        stunkPack = null;

        playTween = null;
    }

    protected override void OnInit()
    {
        icon_flag = UIUtils.FindComponentByChild<UISprite>(transform, "anim/icon");
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "anim/label_name");
        label_distance = UIUtils.FindComponentByChild<UILabel>(transform, "anim/label_num");
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        iMoveCount = 0;
        // Each MoveNext shifts the entry by this amount on the y axis.
        fNextMoveDistance = -60f;
    }

    public void Show(string value, ECarControlType type)
    {
        _eType = type;

        // FreeHit uses icon 10; every other type uses its numeric enum value, so a value of 3
        // gives gaming-stateicon_3.
        int index = type == ECarControlType.eCarControl_FreeHit ? 10 : (int)type;

        UIUtils.SetSprite(icon_flag, string.Format("gaming-stateicon_{0}", index),true);
        UIUtils.SetText(label_title, type.ToString());
        UIUtils.SetText(label_distance, value);
        // Group 5 is the entry animation; CloseTween uses group 6 for the exit.
        playTween.tweenGroup = 5;
        playTween.Play(true);
    }

    public void MoveNext()
    {
        iMoveCount ++;
        // Tweens over 0.2 s from the current position, so repeated calls add up: after two moves
        // the entry sits 120 units lower.
        TweenPosition.Begin(gameObject, 0.2f, this.transform.localPosition + new Vector3(0, fNextMoveDistance));
    }

    public void CloseTween()
    {
        if (playTween != null)
        {
            playTween.Play(6, true);
            // OnDelete runs after the exit tween, so the entry stays visible until it has
            // finished.
            playTween.AddFinish(OnDelete);
        }
    }
    public void UpdateDistance(string distance)
    {
        UIUtils.SetText(label_distance, distance);
    }
    public void OnDelete()
    {
        iMoveCount = 0;
        stunkPack.Relesae(this);
    }
    #endregion
}
