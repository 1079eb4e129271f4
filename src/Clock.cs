/*
 * Writes the local time as hours, minutes and seconds every frame.
 */
using UnityEngine;
using System;

public class Clock : MonoBehaviour
{
    public SpriteText clock;




	void Start ()
    {
	
	}




	void Update ()
    {
        clock.Text = DateTime.Now.ToString("HH : mm : ss");
	}
}
