/// <summary>
/// Player sale window.
/// </summary>
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;
using Network;

/// <summary>
/// Player sale window.
/// </summary>
public class PlayerSaleWindow : MonoBehaviour
{
	/// <summary>
	/// The this player.
	/// </summary>
	public GameObject thisPlayer;
	/// <summary>
	/// The player data.
	/// </summary>
	public OwnedFootballerData playerData;
	/// <summary>
	/// The name of the player.
	/// </summary>
	public PlayerNameLabel theName;

	/// <summary>
	/// field player parameters
	/// </summary>
	public PlayerParameterRenderer[] FieldPlayerParameters;
	/// <summary>
	/// goal keeper parameters
	/// </summary>
	public PlayerParameterRenderer[] GoalKeeperParameters;
	/// <summary>
	/// The parameters level.
	/// </summary>
	public PlayerParameterRenderer parametersLevel;
	/// <summary>
	/// The exp.
	/// </summary>
	public PlayerParameterRenderer exp;
	/// <summary>
	/// The labels.
	/// </summary>
	public PlayerParameterTextLabel labelsL;
	/// <summary>
	/// The labels.
	/// </summary>
	public PlayerParameterTextLabel labelsR;
	/// <summary>
	/// The labels GK.
	/// </summary>
	public PlayerParameterTextLabel labelsGK;
	/// <summary>
	/// The labels level.
	/// </summary>
	public PlayerParameterTextLabel labelsLevel;
	/// <summary>
	/// The labels EX.
	/// </summary>
	public PlayerParameterTextLabel labelsEXP;
	/// <summary>
	/// The labels lv max.
	/// </summary>
	public PlayerParameterTextLabel labelsLvMax;
	/// <summary>
	/// The labels not present.
	/// </summary>
	public Label labelsNotPresent;
	/// <summary>
	/// Prefab avatarCamera.
	/// </summary>
	public PlayerInformationCamera avatarCamera;
	/// <summary>
	/// The camera offset x.
	/// </summary>
	public float cameraOffsetX;
	/// <summary>
	/// The camera offset y.
	/// </summary>
	public float cameraOffsetY;
	/// <summary>
	/// The width of the camera.
	/// </summary>
	public float cameraW;
	/// <summary>
	/// The height of the camera.
	/// </summary>
	public float cameraH;
	/// <summary>
	/// The skill1.
	/// </summary>
	public Label skill1;
	/// <summary>
	/// The skill2.
	/// </summary>
	public Label skill2;
	/// <summary>
	/// The skill3.
	/// </summary>
	public Label skill3;

	/// <summary>
	/// The old layer.
	/// </summary>
	private int oldLayer;

	/// <summary>
	/// The barcode icon.
	/// </summary>
	public GameObject barcodeIcon;

	/// <summary>
	/// The position icon.
	/// </summary>
	public GameObject positionIcon;

	/// <summary>
	/// The nationality icon.
	/// </summary>
	public GameObject nationalityIcon;

	/// <summary>
	/// The star prefab.
	/// </summary>
	public GameObject starPrefab;

	/// <summary>
	/// The screen mask prefab.
	/// </summary>
	public GameObject screenMaskPrefab;

	/// <summary>
	/// The name of the screen mask object.
	/// </summary>
	private GameObject screenMaskObject;

	/// <summary>
	/// Layer the selected player is moved to while the window is open, so the avatar camera can
	/// render it on its own. The previous layer is kept in oldLayer and restored on close.
	/// </summary>
	public static readonly int BALL_LAYER = 30;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		// The screen mask is parented to this window, so it is destroyed together with the window
		// in CloseTheWindow.
		screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
		screenMaskObject.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// The sale button.
	/// </summary>
	public GameObject saleButton;
	/// <summary>
	/// The sell price.
	/// </summary>
	private int sellPrice;
	/// <summary>
	/// The label sell.
	/// </summary>
	public Label labelSell;

	/// <summary>
	/// The positon I.
	/// </summary>
	private int positonID;
	/// <summary>
	/// The owned data.
	/// </summary>
	private OwnedFootballerData ownedData;
	/// <summary>
	/// The callback.
	/// </summary>
	private Callback callback;
	/// <summary>
	/// The callback delegate.
	/// </summary>
	public delegate void Callback(int _result);

