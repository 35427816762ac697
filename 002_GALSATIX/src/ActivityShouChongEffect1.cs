/*
 * Returns 0.5 only when the ShouChong activity reports its children finished and the first child
 * of the ShouChongEffect1 activity is Open; every other case gives 1.
 */
using UnityEngine;
/// <summary>
/// 首充效果,受首充活动影响
/// </summary>
public class ActivityShouChongEffect1 : TimeBuffEffect
{
    public override float GetScale(TimeBuffEffectTarget target)
    {
        var shouChong = ModelManager.GetModel<ActivityModel>().GetActivity(ViewStyle.ShouChong);
        if (shouChong != null && shouChong.IsChildFinish())
        {
            var info = ModelManager.GetModel<ActivityModel>().GetActivity(ViewStyle.ShouChongEffect1);
            if (info == null)
            {
                return 1f;
            }
            if (info.listChildId.Count == 0)
            {
                return 1f;
            }
            // Only the first child id decides the result, and an empty child list or missing data
            // gives 1.
            var data = ModelManager.GetModel<ActivityModel>().GetData(info.listChildId[0]);
            if (data == null)
            {
                return 1f;
            }
            if (data.status == ActivityStatus.Open)
            {
                return 0.5f;
            }
        }
        else
        {
            return 1f;
        }
        return 1f;
    }
}
