using UnityEngine;

//--------------------------------------------------------------
// Cup戦：フェーズ定義
// CupInfo依存
//--------------------------------------------------------------
public enum CupPhase
{
	/// <summary>
	/// Values run 0 to 5 in order. Inserting a phase shifts every later one.
	/// </summary>
	NONE 	= 0,	// 0:なし
	HOMETOWN,		// 1:ホームタウン
	AREA,			// 2:エリア
	BLOCK, 			// 3:ブロック
	FINAL,			// 4:ファイナル
	JAPAN,			// 5:全国
}