	/// <summary>
	/// Updates the information.
	/// </summary>
	/// <param name="_data">_data.</param>
	/// <param name="player">Player.</param>
	/// <param name="_price">_price.</param>
	/// <param name="_callback">_callback.</param>
	public void UpdateTheInformation(OwnedFootballerData _data, GameObject player, int _price, Callback _callback = null)
	{
		DebugTool.Log("UpdateTheInformation");
		thisPlayer = player;
		// Saved before SetLayer changes it, so CloseTheWindow can put the player back on its
		// original layer.
		oldLayer = thisPlayer.layer;
		SetLayer(thisPlayer, BALL_LAYER);
		ownedData = _data;
		callback = _callback;
		
		// Both offsets are reset on every call before the animation adjustment. Calling this twice
		// therefore does not stack the adjustments.
		cameraOffsetX = 0f;
		cameraOffsetY = 64f;
		
		AvatarController controller = thisPlayer.GetComponentInChildren<AvatarController>();
		if (controller != null)
		{
			// For the moving animations the camera is parented to the player so it follows the
			// motion. Example: during F_Walk the Y offset is 64 + 22 - 10 = 76.
			float offsetYActionAnim = -10f;
			
			if (controller.IsPlayingAnimation(AnimationId.F_Fullspeed))
			{
				cameraOffsetY += offsetYActionAnim;
				avatarCamera.transform.parent = player.transform;
			}
			else if (controller.IsPlayingAnimation(AnimationId.F_Halfspeed))
			{
				cameraOffsetY += 15f + offsetYActionAnim;
				avatarCamera.transform.parent = player.transform;
			}
			else if (controller.IsPlayingAnimation(AnimationId.F_Walk))
			{
				cameraOffsetY += 22f + offsetYActionAnim;
				avatarCamera.transform.parent = player.transform;
			}
			else if (controller.IsPlayingAnimation(AnimationId.F_Decline))
			{
				cameraOffsetY += 20f + offsetYActionAnim;
				avatarCamera.transform.parent = player.transform;
			}
			else if (controller.IsPlayingAnimation(AnimationId.C_Select))
			{
				// C_Select only shifts the offset (64 + 50 - 10 = 104). The camera is not parented
				// to the player in this case.
				cameraOffsetY += 50f + offsetYActionAnim;
			}
			else
			{
				// 何もなし
				DebugTool.Log("not found");
			}
		}
		// Only the z of the window is kept. The x and y come from the player's position plus the
		// offsets.
		avatarCamera.transform.position = transform.position;
		avatarCamera.transform.position = new Vector3(player.transform.position.x + cameraOffsetX, 
		                                              player.transform.position.y + cameraOffsetY,
		                                              transform.position.z);
		
		avatarCamera.UpdateSetting();
		
		PlayerParameterRenderer.GetPlayerParameters(player, false);
		
		// Set to true while the window is open and back to false in CloseTheWindow. Every path
		// that opens the window must therefore close it.
		PlayerDragAndDrop.windowOn = true;
		bool levelMax = false;
		if (player.GetComponent<FieldPlayer>())
		{
			var _player = player.GetComponent<FieldPlayer>();
			_player.Selected();
			
			playerData = GameStateManager.OwnedFootballerData.Value[_player.NumberInTheClub];
			skill1.Text = _player.GetSkillNameByIndex(0);
			skill2.Text = _player.GetSkillNameByIndex(1);
			skill3.Text = _player.GetSkillNameByIndex(2);
			foreach(var i in FieldPlayerParameters)
			{
				if(i)
				{
					i.ShowTheNumber();
				}
			}
			foreach(var i in GoalKeeperParameters)
			{
				if(i)
				{
					Destroy(i.gameObject);
				}
			}
			// The widgets for the other position type are destroyed, not hidden. This window
			// instance cannot be reused for a different kind of player.
			Destroy(labelsGK.gameObject);
			labelsL.ShowTheLabel(player);
			labelsR.ShowTheLabel(player);
			SetupIcons(_player);
			positonID = _player.positionID;
			
			// Selects whether the level-max label or the EXP label is shown below.
			levelMax = _player.CurrentLevel >= _player.MaxLevel;
		}
		else
		{
			// If the player has neither a FieldPlayer nor a GoalKeeper component, nothing in this
			// branch runs except labelsGK. In that case playerData and positonID keep their
			// previous values.
			var _player = player.GetComponent<GoalKeeper>();
			if(_player)
			{
				_player.Selected();
				playerData = GameStateManager.OwnedFootballerData.Value[_player.NumberInTheClub];
				skill1.Text = _player.GetSkillNameByIndex(0);
				skill2.Text = _player.GetSkillNameByIndex(1);
				skill3.Text = _player.GetSkillNameByIndex(2);
				foreach(var i in GoalKeeperParameters)
				{
					if(i)
					{
						i.ShowTheNumber();
					}
				}
				foreach(var i in FieldPlayerParameters)
				{
					if(i)
					{
						Destroy(i.gameObject);
					}
				}
				Destroy(labelsL.gameObject);
				Destroy(labelsR.gameObject);
				SetupIcons(_player);
				positonID = _player.positionID;
				
				levelMax = _player.CurrentLevel >= _player.MaxLevel;
			}
			
			labelsGK.ShowTheLabel(player);
		}
		theName.UpdatePlayerName(player);
		
		parametersLevel.ShowTheNumber();
		exp.ShowTheNumber();
		
		labelsLevel.ShowTheLabel(player);
		if (levelMax)
		{
			labelsLvMax.ShowTheLabel(player);
		}
		else
		{
			labelsEXP.ShowTheLabel(player);
		}
		
		//送信不可
		if (playerData != null)
		{
			bool isOK = true;
			// For PC footballers, a nonzero pcData.can_gift blocks gifting unless
			// playerData.can_gift is 0. For barcode footballers, any nonzero barcodeData.can_gift
			// blocks it.
			if (playerData.footballer_type == OwnedFootballerType.Pc)
			{
				if (playerData.pcData.can_gift != 0)
				{
					isOK = false;
					if (playerData.can_gift == 0)
					{
						isOK = true;
					}
				}
			}
			else if (playerData.footballer_type == OwnedFootballerType.Barcode)
			{
				if (playerData.barcodeData.can_gift != 0)
				{
					isOK = false;
				}
			}

			if (isOK)
			{
				labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
			}
		}

		// A PC footballer whose id counts as a barcode award is shown with the barcode icon, the
		// same as a real barcode footballer.
		Player _commonPlayer = player.GetComponent<Player>();
		if (_commonPlayer != null)
		{
			bool isBarcode = false;
			if (_commonPlayer.footballer_type == OwnedFootballerType.Pc)
			{
				if (Utility.IsBarcodeAwards(_commonPlayer.id))
				{
					isBarcode = true;
				}
			}
			else if (_commonPlayer.footballer_type == OwnedFootballerType.Barcode)
			{
				isBarcode = true;
			}
			
			DebugTool.LogWarning("_commonPlayer.footballer_type=" + _commonPlayer.footballer_type);
			DebugTool.LogWarning("isBarcode=" + isBarcode);
			
			if (isBarcode)
			{
				// Children are switched with DeactivateChildren before the icon itself is
				// switched, so the whole icon subtree ends up in one state.
				GameStateManager.DeactivateChildren(barcodeIcon, true);
				barcodeIcon.SetActiveRecursively(true);
			}
			else
			{
				GameStateManager.DeactivateChildren(barcodeIcon, false);
				barcodeIcon.SetActiveRecursively(false);
			}
		}
		
		sellPrice = _price;
		labelSell.Text = sellPrice.ToString() + TextDataManager.Change("C_STATUSBAR_LABEL_GAMEPOINT_TITLE");
		DebugTool.Log("UpdateTheInformation_end");
	}

