/*
 * Gates an activity on conditions read from an id-to-value map. ActivityConditions wraps each pair
 * in an ActivityCondition and reports the first one that fails, and the caller can then call
 * ShowMsg on that condition to explain why. Each check reads live state from PlayerAttriModel or
 * ActivityModel through ModelManager, so results follow those models and nothing is cached here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动条件
/// </summary>
public class ActivityConditions {
    /// <summary>检测顺序是反向的</summary>
    private List<ActivityCondition> list;

    /// <summary>
    /// A null map leaves the list empty, so Check then returns null and the activity counts as
    /// allowed.
    /// </summary>
    public ActivityConditions(Dictionary<int, int> map) {
        list = new List<ActivityCondition>();
        if (map == null) return;
        foreach (var pair in map) {
            list.Add(new ActivityCondition(pair.Key, pair.Value));
        }
    }

    /// <summary>
    /// 检测
    /// </summary>
    /// <returns>第一个错误的条件</returns>
    public ActivityCondition Check() {
        // Walks from the last added condition back to the first, so when several fail the one
        // reported is the latest added; null means every condition passed.
        int i = list.Count;
        while (i-- > 0) {
            var c = list[i];
            if (!c.Check()) {
                return c;
            }
        }
        return null;
    }
}


/// <summary>
/// 活动条件
/// </summary>
public class ActivityCondition {
    /// <summary>全部满足</summary>
    const int all = 0;
    /// <summary>活动状态 value=activityId</summary>
    const int activityOpen = 1;
    /// <summary>VIP等级 value=vipLevel</summary>
    const int vipLevel = 2;
    /// <summary>主角等级 value=level</summary>
    const int level = 3;
    /// <summary>同类型活动 value=logic</summary>
    const int activityLogic = 4;

    public int id;
    public int value;

    public ActivityCondition(int id, int value) {
        this.id = id;
        this.value = value;
    }

    /// <summary>
    /// Id 0 and any id not handled below fall through to the final return, so they pass.
    /// </summary>
    public bool Check() {
        switch (id) {
            // VIP and level pass when the player's value is at least value; for example, value 3
            // passes at 3 and fails at 2.
            case vipLevel:
                return ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel() >= value;

            case level:
                return ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade() >= value;

            case activityOpen:
                // A missing activity fails, and Finish counts as satisfied as well as Open.
                var data = ModelManager.GetModel<ActivityModel>().GetData(value);
                if (data == null) return false;
                return data.status == ActivityStatus.Open || data.status == ActivityStatus.Finish;

            case activityLogic:
                var model = ModelManager.GetModel<ActivityModel>();
                // Fails when no activity has this logic id, or when any one of them is Delete or
                // TimesOut; for example, two matches with one TimesOut fail.
                var list = model.GetActivityByLogicId(value);
                int i = list.Count;
                if (i < 1) {
                    return false;
                }

                    while (i-- > 0) {
                    if (list[i].status == ActivityStatus.Delete || list[i].status == ActivityStatus.TimesOut) {
                        return false;
                    }
                }
                    return true;

            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// VIP opens an OK/Cancel dialog whose OK opens the pay panel, and level shows an OK dialog
    /// with the required level. activityOpen offers a jump to the activity's group view, while
    /// activityLogic, 0 and unknown ids show nothing.
    /// </summary>
    public void ShowMsg() {
        switch (id) {
            case vipLevel:
                UIPublicManager.OpenDialogOKAndCancel(
                    () =>
                    {
                        Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                    }, null, EDialog2.Normal, Language.ValueForKey("VIP_tip_curLevelNotEnough"), Language.ValueForKey("activity_73", value));
                break;

            case level:
                UIPublicManager.OpenDialogOK(Language.ValueForKey("activity_74", value));
                break;

            case activityOpen:
                var activityData = ModelManager.GetModel<ActivityModel>().GetData(this.value);
                // Logs and returns without a dialog when the activity has no data, the same case
                // in which Check returns false.
                if (activityData == null) {
                    CAppLogPrint.ErrorFormat("活动数据不存在:{0}", value);
                    return;
                }

                var groupData = TableInit.activityLimitOpen[activityData.tableData.groupId];
                UIPublicManager.OpenDialogOKAndCancel(() => {
                    UIRedirect.OnRedirectByETaskGoType(ETaskGoType.ActivityView, activityData.tableData.groupId);
                }, null, EDialog2.Normal, "activity_97", Language.ValueForKey("activity_75", Language.ValueForKey(activityData.tableData.sName), string.Empty));
                break;

            case activityLogic:

            case all:
            default:
                break;
        }
    }
}
