using UnityEngine;
using System.Collections;

/// <summary>
/// iTween front for one object of the legend screens: colour and alpha fades on its renderers
/// (the channels picked by EUSE_COLOR), moves and rotations on the local axes picked by
/// EUSE_POSITION, scaling and moving along an iTweenPath. Where a target and method are given, the
/// target's method is called when the tween ends (or every frame, for the Update variant).
/// </summary>
public class CObjectAnimation : MonoBehaviour
{
	/// <summary>Method of the target told the scale each frame by the short callScaleAnimationStart.</summary>
	public string m_scaleUpdateMethod = "scaleCheck";

	private GameObject m_updateTarget;
	private string m_updateMethod;

	// ---- colour -----------------------------------------------------------------------------

	public void callAlphaAnimationStart( float in_alpha, float in_time, float in_delay )
	{
		iTween.FadeTo( gameObject, iTween.Hash( "alpha", in_alpha, "time", in_time, "delay", in_delay ) );
	}

	/// <summary>Fades the alpha to 0 and back (pingPong) or again from full (loop).</summary>
	public void callAlphaLoopAnimation( float in_time, iTween.LoopType in_loopType )
	{
		iTween.FadeTo( gameObject, iTween.Hash( "alpha", 0f, "time", in_time, "looptype", in_loopType, "easetype", iTween.EaseType.linear ) );
	}

	/// <summary>Takes the chosen channels to full.</summary>
	public void callAlphaAndColorAnimationStart( EUSE_COLOR in_use, float in_time, float in_delay )
	{
		callAlphaAndColorAnimationStart( null, null, Color.white, in_use, in_time, in_delay );
	}

	public void callAlphaAndColorAnimationStart( Color in_color, EUSE_COLOR in_use, float in_time, float in_delay )
	{
		callAlphaAndColorAnimationStart( null, null, in_color, in_use, in_time, in_delay );
	}

	public void callAlphaAndColorAnimationStart( GameObject in_target, string in_method, EUSE_COLOR in_use, float in_time, float in_delay )
	{
		callAlphaAndColorAnimationStart( in_target, in_method, Color.white, in_use, in_time, in_delay );
	}

	private void callAlphaAndColorAnimationStart( GameObject in_target, string in_method, Color in_color, EUSE_COLOR in_use, float in_time, float in_delay )
	{
		Hashtable args = iTween.Hash( "time", in_time, "delay", in_delay );
		if( Has( in_use, EUSE_COLOR.RED ) ) args["r"] = in_color.r;
		if( Has( in_use, EUSE_COLOR.GREEN ) ) args["g"] = in_color.g;
		if( Has( in_use, EUSE_COLOR.BLUE ) ) args["b"] = in_color.b;
		if( Has( in_use, EUSE_COLOR.ALPHA ) ) args["a"] = in_color.a;
		AddComplete( args, in_target, in_method, null );
		iTween.ColorTo( gameObject, args );
	}

	/// <summary>Sets the chosen channels of every renderer to in_value at once.</summary>
	public void resetColor( EUSE_COLOR in_use, float in_value )
	{
		foreach( Renderer r in GetComponentsInChildren<Renderer>() ) {
			Color c = r.material.color;
			if( Has( in_use, EUSE_COLOR.RED ) ) c.r = in_value;
			if( Has( in_use, EUSE_COLOR.GREEN ) ) c.g = in_value;
			if( Has( in_use, EUSE_COLOR.BLUE ) ) c.b = in_value;
			if( Has( in_use, EUSE_COLOR.ALPHA ) ) c.a = in_value;
			r.material.color = c;
		}
	}

	// ---- scale --------------------------------------------------------------------------------

	/// <summary>Scales to in_scale on every axis, telling in_target's m_scaleUpdateMethod each frame.</summary>
	public void callScaleAnimationStart( GameObject in_target, float in_scale, float in_time, float in_delay )
	{
		StartScaleWithUpdate( in_target, m_scaleUpdateMethod, in_scale, in_time, in_delay, iTween.EaseType.linear );
	}

	public void callScaleAnimationStart( GameObject in_target, string in_method, float in_scale, float in_time, float in_delay, iTween.EaseType in_ease )
	{
		Hashtable args = iTween.Hash( "scale", Vector3.one * in_scale, "time", in_time, "delay", in_delay, "easetype", in_ease );
		AddComplete( args, in_target, in_method, null );
		iTween.ScaleTo( gameObject, args );
	}

