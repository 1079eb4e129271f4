using UnityEngine;

/// <summary>
/// Entry cost of a match, cup, legend or training: the points are read from the cached user
/// data (match_point for league, friend and cup matches, training_Point for training,
/// legend_point for legend missions).
/// With isCheck true nothing is taken: it answers whether the cost can be paid and, when it
/// cannot, shows a shortage dialog whose closing calls callback. With isCheck false the cost is
/// taken from the cached user data through GameStateManager's cost methods, which also run its
/// recovery clock (the server's reply replaces both later); false means the
/// points were short and nothing was taken. While a shortage dialog is open every call answers
/// false.
/// </summary>
public class CostProcess
{
	public enum CostType
	{
		Match,
		Cup,
		Training,
		Legend,
	}

	public delegate void Callback(CostProcess process);

	private static CostProcess current;

	public CostType Type { get; private set; }
	public int Cost { get; private set; }
	public bool IsCheck { get; private set; }
	private Callback callback;

	private CostProcess(CostType type, int cost, bool isCheck, Callback callback)
	{
		Type = type;
		Cost = cost;
		IsCheck = isCheck;
		this.callback = callback;
	}

	public static bool StartProcess(CostType type, int cost, bool isCheck = true, Callback callback = null)
	{
		if (current != null)
		{
			return false;
		}
		UserData user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return false;
		}
		CostProcess process = new CostProcess(type, cost, isCheck, callback);
		int have = GetPoint(user, type);
		if (have < cost)
		{
			if (isCheck)
			{
				process.ShowShortage(have);
			}
			return false;
		}
		if (!isCheck)
		{
			switch (type)
			{
			case CostType.Training: GameStateManager.UserDataAddCostTraining(-cost); break;
			case CostType.Legend: GameStateManager.UserDataAddCostLegend(-cost); break;
			default: GameStateManager.UserDataAddCostMatch(-cost); break;
			}
		}
		return true;
	}

	public static int GetPoint(UserData user, CostType type)
	{
		switch (type)
		{
		case CostType.Training: return user.training_Point;
		case CostType.Legend: return user.legend_point;
		default: return user.match_point;
		}
	}

	private void ShowShortage(int have)
	{
		current = this;
		string title;
		switch (Type)
		{
		case CostType.Training: title = TextDataManager.Change("C_SELFTRAINING_MESSAGE_ERROR_LACK_POINT"); break;
		case CostType.Legend: title = TextDataManager.Change("C_LEGEND_LABEL_NEEDED_COST"); break;
		default: title = TextDataManager.Change("C_STATUSBAR_LABEL_COST_MATCH_TITLE"); break;
		}
		DialogManager.Instance.CallAppliDialog(
			string.Format("{0}\n{1} / {2}", title, have, Cost),
			SystemDialog.AppearanceType.Warning,
			SystemDialog.ButtonType.Ok,
			delegate(Dialog _dialog, int _result) {
				current = null;
				if (callback != null)
				{
					callback(this);
				}
			});
	}
}
