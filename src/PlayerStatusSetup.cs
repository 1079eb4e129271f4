using UnityEngine;

/// <summary>
/// Pane for spending a footballer's bonus points on his stats. AddPoint/SubPoint move one point
/// between the pool (bonus_point) and a stat; Decide saves the points to the footballer's growth
/// (assign_bonus_points; the reply's values are copied in) and ends; Cancel ends without change.
/// Ending calls methodToInvoke on scriptWithMethodToInvoke (the window that opened the pane).
/// Stat order: kick, heading, speed, toughness, finish, assist, control, defense, strategy,
/// stamina for field players; jump, defense, saving, toughness, stamina for keepers.
/// </summary>
public class PlayerStatusSetup : MonoBehaviour
{
	static readonly string[] FIELD_STATS = { "kick", "heading", "speed", "toughness", "finish", "assist", "control", "defense", "strategy", "stamina" };
	static readonly string[] KEEPER_STATS = { "jump", "defense", "saving", "toughness", "stamina" };

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "OnPlayerStatusSetupEnd";
	public Label[] paramLabels;
	public Label pointLabel;

	private OwnedFootballerData player;
	private string[] stats = FIELD_STATS;
	private int[] added = new int[FIELD_STATS.Length];
	private int rest;

	public void UpdateSelectPlayer(OwnedFootballerData data)
	{
		player = data;
		bool keeper = data != null && data.commonData != null && data.commonData.position_id == FootballerPositionType.GK;
		stats = keeper ? KEEPER_STATS : FIELD_STATS;
		added = new int[stats.Length];
		rest = data != null ? data.bonus_point : 0;
		Refresh();
	}

	public void AddPoint(int index)
	{
		if (index >= 0 && index < added.Length && rest > 0)
		{
			added[index]++;
			rest--;
			Refresh();
		}
	}

	public void SubPoint(int index)
	{
		if (index >= 0 && index < added.Length && added[index] > 0)
		{
			added[index]--;
			rest++;
			Refresh();
		}
	}

	public void OnClickReset()
	{
		UpdateSelectPlayer(player);
	}

	/// <summary>Sends the placed points (assign_bonus_points); the server's footballer replaces the cached one, then the pane ends.</summary>
	public void OnClickDecide()
	{
		if (player == null || rest == player.bonus_point)
		{
			End();
			return;
		}
		System.Collections.Generic.Dictionary<string, int> points = new System.Collections.Generic.Dictionary<string, int>();
		for (int i = 0; i < stats.Length; i++)
		{
			points[stats[i]] = added[i];
		}
		new Network.MessageAssignBonusPoints(delegate(Network.Message message)
		{
			Network.MessageAssignBonusPoints m = (Network.MessageAssignBonusPoints)message;
			if (!m.IsSuccess)
			{
				return false;
			}
			player.ParamCopyFrom(m.OwnedFootballer);
			End();
			return true;
		}, player.id, points).Send();
	}

	public void OnClickCancel()
	{
		End();
	}

	/// <summary>Value a stat will have, growth and base included, with the points placed so far.</summary>
	private int GetValue(int index)
	{
		if (player == null || player.dynamicData == null)
		{
			return added[index];
		}
		return (int)typeof(DynamicFootballerData).GetField(stats[index]).GetValue(player.dynamicData) + added[index];
	}

	private void Refresh()
	{
		if (paramLabels != null)
		{
			for (int i = 0; i < paramLabels.Length && i < stats.Length; i++)
			{
				if (paramLabels[i] != null)
				{
					paramLabels[i].Text = GetValue(i).ToString();
				}
			}
		}
		if (pointLabel != null)
		{
			pointLabel.Text = rest.ToString();
		}
	}

	private void End()
	{
		MonoBehaviour target = scriptWithMethodToInvoke;
		if (target == null)
		{
			// The self-training scene keeps the pane in its own scene.
			target = FindObjectOfType(typeof(SelfTrainingScene)) as MonoBehaviour;
		}
		if (target != null)
		{
			target.Invoke(methodToInvoke, 0f);
		}
	}
}
