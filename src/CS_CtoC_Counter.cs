/*
 * Prepares a goal cut scene that uses the COUNTER dialogue keys. Start fills the defender slots,
 * then the attacker slots, then the commentary texts, each finishing before the next begins. It
 * then shows theResult.degreesOfSuccess[3] and calls Positioning(false). A role pick that returns
 * null falls back to a random pick, and in debug mode only the two shooter slots are set.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_Counter : CutScene {
	
	IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());

		// 得点数
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[3].ToString();

		// 画面の位置調整 (ゴールシーンなので)
		Positioning(false);
	}
	
	IEnumerator SelectDefenders(){
		// These arrays are not reallocated here, so the inherited existingDefenders and
		// existingAttackers must already have at least two slots.
		existingDefenders[0] = shooterOpponent;	// シュートした人
		if(!isDebug){
			otherDefenderA = SelectDefender(10);	// 相手DF(ワイド)
			if(otherDefenderA == null)
				otherDefenderA = SelectRandomDefender();
			existingDefenders[1] = otherDefenderA;
			
			otherDefenderB = SelectDefender(11);	// 相手DF(ボランチ)
			if(otherDefenderB == null)
				otherDefenderB = SelectRandomDefender();
		}
		yield return true;
	}

	IEnumerator SelectAttackers(){
		existingAttackers[0] = shooter;	// シュートした人
		if(!isDebug){
			otherAttackerA = SelectAttacker(1);		// 味方 FW
			if(otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker();
			existingAttackers[1] = otherAttackerA;
			
			otherAttackerB = SelectAttacker(0);		// 味方 GK
			if(otherAttackerB == null)
				otherAttackerB = SelectRandomAttacker();
		}
		yield return true;
	}

	/// <summary>
	/// Only indices 0, 4, 5, 6 and 9 are filled. AnimationTrigger.ShowCommentary reads whichever
	/// index its selectCommentary gives.
	/// </summary>
	IEnumerator SetDialogues(){
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_1");
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_2");
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_3");
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_4");
		commentaryTexts[4] = TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_5");
		yield return true;
	}
}
