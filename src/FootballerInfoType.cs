using UnityEngine;

/// <summary>
/// Values are fixed explicitly from 0 to 5, so reordering does not change them.
/// </summary>
public enum FootballerInfoType
{
	PRESENT_OK	= 0,	// プレゼント送信可能
	NORMAL_STAMEN = 1,// 通常 選手
	CUP_PLAYER	= 2, 	// 大会選手
	PRESENT_NG	= 3,	// プレゼント送信不可
	TRADE		= 4,	// 他人の選手からトレード時
	LEGEND_PLAYER= 5,	// 伝説 選手
}
