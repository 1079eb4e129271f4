/*
 * A system-font text renderer that, on Start, binds its own renderer's material and forces one
 * redraw.
 */
using UnityEngine;

[AddComponentMenu("GUI/Misc/SystemFontRendererAutoBind")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SystemFontRendererAutoBind : SystemFontRenderer
{
	private bool isStarted = false;

	public void OnLevelWasLoaded(int level)
	{
		if (!isStarted) {
			return;
		}
	}
		
	public void Start()
	{
		isStarted = true;
		BindMaterial(renderer.material);
		ForceUpdate();
	}

	public void ForceUpdate()
	{
		// Swaps in a different text and runs Update so a change is seen, then restores the text.
		string back = text;
		text = (string.IsNullOrEmpty(back) ? " " : string.Empty);
		Update();
		text = back;
	}
}
