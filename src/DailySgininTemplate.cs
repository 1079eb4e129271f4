/*
 * Holds inspector-set NGUI label and sprite references for one template cell.
 */
using UnityEngine;

public class DailySgininTemplate : MonoBehaviour {

	public NGUILabel XH;
	public NGUISprite ItemSprite;
	public NGUILabel Num;
	public NGUISprite Qian;
	public NGUILabel VIP;
}
