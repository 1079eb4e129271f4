/*
 * Prepares a goal cut scene that uses the MIDDLE dialogue keys and shows
 * theResult.degreesOfSuccess[4], a different entry from the other CS_CtoC scenes. Start waits for
 * defender, attacker and dialogue setup in turn, then calls Positioning(false). Outside debug mode
 * both arrays get five slots, filled with the roles of the play and then with role-number picks
 * that fall back to random picks on null.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_Middle : CutScene {
	
	IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());

		// 得点数
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[4].ToString();

		// 画面の位置調整 (ゴールシーンなので)
		Positioning(false);
	}
	
	/// <summary>
	/// Defender slots hold the dribbler, the assister, the shooter and picks A and B.
	/// otherDefenderC is stored only in its field.
	/// </summary>
	IEnumerator SelectDefenders(){
		if(!isDebug){
			existingDefenders = new GameObject[5];
			existingDefenders[0] = initiatorOpponent;		// ドリブルしている人
			existingDefenders[1] = lastPasserOpponent;		// アシストした人
			existingDefenders[2] = shooterOpponent;		// シュートした人

			otherDefenderA = SelectDefender(10);	// 相手DF(ワイド)
			if(otherDefenderA == null)
				otherDefenderA = SelectRandomDefender();
			existingDefenders[3] = otherDefenderA;
			
			otherDefenderB = SelectDefender(11);	// 相手DF(ボランチ)
			if(otherDefenderB == null)
				otherDefenderB = SelectRandomDefender();
			existingDefenders[4] = otherDefenderB;
			
			otherDefenderC = SelectDefender(2);	// 相手DF(MF)
			if(otherDefenderC == null)
				otherDefenderC = SelectRandomDefender();
		}
		yield return true;
	}

	/// <summary>
	/// This scene alone puts the player-side initiator into the attacker slots, ahead of the
	/// assister and shooter. otherAttackerC stays outside the array.
	/// </summary>
	IEnumerator SelectAttackers(){
		if(!isDebug){
			existingAttackers = new GameObject[5];
			existingAttackers[0] = initiator;	// ドリブルしていた人
			existingAttackers[1] = lastPasser;	// アシストした人
			existingAttackers[2] = shooter;		// シュートした人
		
			otherAttackerA = SelectAttacker(1);	// 味方 FW
			if(otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerA;
			
			otherAttackerB = SelectAttacker(0);	// 味方 GK
			if(otherAttackerB == null)
				otherAttackerB = SelectRandomAttacker();
			existingAttackers[4] = otherAttackerB;
			
			otherAttackerC = SelectAttacker(2);	// 味方 MF
			if(otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker();
		}
		yield return true;
	}

	/// <summary>
	/// Only indices 0, 6 and 9 are filled, so triggers that select other indices show whatever text
	/// those entries already hold.
	/// </summary>
	IEnumerator SetDialogues(){
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_MIDDLE_1");
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_MIDDLE_2");
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_MIDDLE_3");
		yield return true;
	}
}
