/*
 * Shows a VIP level as digit sprites and keeps the last started instance in a static property.
 */
using UnityEngine;

public class VIPNum : MonoBehaviour
{
    private static VIPNum instance;
    public static VIPNum Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}
			return null;
		}
	}

	public GameObject num1;
	public GameObject num2;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		
	}
	
	public void SetNum (string value)
	{
		// "0" shows nothing; for two characters only the second digit goes to num1, so "10" sets
		// num1 to "0" and just activates num2.
		if(value.Length == 1 && value != "0")
		{
			num1.SetActive(true);
			num1.GetComponent<NGUISprite>().spriteName = value;
		}
		if(value.Length == 2)
		{
			num1.SetActive(true);
			num1.GetComponent<NGUISprite>().spriteName = value.Substring(1);
			num2.SetActive(true);
		}
	}
}
