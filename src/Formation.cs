using UnityEngine;

/// <summary>
/// Formation tables, indexed by the 0-based formation id (master formation_id - 1). Each layout
/// lists the ten field slots line by line from the back, each line from left to right, so slot
/// (positionID) 0 is the leftmost defender. A slot's code is its PositionBonusData table id:
/// 0 CB, 1 SB, 2 DH, 3 CH, 4 SH, 5 SAM, 6 CAM, 7 FW, 8 CFW, 9 Wing, a OneTop, b SecondTop
/// (12, the place kicker, is only chosen by FieldPlayer's role selection).
/// Pitch offsets are relative to the keeper: x is subtracted by the callers, so +x is the team's
/// left; +y points at the opponent's goal.
/// </summary>
public class Formation : MonoBehaviour
{
	public static readonly string[] LAYOUTS = {
		"1001|4334|77",      // 4-4-2
		"1001|2|33|6|77",    // 4-4-2 diamond
		"1001|22|565|a",     // 4-2-3-1
		"1001|323|989",      // 4-3-3
		"1001|43234|a",      // 4-5-1
		"1001|2|4334|a",     // 4-1-4-1
		"1001|323|66|a",     // 4-3-2-1
		"1001|22|55|77",     // 4-2-2-2
		"1001|323|6|77",     // 4-3-1-2
		"1001|2|44|6|77",    // 4-1-2-1-2
		"1001|33|9889",      // 4-2-4
		"1001|232|989",      // 4-3-3 holding
		"000|42324|77",      // 3-5-2
		"000|4334|989",      // 3-4-3
		"000|4334|6|77",     // 3-4-1-2
		"000|4224|55|a",     // 3-6-1
		"000|4334|55|a",     // 3-4-2-1
		"000|42324|b|a",     // 3-5-1-1
		"000|323|565|a",     // 3-3-3-1
		"10001|323|77",      // 5-3-2
		"10001|4334|a",      // 5-4-1
		"10001|33|989",      // 5-2-3
		"10001|22|55|a",     // 5-2-2-1
		"1001|4334|b|a",     // 4-4-1-1
	};

	public static Vector2[][] formations;
	public static int[][] positionBonus;
	/// <summary>Weight of each finish pattern id 0-14 (TheGame's pick), per formation.</summary>
	public static int[][] finishPattarnPriority;
	public static Vector2[] subsPossition;
	private static int[] lastLineNum;

	static Formation()
	{
		GetFormationData();
	}

	/// <summary>
	/// Builds every table from LAYOUTS. Safe to call again; the tables are built once.
	/// </summary>
	public static void GetFormationData()
	{
		if (formations != null)
		{
			return;
		}
		int n = LAYOUTS.Length;
		Vector2[][] pos = new Vector2[n][];
		int[][] bonus = new int[n][];
		int[][] priority = new int[n][];
		lastLineNum = new int[n];
		for (int f = 0; f < n; f++)
		{
			string[] lines = LAYOUTS[f].Split('|');
			pos[f] = new Vector2[10];
			bonus[f] = new int[10];
			int slot = 0;
			for (int k = 0; k < lines.Length; k++)
			{
				int m = lines[k].Length;
				float y = 3f + k * 9f / (lines.Length - 1);
				float spacing = Mathf.Min(2.5f, 8f / m);
				for (int i = 0; i < m; i++)
				{
					bonus[f][slot] = System.Convert.ToInt32(lines[k][i].ToString(), 16);
					pos[f][slot] = new Vector2((m - 1) * spacing / 2f - i * spacing, y);
					slot++;
				}
			}
			lastLineNum[f] = lines[0].Length;
			priority[f] = MakePriority(bonus[f], lastLineNum[f]);
		}
		subsPossition = new Vector2[5];
		for (int i = 0; i < 5; i++)
		{
			subsPossition[i] = new Vector2(-6f, 2f + 2f * i);
		}
		positionBonus = bonus;
		finishPattarnPriority = priority;
		formations = pos;
	}

	/// <summary>
	/// Pattern weights follow from who is on the pitch: wide players feed crosses and short
	/// combinations, target forwards crosses and post play, central midfielders through balls and
	/// long shots, holding midfielders and a five-man back line counters.
	/// </summary>
	private static int[] MakePriority(int[] codes, int backLine)
	{
		int[] c = new int[13];
		foreach (int code in codes)
		{
			c[code]++;
		}
		int target = c[7] + c[8] + c[10];
		int[] p = new int[15];
		p[0] = p[1] = 2 + 2 * (c[4] + c[9]) + target;       // cross
		p[2] = p[3] = 1 + 2 * c[1] + target;                // early cross
		p[4] = p[5] = 1 + 2 * (c[5] + c[4]) + c[9];         // short pass
		p[6] = 2 + 2 * c[2] + c[7] + c[10] + (backLine >= 5 ? 2 : 0); // counter
		p[7] = 2 + 2 * (c[6] + c[3]) + c[11] + c[7];        // through pass
		p[8] = p[9] = 1 + c[6] + c[5] + c[7];               // one-two
		p[10] = 1 + 3 * (c[8] + c[10]);                     // post play
		p[11] = 2 + c[9] + c[11] + c[5];                    // dribble
		p[12] = 2 + 2 * c[3] + c[6] + c[2];                 // middle shot
		p[13] = p[14] = 2 + c[0];                           // corner kick
		return p;
	}

	/// <summary>
	/// Number of players in the back line of formation id (0-based).
	/// </summary>
	public static int GetLastLineNum(int id)
	{
		return lastLineNum[id];
	}

	/// <summary>
	/// FootballerPositionType value of a slot: 3 (DF) for backs, 2 (MF) for midfielders, 1 (FW)
	/// for forwards.
	/// </summary>
	public static int GetPositionType(int id, int slot)
	{
		int code = positionBonus[id][slot];
		if (code <= 1)
		{
			return (int)FootballerPositionType.DF;
		}
		if (code <= 6)
		{
			return (int)FootballerPositionType.MF;
		}
		return (int)FootballerPositionType.FW;
	}
}
