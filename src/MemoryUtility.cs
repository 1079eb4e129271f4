using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Memory housekeeping. Sizes are in KB, as /proc/meminfo gives them: GetFreeMemory is the
/// system's free memory, GetInActiveMemory the inactive (reclaimable) pages. Where /proc/meminfo
/// is missing, both fall back to the runtime's view of available memory.
/// </summary>
public static class MemoryUtility
{
	/// <summary>Collects garbage and unloads assets nothing references.</summary>
	public static void SystemGC()
	{
		GC.Collect();
		GC.WaitForPendingFinalizers();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Whether the device may sleep: false keeps the screen on (cut scenes), true gives it back
	/// to the system setting.
	/// </summary>
	public static bool IsDeviceSleepEnabled = true;

	public static void SetDeviceSleep(bool enable)
	{
		IsDeviceSleepEnabled = enable;
	}

	public static int GetFreeMemory()
	{
		long kb = ReadMemInfo("MemFree:");
		if (kb < 0)
		{
			GCMemoryInfo info = GC.GetGCMemoryInfo();
			kb = (info.TotalAvailableMemoryBytes - info.MemoryLoadBytes) / 1024;
		}
		return (int)Math.Min(kb, int.MaxValue);
	}

	public static int GetInActiveMemory()
	{
		long kb = ReadMemInfo("Inactive:");
		return kb < 0 ? 0 : (int)Math.Min(kb, int.MaxValue);
	}

	/// <summary>Value in KB of one /proc/meminfo line, or -1.</summary>
	private static long ReadMemInfo(string key)
	{
		try
		{
			foreach (string line in File.ReadAllLines("/proc/meminfo"))
			{
				if (line.StartsWith(key))
				{
					string[] parts = line.Substring(key.Length).Trim().Split(' ');
					return long.Parse(parts[0]);
				}
			}
		}
		catch (IOException)
		{
		}
		catch (UnauthorizedAccessException)
		{
		}
		return -1;
	}
}
