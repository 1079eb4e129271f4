/*
 * Prepares a goal cut scene that uses the POSTPLAY dialogue keys and shows
 * theResult.degreesOfSuccess[2]. Start completes defender, attacker and dialogue setup in order
 * before calling Positioning(false). Outside debug mode both arrays get four slots: the assister,
 * the shooter and two extra picks. Every extra pick here requests role number 20, with a random
 * pick when the request returns null.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_PostPlay : CutScene {
	
	IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());

		// 得点数
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[2].ToString();

		// 画面の位置調整 (ゴールシーンなので)
		Positioning(false);
	}
	
	/// <summary>
	/// Three defenders are picked with the same role number, but only A and B fill slots 2 and 3;
	/// otherDefenderC stays in its field.
	/// </summary>
	IEnumerator SelectDefenders(){
		if(!isDebug){
			existingDefenders = new GameObject[4];
			existingDefenders[0] = lastPasserOpponent;		// アシストした人
			existingDefenders[1] = shooterOpponent;		// シュートした人

			otherDefenderA = SelectDefender(20);	// 相手DF(誰か)
			if(otherDefenderA == null)
				otherDefenderA = SelectRandomDefender();
			existingDefenders[2] = otherDefenderA;
			
			otherDefenderB = SelectDefender(20);	// 相手DF(誰か)
			if(otherDefenderB == null)
				otherDefenderB = SelectRandomDefender();
			existingDefenders[3] = otherDefenderB;
			
			otherDefenderC = SelectDefender(20);	// 相手DF(誰か)
			if(otherDefenderC == null)
				otherDefenderC = SelectRandomDefender();
		}
		yield return true;
	}

	/// <summary>
	/// This mirrors the defenders: three role-20 picks, of which only A and B enter the array.
	/// </summary>
	IEnumerator SelectAttackers(){
		if(!isDebug){
			existingAttackers = new GameObject[4];
			existingAttackers[0] = lastPasser;	// アシストした人
			existingAttackers[1] = shooter;		// シュートした人

			otherAttackerA = SelectAttacker(20);	// 味方 誰か
			if(otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker();
			existingAttackers[2]  = otherAttackerA;
			
			otherAttackerB = SelectAttacker(20);	// 味方 誰か
			if(otherAttackerB == null)
				otherAttackerB = SelectRandomAttacker();
			existingAttackers[3]  = otherAttackerB;
			
			otherAttackerC = SelectAttacker(20);	// 味方 誰か
			if(otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker();
		}
		yield return true;
	}

	/// <summary>
	/// Indices 2, 3, 5, 6, 9 and 10 are filled; index 0 is left as inherited.
	/// </summary>
	IEnumerator SetDialogues(){
		commentaryTexts[2] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_1");
		commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_2");
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_3");
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_4");
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_5");
		commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_6");
		yield return true;
	}
}
