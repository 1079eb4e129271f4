// Stand-in for the F.O.X ad-tracking plug-in (FoxPlugin): records each LTV conversion with the parameters added before it.
using System.Collections.Generic;

public static class FoxPlugin
{
    /// <summary>One LTV conversion as it would have been sent: its id and the parameters added before it.</summary>
    public class Ltv
    {
        public int id;
        public Dictionary<string, string> parameters;
    }

    private static Dictionary<string, string> pending = new Dictionary<string, string>();

    /// <summary>Conversions sent so far, oldest first.</summary>
    public static readonly List<Ltv> Sent = new List<Ltv>();

    public static void addParameter(string name, string value)
    {
        pending[name] = value;
    }

    public static void sendLtv(int id)
    {
        Ltv ltv = new Ltv();
        ltv.id = id;
        ltv.parameters = pending;
        pending = new Dictionary<string, string>();
        Sent.Add(ltv);
        UnityEngine.Debug.Log("FoxPlugin.sendLtv " + id);
    }
}
