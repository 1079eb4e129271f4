/*
 * Prepares a goal cut scene that uses the DRIBBLE dialogue keys. Start runs defender, attacker and
 * dialogue setup strictly in order, then shows theResult.degreesOfSuccess[3] and calls
 * Positioning(false). Outside debug mode, five defender slots and four attacker slots are
 * allocated. The roles of the play fill the first slots, and role-number picks fill the rest, with
 * a random pick whenever SelectDefender or SelectAttacker returns null.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_Dribble : CutScene {
	
	IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());

		// 得点数
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[3].ToString();

		// 画面の位置調整 (ゴールシーンなので)
		Positioning(false);
	}
	
	/// <summary>
	/// Three extra defenders are picked, but only A and B go into the array; otherDefenderC is kept
	/// only in its inherited field.
	/// </summary>
	IEnumerator SelectDefenders(){
		if(!isDebug){
			existingDefenders = new GameObject[5];
			existingDefenders[0] = initiatorOpponent;		// ドリブルしている人
			existingDefenders[1] = lastPasserOpponent;		// アシストした人
			existingDefenders[2] = shooterOpponent;		// シュートした人

			otherDefenderA = SelectDefender(9);	// 相手DF(CB)
			if(otherDefenderA == null)
				otherDefenderA = SelectRandomDefender();
			existingDefenders[3] = otherDefenderA;
			
			otherDefenderB = SelectDefender(13);	// 相手DF(ボランチ)
			if(otherDefenderB == null)
				otherDefenderB = SelectRandomDefender();
			existingDefenders[4] = otherDefenderB;
			
			otherDefenderC = SelectDefender(13);	// 相手DF(ボランチ)
			if(otherDefenderC == null)
				otherDefenderC = SelectRandomDefender();
		}
		yield return true;
	}

	/// <summary>
	/// The two FW picks use the same role number. otherAttackerC, the last pick, stays only in its
	/// field and not in the array.
	/// </summary>
	IEnumerator SelectAttackers(){
		if(!isDebug){
			existingAttackers = new GameObject[4];
			existingAttackers[0] = lastPasser;	// アシストした人
			existingAttackers[1] = shooter;		// シュートした人
		
			otherAttackerA = SelectAttacker(3);	// 味方 FW
			if(otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker();
			existingAttackers[2] = otherAttackerA;
			
			otherAttackerB = SelectAttacker(3);	// 味方 FW
			if(otherAttackerB == null)
				otherAttackerB = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerB;
			
			otherAttackerC = SelectAttacker(0);	// 味方 GK
			if(otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker();
		}
		yield return true;
	}

	/// <summary>
	/// The keys and indices 0, 3, 5, 6, 9 and 10 are identical to those in CS_CtoC_CutInDribble.
	/// </summary>
	IEnumerator SetDialogues(){
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_1");
		commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_2");
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_3");
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_4");
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_5");
		commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_6");
		yield return true;
	}
}