	/// <summary>Scales to in_scale on every axis, sending the scale to in_target's in_method each frame.</summary>
	public void callScaleAnimationStartUpdate( GameObject in_target, string in_method, float in_scale, float in_time, float in_delay, iTween.EaseType in_ease )
	{
		StartScaleWithUpdate( in_target, in_method, in_scale, in_time, in_delay, in_ease );
	}

	private void StartScaleWithUpdate( GameObject in_target, string in_method, float in_scale, float in_time, float in_delay, iTween.EaseType in_ease )
	{
		m_updateTarget = in_target;
		m_updateMethod = in_method;
		iTween.ValueTo( gameObject, iTween.Hash( "from", transform.localScale.x, "to", in_scale, "time", in_time, "delay", in_delay,
			"easetype", in_ease, "onupdate", "OnScaleUpdate", "onupdatetarget", gameObject ) );
	}

	private void OnScaleUpdate( float in_value )
	{
		transform.localScale = Vector3.one * in_value;
		if( m_updateTarget != null && !string.IsNullOrEmpty( m_updateMethod ) ) {
			m_updateTarget.SendMessage( m_updateMethod, in_value );
		}
	}

	// ---- position and rotation ----------------------------------------------------------------

	public void callPositionMoveTo( float in_value, EUSE_POSITION in_use, float in_time, float in_delay, iTween.LoopType in_loop, iTween.EaseType in_ease )
	{
		callPositionMoveTo( null, null, in_value, in_use, in_time, in_delay, in_loop, in_ease );
	}

	public void callPositionMoveTo( GameObject in_target, string in_method, float in_value, EUSE_POSITION in_use, float in_time, float in_delay, iTween.LoopType in_loop, iTween.EaseType in_ease )
	{
		iTween.MoveTo( gameObject, AxisArgs( in_target, in_method, in_value, in_use, in_time, in_delay, in_loop, in_ease ) );
	}

	/// <summary>Turns the chosen local axes to in_value degrees.</summary>
	public void callRotationAnim( float in_value, EUSE_POSITION in_use, float in_time, float in_delay, iTween.LoopType in_loop, iTween.EaseType in_ease )
	{
		callRotationAnim( null, null, in_value, in_use, in_time, in_delay, in_loop, in_ease );
	}

	public void callRotationAnim( GameObject in_target, string in_method, float in_value, EUSE_POSITION in_use, float in_time, float in_delay, iTween.LoopType in_loop, iTween.EaseType in_ease )
	{
		iTween.RotateTo( gameObject, AxisArgs( in_target, in_method, in_value, in_use, in_time, in_delay, in_loop, in_ease ) );
	}

	/// <summary>Follows the named iTweenPath from its first node; in_param goes with the completion call.</summary>
	public void callITweenPathMoveTo( GameObject in_target, string in_method, int in_param, string in_pathName, float in_time, float in_delay, iTween.LoopType in_loop, iTween.EaseType in_ease )
	{
		Hashtable args = iTween.Hash( "path", iTweenPath.GetPath( in_pathName ), "movetopath", false, "time", in_time, "delay", in_delay,
			"looptype", in_loop, "easetype", in_ease );
		AddComplete( args, in_target, in_method, in_param );
		iTween.MoveTo( gameObject, args );
	}

	private static Hashtable AxisArgs( GameObject in_target, string in_method, float in_value, EUSE_POSITION in_use, float in_time, float in_delay, iTween.LoopType in_loop, iTween.EaseType in_ease )
	{
		Hashtable args = iTween.Hash( "islocal", true, "time", in_time, "delay", in_delay, "looptype", in_loop, "easetype", in_ease );
		if( ( in_use & EUSE_POSITION.POS_X ) != 0 ) args["x"] = in_value;
		if( ( in_use & EUSE_POSITION.POS_Y ) != 0 ) args["y"] = in_value;
		if( ( in_use & EUSE_POSITION.POS_Z ) != 0 ) args["z"] = in_value;
		AddComplete( args, in_target, in_method, null );
		return args;
	}

	private static void AddComplete( Hashtable args, GameObject in_target, string in_method, object in_param )
	{
		if( in_target != null && !string.IsNullOrEmpty( in_method ) ) {
			args["oncomplete"] = in_method;
			args["oncompletetarget"] = in_target;
			if( in_param != null ) args["oncompleteparams"] = in_param;
		}
	}

	private static bool Has( EUSE_COLOR in_use, EUSE_COLOR in_flag )
	{
		return ( in_use & in_flag ) != 0;
	}
}
