/// <summary>
/// The layer a screen belongs to in GUIManager.
/// </summary>
public enum EUIViewType
{
    ViewUI,     //全屏界面
    PopUI,      //弹出框
    TipUI,      //提示
    FixedUI,    //固定界面
}
