/*
 * Gives the scale factor of the second month-card buff. While the first activity with logic id 104
 * is Open or Finish, the factor comes from the ActivityMonthCard2 constant map, keyed by the
 * target's int value.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 月卡2效果
/// </summary>
public class ActivityMonthCard2 : TimeBuffEffect
{
    public override float GetScale(TimeBuffEffectTarget target)
    {
        var list = ModelManager.GetModel<ActivityModel>().GetActivityByLogicId(104);
        if (list == null)
        {
            return 1;
        }
        // With no such activity the scale is 1, and when the activity is closed or no key matches,
        // the base class decides.
        if (list.Count < 1)
        {
            return 1f;
        }
        var activityData = list[0];
        if (activityData.status != ActivityStatus.Open && activityData.status != ActivityStatus.Finish)
        {
            return base.GetScale(target);
        }
        Dictionary<int, float> kvs = TableInit.ConstantData.GetMapById<int, float>(EConstant_ID.ActivityMonthCard2);
        foreach (var v in kvs)
        {
            if (v.Key == (int)target)
            {
                return v.Value;
            }
        }
        return base.GetScale(target);
    }
}
