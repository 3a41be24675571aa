// This script defines all the public enums used in UniWebView.

public enum UniWebViewOrientation
{
    Portrait,
    LandScape
};

/// <summary>
/// Screen edge a web view transition starts from; None means no edge.
/// </summary>
public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
};
