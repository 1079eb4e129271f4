// Stand-in for the TalkingData game-analytics SDK (TalkingDataGA): keeps the session state and records the events sent while a session is open.
using System.Collections.Generic;

public static class TalkingDataGA
{
    /// <summary>One custom event: its id and a copy of its parameters.</summary>
    public class Event
    {
        public string id;
        public Dictionary<string, object> parameters;
    }

    public static string AppId { get; private set; }
    public static string ChannelId { get; private set; }
    public static bool IsStarted { get; private set; }

    /// <summary>Events recorded so far, oldest first (events outside a session are dropped, as the SDK does).</summary>
    public static readonly List<Event> Events = new List<Event>();

    public static void OnStart(string appId, string channelId)
    {
        AppId = appId;
        ChannelId = channelId;
        IsStarted = true;
    }

    public static void OnEnd()
    {
        IsStarted = false;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        if (!IsStarted) return;
        Event e = new Event();
        e.id = actionId;
        e.parameters = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
        Events.Add(e);
    }
}
