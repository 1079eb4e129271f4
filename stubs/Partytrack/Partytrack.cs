// Stand-in for the Partytrack install-tracking SDK (Partytrack): remembers the app id and key it was started with.
public static class Partytrack
{
    public static int AppId { get; private set; }
    public static string AppKey { get; private set; }
    public static bool IsStarted { get; private set; }

    public static void start(int appId, string appKey)
    {
        AppId = appId;
        AppKey = appKey;
        IsStarted = true;
    }
}
