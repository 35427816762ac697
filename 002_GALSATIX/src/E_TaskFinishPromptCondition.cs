/// <summary>
/// Value of a task's prompt condition column that shows no finish prompt.
/// </summary>
public enum E_TaskFinishPromptCondition
{
    Task_Finish_Condition = 1,
}
