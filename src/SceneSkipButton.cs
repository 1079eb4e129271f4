using UnityEngine;

/// <summary>
/// Skip button of the cut scenes. pushed is polled by the animation and effect triggers (which
/// then stop starting anything) and by CutSceneManager, which then skips to the end of the half.
/// It is cleared whenever a skip button comes into a scene.
/// </summary>
public class SceneSkipButton : MonoBehaviour
{
	public static bool pushed;

	void Awake()
	{
		pushed = false;
	}

	/// <summary>Button target (methodToInvoke).</summary>
	public void OnClickSkip()
	{
		pushed = true;
	}
}
