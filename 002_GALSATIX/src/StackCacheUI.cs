/// <summary>
/// Holds a UI name, its view type and the arguments to reopen it with.
/// </summary>
public class StackCacheUI
{
    public string uiName;
    public EUIViewType eViewType;
    public object[] args;

}
