/*
 * Check box states 0 to 2, with MAX equal to 3, their count.
 */
using UnityEngine;

public enum ECheckBoxState 
{
	// 0
	CHECK		= 0,

	// 1
	DISABLE		,

	// 2
	DONE		,

	// 最大数
	MAX			,	
}
