/*
 * Holds inspector references for one holiday entry's model view and item view, with no behaviour
 * of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyHolidayTemplate : MonoBehaviour
{
	public GameObject ModelViewRoot;
	public Transform ModelRoot;
	public NGUILabel ModelName;
	public List<GameObject> Stars;
	public NGUISprite ModelPosition;
	
	public GameObject ItemRoot;
	public NGUITexture ItemTexture;
	public NGUILabel ItemNum;
	public NGUILabel ItemInfo;
}
