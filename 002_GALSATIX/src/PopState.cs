/// <summary>
/// UIPlayTween groups of the race top pack speed animation: the air bomb hit or missed.
/// </summary>
public enum PopState
{
    KongQiDanYes = 1,   //空气弹命中
    KongQiDanNo = 2,    //空气弹未命中
}
