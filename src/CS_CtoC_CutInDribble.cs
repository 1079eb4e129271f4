/*
 * Prepares a goal cut scene that uses the DRIBBLE dialogue keys. Start runs the defender, attacker
 * and dialogue setup in sequence, then shows theResult.degreesOfSuccess[3] and calls
 * Positioning(false). Outside debug mode it allocates six defender slots and four attacker slots.
 * The first slots come from the opponents and players of the play, and the rest from
 * SelectDefender or SelectAttacker by role number, with a random pick when that returns null. In
 * debug mode the inherited arrays are left untouched.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_CutInDribble : CutScene {
	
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
	/// The slot order here is dribbler, shooter, assister, then the extra picks. CS_CtoC_Dribble
	/// puts the assister before the shooter.
	/// </summary>
	IEnumerator SelectDefenders(){
		if(!isDebug){
			existingDefenders = new GameObject[6];
			existingDefenders[0] = initiatorOpponent;		// ドリブルしている人
			existingDefenders[1] = shooterOpponent;		// シュートした人
			existingDefenders[2] = lastPasserOpponent;		// アシストした人

			otherDefenderB = SelectDefender(13);	// 相手DF(ボランチ)
			if(otherDefenderB == null)
				otherDefenderB = SelectRandomDefender();
			existingDefenders[3] = otherDefenderB;
			
			otherDefenderA = SelectDefender(13);	// 相手DF(ボランチ)
			if(otherDefenderA == null)
				otherDefenderA = SelectRandomDefender();
			existingDefenders[4] = otherDefenderA;
			
			otherDefenderC = SelectDefender(9);	// 相手DF(CB)
			if(otherDefenderC == null)
				otherDefenderC = SelectRandomDefender();
			existingDefenders[5] = otherDefenderC;
		}
		yield return true;
	}

	/// <summary>
	/// The attacker slots hold the assister, the shooter, one role-1 pick and one role-0 pick, in
	/// that order.
	/// </summary>
	IEnumerator SelectAttackers(){
		if(!isDebug){
			existingAttackers = new GameObject[4];
			existingAttackers[0] = lastPasser;	// アシストした人
			existingAttackers[1] = shooter;		// シュートした人

			otherAttackerA = SelectAttacker(3);		// 味方 FW
			if(otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker();
			existingAttackers[2] = otherAttackerA;
			
			otherAttackerC = SelectAttacker(0);		// 味方 GK
			if(otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerC;
		}
		yield return true;
	}

	/// <summary>
	/// Indices 0, 3, 5, 6, 9 and 10 get the same keys as in CS_CtoC_Dribble.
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
