/*
 * Holds one minigame's outcome for an owned footballer: level-ups, experience gained, total score,
 * and Excellent and Good counts. Each count is kept only as its value XORed with a mask that is
 * redrawn on every set, and the getter XORs the mask back out.
 */
using UnityEngine;

public class MinigameResult {
	public OwnedFootballerData ownedData;
	
	// 暗号化用 スコアハッキング対策 レベル
	private int levelupcnt;		// レベルアップ数
	private int levelrandom;	// レベルアップ数用乱数
	
	// ゲット経験値
	private int exp;			// ゲット経験値
	private int exprandom;		// ゲット経験値用の乱数
	
	// スコア
	private int scores;		// トータルスコア
	private int scoreramdom;	// トータルスコア用の乱数
	
	// Excellent Cnt
	private int ex;			// ファンサービス選択数
	private int exrandom;	// ファンサービス選択数用の乱数
	
	// Good Cnt
	private int good;		// アドバイス選択数
	private int goodrandom;	// アドバイス選択数用の乱数

	public int levelupCnt {
		get{ return levelupcnt ^ levelrandom; }
		set { 
			levelupcnt = value;
			// XOR undoes itself, so the getter restores the value. For example, 5 ^ 3 = 6 is
			// stored, and 6 ^ 3 = 5 is read. Before any set, both fields are 0, so the getter
			// returns 0.
			levelrandom = Random.Range(int.MinValue, int.MaxValue);
			levelupcnt ^= levelrandom;
		}
	}
	public int getExp {
		get{ return exp ^ exprandom; }
		set { 
			exp = value;
			exprandom = Random.Range(int.MinValue, int.MaxValue);
			exp ^= exprandom;
		}
	}
	public int score {
		get{ return scores ^ scoreramdom; }
		set { 
			scores = value;
			scoreramdom = Random.Range(int.MinValue, int.MaxValue);
			scores ^= scoreramdom;
		}
	}
	public int excellentCnt {
		get{ return ex ^ exrandom; }
		set { 
			ex = value;
			exrandom = Random.Range(int.MinValue, int.MaxValue);
			ex ^= exrandom;
		}
	}
	public int goodCnt {
		get{ return good ^ goodrandom; }
		set { 
			good = value;
			goodrandom = Random.Range(int.MinValue, int.MaxValue);
			good ^= goodrandom;
		}
	}
}
