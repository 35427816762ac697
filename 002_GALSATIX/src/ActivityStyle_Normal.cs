/// <summary>
/// Keeps all base activity behavior and only forwards the table id.
/// </summary>
public class ActivityStyle_Normal : ActivityStyleBase
{
    public ActivityStyle_Normal(int iTableId)
        : base(iTableId)
    {
    }

}
