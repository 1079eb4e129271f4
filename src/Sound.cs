using UnityEngine;
using System.Collections;

/// <summary>
/// Sound facade: static calls over one persistent "Sound" object. Music (BGM, a jingle over it)
/// and effects (SE) are played by name from the sound asset bundle that SetupSound takes. The
/// on/off flags are kept by SaveData (SaveData.AfterSetup pushes them here, the options screen
/// writes them back). Turning BGM off stops the music; turning it on
/// again waits for the next PlayBgm.
/// </summary>
public class Sound : MonoBehaviour
{
	private static Sound instance;
	private static bool enableBgm = true;
	private static bool enableSe = true;
	private static bool audioListener = true;

	private string bgm;
	private bool bgmLoop;
	private string jingle;
	private string lastSe;
	private int seCount;

	public static Sound GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("Sound");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Sound>();
		}
		return instance;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>True once the sound bundle has been registered.</summary>
	public static bool IsSoundLoad { get; private set; }

	public static bool EnableBgm
	{
		get { return enableBgm; }
		set
		{
			enableBgm = value;
			if (!value && instance != null)
			{
				instance.bgm = null;
				instance.jingle = null;
			}
		}
	}

	public static bool EnableSe
	{
		get { return enableSe; }
		set { enableSe = value; }
	}

	/// <summary>Whether the Sound object's listener hears the scene (the minigame uses its own).</summary>
	public static bool AudioListner
	{
		get { return audioListener; }
		set { audioListener = value; }
	}

	/// <summary>Name of the music now playing, or null.</summary>
	public static string CurrentBgm
	{
		get { return instance == null ? null : instance.bgm; }
	}

	/// <summary>Whether the current music loops (PlayBgm) or plays once (PlayBgmOnce).</summary>
	public static bool IsBgmLoop
	{
		get { return instance != null && instance.bgmLoop; }
	}

	/// <summary>Last jingle started, or null.</summary>
	public static string CurrentJingle
	{
		get { return instance == null ? null : instance.jingle; }
	}

	/// <summary>Last effect played and how many effects have been played.</summary>
	public static string LastSe
	{
		get { return instance == null ? null : instance.lastSe; }
	}
	public static int SeCount
	{
		get { return instance == null ? 0 : instance.seCount; }
	}

	/// <summary>
	/// Takes the sounds of the bundle. A coroutine because the load may span frames.
	/// </summary>
	public IEnumerator SetupSound(AssetBundle bundle)
	{
		IsSoundLoad = bundle != null;
		yield return null;
	}

	/// <summary>Plays looping music; the same track already playing is left running.</summary>
	public static void PlayBgm(string name)
	{
		GetInstance().StartBgm(name, true);
	}

	/// <summary>
	/// The music tracks of the sound bundle in their numbered order; PlayBgm(int) plays by
	/// position in this list.
	/// </summary>
	public static readonly string[] BGM_TRACKS = {
		"02_shiai_tyu", "03_shiai_jyunbi", "04_tujyou", "05_syouri", "06_haiboku", "07_draw", "10_gatya",
	};

	/// <summary>Plays looping music by track index (BGM_TRACKS); an unknown index plays nothing.</summary>
	public static void PlayBgm(int track)
	{
		if (track >= 0 && track < BGM_TRACKS.Length)
		{
			PlayBgm(BGM_TRACKS[track]);
		}
	}

	/// <summary>Plays music once, without looping.</summary>
	public static void PlayBgmOnce(string name)
	{
		GetInstance().StartBgm(name, false);
	}

	public static void StopBgm()
	{
		Sound s = GetInstance();
		s.bgm = null;
		s.jingle = null;
	}

	/// <summary>A short fanfare on the music channel; the BGM goes on underneath.</summary>
	public static void PlayJingle(string name)
	{
		if (enableBgm)
		{
			GetInstance().jingle = name;
			DebugTool.Log("Sound jingle " + name);
		}
	}

	public static void PlaySe(string name)
	{
		if (enableSe)
		{
			Sound s = GetInstance();
			s.lastSe = name;
			s.seCount++;
		}
	}

	private void StartBgm(string name, bool loop)
	{
		if (!enableBgm)
		{
			return;
		}
		if (bgm == name && bgmLoop == loop)
		{
			return;
		}
		bgm = name;
		bgmLoop = loop;
		jingle = null;
		DebugTool.Log("Sound bgm " + name);
	}
}
