using UnityEngine;

/// <summary>
/// 此Component可以挂在任意的UI或者父控件上，
/// 使得其子控件延迟delayTime秒后再show
/// 
/// 实现思想：
/// 父控件会在Awake的时候强制让下面所有子控件隐藏，即SetActive(false)
/// delayTime大于0时在Start里初始化计时器。
/// 计时器结束的时候把下面的子控件设为SetActive(true)，show出来。
/// </summary>
public class TimerDelay : MonoBehaviour
{
    public float delayTime = 0;
    private vp_Timer.Handle _handle;

    void Awake()
    {
        // Children are hidden in Awake only when a positive delayTime will show them again.
        if (delayTime <= 0)
            return;
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (delayTime <= 0)
            return;
        _handle = new vp_Timer.Handle();
        vp_Timer.In(delayTime, () =>
        {
            for (int i = 0, imax = transform.childCount; i < imax; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }, _handle);
    }

    void OnDisable()
    {
        // The timer is cancelled on disable so children are not shown on a hidden parent;
        // re-enabling does not run Start again.
        if (_handle != null)
            _handle.Cancel();
    }
}
