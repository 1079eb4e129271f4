// Stand-in for Unity's Android player classes (com.unity3d.player.UnityPlayer and its activity).
using UnityEngine;

namespace AndroidStandIn
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    /// <summary>The game's activity (what UnityPlayer.currentActivity holds).</summary>
    public class UnityPlayerActivity
    {
        /// <summary>The messaging app (LINE) is not installed on this device.</summary>
        public bool isLineInstall() { return false; }
    }
}
