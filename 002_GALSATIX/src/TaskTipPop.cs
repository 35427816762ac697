/*
 * Shows one task's localized description and progress in a pop-up tip, hides it after a configured
 * delay, and opens the task panel on that task when the background is clicked. Awake stores the
 * instance in the static current field, and the static Show and Hide act through it, so before any
 * instance wakes they do nothing.
 */
using UnityEngine;

public class TaskTipPop : MonoBehaviour
{

    public static TaskTipPop current;

    UILabel label;
    Table_TaskData _data;

    vp_Timer.Handle handle;
    float showTime;

    void Awake()
    {
        current = this;

        label = UIUtils.FindComponentByChild<UILabel>(this.gameObject.transform, "label");

        UIEventListener.Get(UIUtils.FindGameObectByChild(this.gameObject.transform, "bg")).onClick = goHandler;

        handle = new vp_Timer.Handle();

        // The delay is read from the constant table and floored at one second, so a configured 0
        // still keeps the tip up for 1 second.
        showTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.TaskPopShowTime);
        if (showTime < 1f)
            showTime = 1f;
    }

    public static void Hide()
    {
        if (current == null)
            return;

        UIUtils.SetActive(current.gameObject, false);
    }

    public static void Show(Table_TaskData data)
    {
        if (current == null)
            return;

        current.show(data);
    }

    private void show(Table_TaskData data)
    {

        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalTask, false))
            return;

        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TaskLevelMain, false))
            return;

        if (data == null)
            return;

        _data = data;

        GameTask _gameTask = ModelManager.GetModel<TaskManagerModel>().GetGameTask(_data._iTaskId);

        if (_gameTask == null)
            return;

        UIUtils.SetActive(this.gameObject, true);
        int current = 0;
        int goal = data._iTaskGoal;

        current = _gameTask._iCurrent;

        string key = Language.ValueForKey(data._sTaskContent).Replace("&", "\n");
        label.text = Language.ValueForKey(key, current, goal);

        // Cancelling the shared handle first makes a repeated Show restart the countdown instead
        // of leaving an earlier hide pending.
        handle.Cancel();
        vp_Timer.In(showTime, () => Hide(), handle);

        UITweener[] tweeners = this.gameObject.GetComponentsInChildren<UITweener>(true);
        int i = tweeners.Length;
        while (i-- > 0)
            tweeners[i].enabled = false;

        this.gameObject.GetCustomComponent<UIPlayTween>().Play(1, true );

    }

    void goHandler(GameObject go)
    {
        if (_data == null)
            return;

        

        // This is set before the panel changes state and opens, so the level view can find this
        // task.
        UITaskLevelPop.targetTaskId = _data._iTaskId;

        UITaskPanel.ChangeState(ETaskPanelState.Level);

        Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>();
    }

}
