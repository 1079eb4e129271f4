/*
 * Wires one daily mission row's button either to claim the mission's reward or to jump to a scene.
 * Init sends a claim request with the given target and callback, while InitGo maps an index into
 * JUMP_LIST to a scene.
 */
using UnityEngine;

public class DailyMissionTemplate : MonoBehaviour
{
	public NGUISprite Arror;
	public GameObject Button;
	public NGUISprite Box;
	public NGUILabel MissionInfo;
	public NGUILabel MissionAward;
	
	private string target;
	private Network.Message.Callback callback;
	
	/// <summary>
	/// Indexed by the value passed to InitGo; Top appears at both index 0 and index 16.
	/// </summary>
	private GameScene[] JUMP_LIST =
		new[] {
			GameScene.Top,GameScene.Blank,GameScene.Training,
			GameScene.League,GameScene.RepresentationGame,GameScene.Legend,
			GameScene.Barcode,GameScene.Gachapon,GameScene.Friends,
			GameScene.Shop,GameScene.Inbox,GameScene.Trade,
			GameScene.Inventory,GameScene.NightRepresentationGame,GameScene.FriendMatchList,
			GameScene.Stats, GameScene.Top, GameScene.Daily
		};
	
	public void Init(Network.Message.Callback callback, string target)
	{
		NGUIEventListener listener = NGUIEventListener.Get(Button);
		listener.onClick += OnButtonClick;
		this.callback = callback;
		this.target = target;
	}

	public void InitGo(int target)
	{
		NGUIEventListener listener = NGUIEventListener.Get(Button);
		listener.onClick+= delegate(GameObject Btn)
		{
				GameScene scene = JUMP_LIST[target];
				// When moving to another scene, Shop opens with the buy-points flag and Top sets
				// JumpGuess first. When already in that scene, only Daily reacts, switching to the
				// sign-in tab.
				if (GameStateManager.Scene != scene)
				{
				if (scene == GameScene.Shop)
				{
						GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_SOLMELOR_POINTS);
				}
				else if (scene == GameScene.Top)
				{
						  TopScene.JumpGuess = true;
						GameStateManager.GotoSceneFromMenuBar(scene);
				}
				else
				{
						GameStateManager.GotoSceneFromMenuBar(scene);
				}
				}
				else
				{
						if (scene == GameScene.Daily)
						{
							DailyScene.Instance.SetTabByFlag(DailyScene.Tabs.SGININ);
							Debug.Log(scene);
						}
				}
		};
	}
	
	private void OnButtonClick(GameObject go)
	{
		new Network.MessageSaveDailyActiveAward(callback, target).Send();
	}
}
