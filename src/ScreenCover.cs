using UnityEngine;

/// <summary>
/// Full-screen cover kept across scenes: shown while loading and cut scenes run so that nothing
/// under it is seen or touched. Made on first use.
/// </summary>
public class ScreenCover : MonoBehaviour
{
	private static ScreenCover instance;
	private bool visible;

	public static ScreenCover GetInstance()
	{
		if (instance == null) {
			GameObject go = new GameObject("ScreenCover");
			go.AddComponent<ScreenCover>();
		}
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public void SetVisible(bool _visible)
	{
		visible = _visible;
		Utility.SetVisibleRecursively(gameObject, _visible);
	}

	public bool IsVisible()
	{
		return visible;
	}
}
