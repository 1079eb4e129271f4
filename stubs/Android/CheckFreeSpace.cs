// Stand-in for the free-space check (Java class w4e.free.space.check.CheckFreeSpace): reports the
// free space of the drive holding Application.persistentDataPath to Android_Utils.
using System.IO;
using UnityEngine;

namespace AndroidStandIn
{
    [JavaClass("w4e.free.space.check.CheckFreeSpace")]
    public class CheckFreeSpace
    {
        public static void GetFreeSpace()
        {
            Device.ToUnity(Device.ANDROID_UTIL, Device.ANDROID_UTIL_METHOD, Device.Json(
                "MessageType", "CheckSpace", "SpaceType", "Internal", "SpaceLeft", FreeBytes(Application.persistentDataPath).ToString()));
        }

        // Free bytes of the mounted drive whose root is the longest prefix of the path.
        static long FreeBytes(string path)
        {
            string full = Path.GetFullPath(path);
            DriveInfo best = null;
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                string root = d.RootDirectory.FullName;
                if (full.StartsWith(root) && (best == null || root.Length > best.RootDirectory.FullName.Length))
                {
                    try { if (d.IsReady) best = d; } catch (IOException) { }
                }
            }
            return best != null ? best.AvailableFreeSpace : new DriveInfo(Path.GetPathRoot(full)).AvailableFreeSpace;
        }
    }
}
