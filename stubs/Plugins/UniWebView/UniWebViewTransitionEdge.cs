// Stand-in for UniWebView's transition edge: the screen edge a web view slides in from.
public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right,
}
