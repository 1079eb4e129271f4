/*
 * Scales the object on Start with iTween: first ScaleFrom with the from values, then ScaleTo with
 * the to values, timing, loop, ease and an optional completion message. The Hashtable is cleared
 * and reused, so ScaleTo gets none of the from keys.
 */
using System.Collections;
using UnityEngine;

public class TweenScaleAnimation : MonoBehaviour
{

    public float fromX = 1.0f;
    public float fromY = 1.0f;
    public float fromZ = 1.0f;
    public float toX = 1.0f;
    public float toY = 1.0f;
    public float toZ = 1.0f;
    public float time = 1.0f;
    public float delay = 0;
    public iTween.LoopType loopType;
    public iTween.EaseType easeType;
    public string onComplete = null;
    
    public void Start()
    {
		Hashtable args;
		
		args = new Hashtable();
        args.Add("x", fromX);
        args.Add("y", fromY);
        args.Add("z", fromZ);
        iTween.ScaleFrom(gameObject, args);
		
		args.Clear();
        args.Add("x", toX);
        args.Add("y", toY);
        args.Add("z", toZ);
        args.Add("time", time);
        args.Add("delay", delay);
        args.Add("looptype", loopType);
        args.Add("easetype", easeType);
        // A null onComplete leaves the "oncomplete" key out entirely.
        if (onComplete != null) {
			args.Add("oncomplete", onComplete);
		}
        iTween.ScaleTo(gameObject, args);
    }

    public void Resume()
    {
        iTween.Init(gameObject);
    }
}
