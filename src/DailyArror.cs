/*
 * Shows the left and right arrow sprites beside a scroll bar only while its content can scroll,
 * hiding each arrow once the bar reaches that end.
 */
using UnityEngine;

public class DailyArror : MonoBehaviour
{
	public NGUIScrollBar bar;
	public NGUISprite left;
	public NGUISprite right;
	
	private void Start()
	{
		NGUIEventDelegate dele = new NGUIEventDelegate(new NGUIEventDelegate.Callback(OnValueChange));
		bar.onChange.Add(dele);
	}
	
	private void Update()
	{
	}
	
	private void OnValueChange()
	{
		// A bar size near 1 means all content fits, so both arrows hide.
		if (bar.barSize < 0.99)
		{
			left.enabled = true;
			right.enabled = true;
			
			if (bar.value <= 0.01f)
			{
				left.enabled = false;
			}
			
			if (bar.value >= 0.99f)
			{
				right.enabled = false;
			}
		}
		else
		{
			left.enabled = false;
			right.enabled = false;
		}
	}
}
