using UnityEngine;

/// <summary>
/// White-out of the skill slot screen: callFadeStart fades the cover's material in and then calls
/// the target's m_completeMethod; materialReset makes it clear again.
/// </summary>
public class SlotFade : MonoBehaviour
{
	public float m_fadeTime = 0.5f;
	public string m_completeMethod = "CompleteHandlerMainFinish";

	public void callFadeStart( GameObject in_target )
	{
		iTween.FadeTo( gameObject, iTween.Hash( "alpha", 1f, "time", m_fadeTime,
			"oncomplete", m_completeMethod, "oncompletetarget", in_target ) );
	}

	public void materialReset()
	{
		iTween.Stop( gameObject );
		foreach( Renderer r in GetComponentsInChildren<Renderer>() ) {
			Color c = r.material.color;
			r.material.color = new Color( c.r, c.g, c.b, 0f );
		}
	}
}
