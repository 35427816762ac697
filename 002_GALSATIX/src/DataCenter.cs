/// <summary>
/// Shortcuts to the models that screens read their data from.
/// </summary>
public static class DataCenter
{
    public static ActivityModel activityDataModel
    {
        get { return ModelManager.GetModel<ActivityModel>(); }
    }
}
