using UnityEngine;

/// <summary>
/// Base for car effects: Play turns the object on or restarts it, Stop turns it off, and subclasses
/// hook the virtual steps.
/// </summary>
public class XEffectObject : MonoBehaviour {
    protected Transform mTransform;
    protected GameObject mGameObject;

    protected CarControl mCarControl;
    protected ECarEffect mCarEffect;
    protected vp_Timer.Handle _handle;
    /// <summary>
    /// When false, Stop leaves the object active so a subclass can fade it out and turn it off
    /// itself.
    /// </summary>
    protected bool bBaseClose = true;

    void Awake()
    {
        mTransform = transform;
        mGameObject = gameObject;
        OnAwake();
    }

    protected virtual void OnAwake() { }

    /// <summary>
    /// 开始播放特效
    /// </summary>
    protected virtual void PlayEffect() { }

    /// <summary>
    ///关闭所载特效对象
    /// </summary>
    protected virtual void CloseEffect()
    { 
        
    }

    /// <summary>
    ///重新执行特效中的播放计时
    /// </summary>
    protected virtual void RePlayEffect()
    {

    }

    /// <summary>
    /// 启动
    /// </summary>
    public virtual void Play()
    {
        // An effect inactive since its creation has not cached the references yet; they are cached
        // here and it plays.
        if (mGameObject == null)
        {
            mGameObject = gameObject;
            mTransform = transform;
        }
        // An already active effect is restarted instead of being activated again.
        if (mGameObject.activeSelf)
        {
            RePlayEffect();
        }
        else
        {
            mGameObject.SetActive(true);
            PlayEffect();
        }
    }
    /// <summary>
    /// 启动
    /// </summary>
    /// <param name="vPos"></param>
    public virtual void Play(Vector3 vPos)
    {
        // An effect inactive since its creation plays too; Awake caches the rest on activation.
        if (mGameObject == null) mGameObject = gameObject;
        if (mGameObject.activeSelf)
        {
            mGameObject.transform.position = vPos;
            RePlayEffect();
        }
        else
        {
            mGameObject.SetActive(true);
            // The position is set after activation and before PlayEffect, so the effect starts at
            // the new spot.
            mGameObject.transform.position = vPos;
            PlayEffect();
        }
    }

    /// <summary>
    ///关闭所载特效对象
    /// </summary>
    public virtual void Stop() {
        if (mGameObject == null) return;
        if (mGameObject.activeSelf==false) return;
        // CloseEffect runs even when the base does not turn the object off.
        if (bBaseClose)
        {
            mGameObject.SetActive(false);
        }
        CloseEffect();
    }

    /// <summary>
    /// 设置Car控制组件
    /// </summary>
    /// <param name="control"></param>
    public void SetCarControl(CarControl control) {
        mCarControl = control;
    }

    /// <summary>
    /// 设置真正需要播放的特效
    /// </summary>
    /// <param name="effect"></param>
    public virtual void SetCarEffect(ECarEffect effect)
    {
        mCarEffect = effect;
    }

    public virtual void destory()
    {
        // Destroys the cached object, which is this component's own GameObject.
        Destroy(mGameObject);
    }

}
