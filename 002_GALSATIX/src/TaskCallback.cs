/// <summary>
/// What a GameTaskManager task does when its time comes.
/// </summary>
public delegate void TaskCallback();