	/// <summary>
	/// Closes the window.
	/// </summary>
	public void CloseTheWindow()
	{
		DebugTool.Log("CloseTheWindow");
		// isPushButton guards against running this twice: the player layer would be reset again
		// and the window destroyed a second time. Once set, it is never cleared on this path.
		if (!isPushButton)
		{
			isPushButton = true;
			SetLayer(thisPlayer, oldLayer);
			
			avatarCamera.transform.parent = gameObject.transform;
			
			// Players with position ID 15 or higher are hidden again when the window closes. Lower
			// IDs stay visible.
			if (positonID >= 15)
			{
				PlayerShowOrHide(thisPlayer, false);
			}
			
			PlayerDragAndDrop.windowOn = false;
			if (thisPlayer.tag == "Goal Keeper")
			{
				thisPlayer.GetComponent<GoalKeeper>().NotSelected();
			}
			else if (thisPlayer.tag == "Field Player")
			{
				thisPlayer.GetComponent<FieldPlayer>().NotSelected();
			}
			if (callback != null)
			{
				// result stays 0 unless the sale finished, in which case CallbackGetTeamData sets
				// it to 1 before closing.
				callback(result);
			}
			Destroy(gameObject);

		}

	}

	/// <summary>
	/// Setups the icons.
	/// </summary>
	/// <param name="_player">_player.</param>
	private void SetupIcons(Player _player)
	{
		positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath(_player.positionCategory, true), typeof(Texture2D)) as Texture2D;
		NationalityData nationalityData = DataBase.ManagerBase<NationalityDataManager, NationalityData>.Get(_player.nationalityID);
		if (nationalityData != null)
		{
			nationalityIcon.renderer.material.mainTexture = nationalityData.LoadIcon();
		}
		// One star is placed per rarity point, 30 units apart, starting at (-315, 170) relative to
		// the window. Example: 3 stars sit at x = -315, -285 and -255.
		int starCount = _player.rarityCount;
		var firstPos = new Vector3(-315, 170, -2);
		for (int i = 0; i < starCount; i++)
		{
			GameObject star = Instantiate(starPrefab) as GameObject;
			star.transform.parent = transform;
			star.transform.position = transform.position + firstPos;
			star.layer = gameObject.layer;
			firstPos.x += 30f;
		}
	}

	/// <summary>
	/// Players the show or hide.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	private void PlayerShowOrHide(GameObject player, bool flag)
	{
		// Field or Goa player
		FieldPlayer newPlayer = player.GetComponent<FieldPlayer>();
		if (newPlayer)
		{
			newPlayer.ShowOrHide(flag);
		}
		else
		{
			// Goal Keeper
			player.GetComponent<GoalKeeper>().ShowOrHide(flag);
		}
	}

	/// <summary>
	/// Raises the click sale button event.
	/// </summary>
	public void OnClickSaleButton()
	{
		DebugTool.Log("OnClickSaleButton");
		
		// Locks input while a dialog is open. Every dialog callback below clears the flag again.
		if (!isPushButton)
		{
			isPushButton = true;
			DialogManager dm = DialogManager.Instance;
			
			if (!IsCanSalePlayer(ownedData))
			{
				if (ownedData.commonData.position_id == FootballerPositionType.GK)
				{
					dm.CallAppliDialog(TextDataManager.Change("C_PLAYERLIST_MESSAGE_NOT_SELL_KEEPER"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, 
					                   delegate
										(Dialog _dialog, int _result)
										{
											isPushButton = false;
										});
				}
				else
				{
					dm.CallAppliDialog(TextDataManager.Change("C_PLAYERLIST_MESSAGE_NOT_SELL_MEMBER11"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, 
					                   delegate
										(Dialog _dialog, int _result)
										{
											isPushButton = false;
										});
				}
			}
			else
			{
				dm.CallAppliDialog(string.Format(TextDataManager.Change("C_PLAYERLIST_MESSAGE_CONFIRM_SELL"), sellPrice), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, 
								   delegate(Dialog _dialog, int _result)
									{
					                   isPushButton = false;
										// Only result 1 (yes) sends the sale request. Any other
										// answer just re-enables the button.
										if (_result == 1)
										{
					                        MessageSellItem.ItemType _type = MessageSellItem.ItemType.PC_FOOTBALLER;
					                        if (ownedData.footballer_type == OwnedFootballerType.Barcode)
					                        {
					                            _type = MessageSellItem.ItemType.BC_FOOTBALLER;
					                        }
											int _target = ownedData.footballer_id;
											DebugTool.Log(_target + "_" + _type.ToString());
											new MessageSellItem(CallbackSellItem, _type, _target).Send();
										}
					                });
			}
		}
	}

	/// <summary>
	/// Callbacks the sell item.
	/// </summary>
	/// <returns><c>true</c>, if sell item was callbacked, <c>false</c> otherwise.</returns>
	/// <param name="message">Message.</param>
	private bool CallbackSellItem(Message message)
	{
		MessageSellItem sellMessage = (MessageSellItem)message;
		if (sellMessage.Command == Command.SellItem)
		{
			if (sellMessage.IsSuccess)
			{
				DebugTool.Log("success");
				
				if (ownedData.footballer_type == OwnedFootballerType.Barcode)
				{
					DebugTool.Log(ownedData.barcodeData.id);
					// Only barcode footballers are removed from the local barcode table here. The
					// owned list is refreshed afterwards from the team fetch.
					GameStateManager.BarcodeFootballerData.Value.Remove(ownedData.barcodeData.id);
				}

				// The new balance is held until the success dialog is dismissed, and only then
				// written to UserData.
				newGamePoint = sellMessage.MyData.game_point;

	            // The team is fetched again after the sale so TeamData and OwnedFootballerData
	            // reflect the removed player before the window closes.
	            new MessageGetUserTeam(CallbackGetTeamData).Send();

				return true;
			}
			else if (sellMessage.IsCannotSell)
			{
				DialogManager dm = DialogManager.Instance;
				dm.CallAppliDialog(TextDataManager.Change("C_PLAYERLIST_MESSAGE_NOT_SELL_THIS_PLAYER"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
				return true;
			}
		}
		// Returns false when the command is not SellItem, or when the response is neither a
		// success nor a cannot-sell reply.
		return false;
	}

	/// <summary>
	/// The is push button.
	/// </summary>
	private bool isPushButton = false;
	/// <summary>
	/// The result.
	/// </summary>
	private int result = 0;
	/// <summary>
	/// The new game point.
	/// </summary>
	private long newGamePoint;
	
	/// <summary>
	/// Callbacks the get team data.
	/// </summary>
	/// <returns><c>true</c>, if get team data was callbacked, <c>false</c> otherwise.</returns>
	/// <param name="message">Message.</param>
	private bool CallbackGetTeamData(Message message)
	{
	    if (message.IsSuccess)
	    {
	        MessageGetUserTeam _message = (MessageGetUserTeam)message;
			
	        GameStateManager.TeamData.UpdateData(_message.TeamData);
			GameStateManager.OwnedFootballerData.UpdateData(_message.OwnedFootballers);
			
			DialogManager dm = DialogManager.Instance;
			
			dm.CallAppliDialog(TextDataManager.Change("C_PLAYERLIST_MESSAGE_SUCESS_SELL"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, 
			                delegate
								(Dialog _dialog, int __result)
								{
									UserData user_data = GameStateManager.UserData.Value;
									if(user_data != null)
									{
										user_data.game_point = newGamePoint;
									}
									
									result = 1;
									CloseTheWindow();
								});
			
			return true;
        }
        return false;
	}

	/// <summary>
	/// Teaminfo the specified _data.
	/// </summary>
	/// <param name="_data">_data.</param>
	private void teaminfo(TeamData _data)
	{
		List<OwnedFootballerData> ofDataList = new List<OwnedFootballerData>(GameStateManager.OwnedFootballerData.Value.Values);
		
		DebugTool.Log(ofDataList.Count);
		
		DebugTool.Log("goalKeeper:" + _data.goalKeeper);
		for(int j = 0; j < _data.fieldPlayers.Length; j++)
		{
			DebugTool.Log(j + " fieldPlayers:" + _data.fieldPlayers[j]);
		}
		for(int k = 0; k < _data.subPlayers.Length; k++)
		{
			DebugTool.Log(k + " subPlayers:" + _data.subPlayers[k]);
		}
		for(int l = 0; l < _data.reserves.Length; l++)
		{
			DebugTool.Log(l + " reserves:" + _data.reserves[l]);
		}
	}
	
	/// <summary>
	/// Sets the layer.
	/// </summary>
	public void SetLayer(GameObject _obj, int _layer)
	{
		if(_obj == null)
		{
			return;
		}
		
		// Objects tagged "Stadium" keep their layer, but their children are still visited.
		if(_obj.tag != "Stadium")
		{
			_obj.layer = _layer;
		}
		
		int _childCount = _obj.transform.childCount;
		for(int i = 0; i < _childCount; i++)
		{
			var child = _obj.transform.GetChild(i).gameObject;
			SetLayer(child, _layer);
		}
		return;
	}

	/// <summary>
	/// Determines whether this instance is can sale player the specified _data.
	/// </summary>
	/// <returns><c>true</c> if this instance is can sale player the specified _data; otherwise, <c>false</c>.</returns>
	/// <param name="_data">_data.</param>
	public bool IsCanSalePlayer(OwnedFootballerData _data)
	{
		List<OwnedFootballerData> ofDataList = new List<OwnedFootballerData>(GameStateManager.OwnedFootballerData.Value.Values);

		// A goalkeeper can be sold only if another owned footballer with a different id is also a
		// GK.
		if (_data.commonData.position_id == FootballerPositionType.GK)
		{
			for (int i = 0; i < ofDataList.Count; i++)
			{
				if (ofDataList[i].commonData.position_id == FootballerPositionType.GK && _data.id != ofDataList[i].id)
				{
					return true;
				}
			}
		}
		else
		{
			// A field player can be sold only when 12 or more footballers are owned, so 11 remain
			// after the sale.
			if (ofDataList.Count >= 12)
			{
				return true;
			}
		}
		
		return false;
	}
	
}
