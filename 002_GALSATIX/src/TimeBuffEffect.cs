/*
 * Combines per-frame time scale factors for targets. The two-argument constructor pairs a target
 * with an inner effect and adds the pair to a static list shared by every instance. GetEffectScale
 * multiplies the scales of the registered pairs whose target matches, and each pair's GetScale
 * forwards to its inner effect or returns 1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 时间增益的效果
/// 尽量提供接口给时间增益来操作
/// 比如延迟，按键，触控事件等等
/// 包括了所有对目标的实际操作
/// 为时间增益提供巨大的扩展性
/// </summary>
public class TimeBuffEffect
{
    /// <summary>
    /// 将一个具体的效果作用于目标，并登记到全部效果列表中
    /// 相同 key 的效果只能登记一个
    /// </summary>
    public TimeBuffEffect(TimeBuffEffectTarget target, TimeBuffEffect effect)
    {
        this.target = target;
        this.effect = effect;

        // Only inner-effect keys are compared, not targets. An effect with the same key is logged
        // and left out even when it is for another target, and the new wrapper is then never
        // consulted.
        for (int i = _all.Count; i-- > 0; )
        {
            if (effect.key == _all[i].effect.key)
            {
                CAppLogPrint.ErrorFormat("添加了重复的类型");
                return;
            }
        }
        _all.Add(this);
    }

    /// <summary>
    /// 不推荐直接使用此构造函数
    /// </summary>
    public TimeBuffEffect()
    {
        // The key is the runtime type name, so each subclass type can be registered once.
        key = this.GetType().Name;
    }

    private TimeBuffEffectTarget target;

    /// <summary>
    /// 具体的效果
    /// </summary>
    private TimeBuffEffect effect;

    /// <summary>
    /// 效果的类型名，相同 key 值的效果只能登记一个
    /// </summary>
    private string key;

    /// <summary>
    /// 获取每一帧的时间缩放值
    /// </summary>
    virtual public float GetScale(TimeBuffEffectTarget target)
    {
        if (effect != null)
            return effect.GetScale(target);
        return 1;
    }

    private static List<TimeBuffEffect> _all = new List<TimeBuffEffect>();

    /// <summary>
    /// 获取效果的缩放
    /// </summary>
    static public float GetEffectScale(TimeBuffEffectTarget target)
    {
        float scale = 1;
        for (int i = _all.Count; i-- > 0; )
        {
            TimeBuffEffect effect = _all[i];
            if (effect.target == target)
            {
                // Scales multiply, so registered scales of 0.5 and 2 for one target give 1. With
                // no match the result stays 1.
                scale *= effect.GetScale(target);
            }
        }
        return scale;
    }
}
