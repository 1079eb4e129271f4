/*
 * Spins the object it sits on in step with the current progress bar's value, so it appears to roll
 * along the slider, and shows the value as a percentage.
 */
using UnityEngine;
public class NBallControl : MonoBehaviour 
{
	public NGUISlider slider;
	public NGUILabel label;

	private float length;        
	private float fi;            
	private Transform thistrans; 
	void Start () 
	{
		thistrans = transform;                                           
		length = slider.foregroundWidget.width;                      
		fi = slider.thumb.GetComponent<NGUISprite>().width * 0.5f; 
	}
	public void SetCurrentPercent()
	{   
		if (NGUIProgressBar.current != null)
		{
			// The turn is the distance covered along the foreground width divided by half the
			// thumb width, treated as arc length over radius.
			float fradians = length * NGUIProgressBar.current.value / fi; 
			float fdegree = fradians / Mathf.PI * 360;                   
			thistrans.localEulerAngles = new Vector3(0, 0, -fdegree);                 
			label.text = "本地资源加载中…" + Mathf.RoundToInt(NGUIProgressBar.current.value * 100f) + "%";
		}
	}
}
