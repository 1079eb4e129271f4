// Stand-in for the unity-webview-integration plug-in's WebMediator: one headless native web view with its page, margins and visibility.
public static class WebMediator
{
    public static bool IsInstalled { get; private set; }
    public static string Url { get; private set; }
    public static bool IsVisible { get; private set; }
    public static int MarginLeft { get; private set; }
    public static int MarginTop { get; private set; }
    public static int MarginRight { get; private set; }
    public static int MarginBottom { get; private set; }

    public static void Install()
    {
        IsInstalled = true;
    }

    /// <summary>
    /// Only records the address: no page is fetched or shown, unlike the plug-in's native view.
    /// </summary>
    public static void LoadUrl(string url)
    {
        Url = url;
    }

    public static void SetMargin(int left, int top, int right, int bottom)
    {
        MarginLeft = left; MarginTop = top; MarginRight = right; MarginBottom = bottom;
    }

    public static void Show()
    {
        IsVisible = true;
    }

    public static void Hide()
    {
        IsVisible = false;
    }
}
