/*
 * Fills one sign-in reward slot from server data, showing either an item icon or a 3D footballer
 * avatar, and sets the claim button from the day count and award flag. Init must run first, since
 * it stores the day and attaches the click handler. A click sends a claim request for that day.
 * Its callback lists the rewards in a dialog, hides every slot body in the shared static list
 * while the dialog is up, and marks the button claimed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyLoginTemplate : MonoBehaviour
{
	const string BTNSE = "13_button";
	public NGUILabel labelDay;
	public GameObject ItemRoot;
	public GameObject PlayerRoot;
	
	public NGUITexture ItemTexture;
	public NGUILabel ItemLabel;
	
	public Transform PlayerPivot;
	public List<GameObject> stars;
	public NGUISprite PlayerPosition;
	public NGUILabel PlayerName;
	
	public NGUIButton Button;
	
	private int day;
	
	private PlayerAvatar.AvatarController m_Player;
	
	public void Init(SgininAddItem iteminfo, int totalDay)
	{
		// bodys is static and shared by every slot, and each Init adds one entry; the list is
		// recreated when missing or once it holds six or more.
		if (bodys == null || bodys.Count >= 6)
		{
			bodys = new List<GameObject>();
		}
		// total_day arrives as a string, and int.Parse throws on non-numeric text.
		day = int.Parse(iteminfo.total_day);
		labelDay.text = "[b]签到" + day + "天";
		// item_type "0" is an item reward; any other value is treated as a footballer id.
		if (iteminfo.item_type == "0")
		{
			bodys.Add(ItemRoot);
			ItemRoot.SetActive(true);
			PlayerRoot.SetActive(false);
			ItemData item = ItemDataManager.Get(iteminfo.item_id);
			ItemTexture.mainTexture = item.LoadIcon();
			ItemLabel.text = string.Format("[b]{0}x{1}", item.name, iteminfo.item_cnt);
		}
		else
		{
			bodys.Add(PlayerRoot);
			ItemRoot.SetActive(false);
			PlayerRoot.SetActive(true);
			PcFootballerData player = PcFootballerDataManager.Get(iteminfo.item_id);
			CreatePlayerObject(player);
			PlayerName.text = player.name;
			string position = string.Empty;
			switch (player.position_id)
			{
				case FootballerPositionType.FW:
					position = "FW"; break;
				case FootballerPositionType.MF:
					position = "MF"; break;
				case FootballerPositionType.DF:
					position = "DF"; break;
				case FootballerPositionType.GK:
					position = "GK"; break;
			}
			PlayerPosition.spriteName = position;
			// Activates the first rarity_id stars; for example, rarity 3 with five stars shows
			// three and hides two.
			for (int i = 0; i < stars.Count; i++)
			{
				if (i < player.rarity_id)
				{
					stars[i].SetActive(true);
				}
				else
				{
					stars[i].SetActive(false);
				}
			}
		}
		
		NGUILabel buttonLabel = Button.GetComponentInChildren<NGUILabel>();
		
		// Days beyond totalDay are locked. Otherwise an is_award other than "0" means already
		// claimed, and only the remaining case is claimable.
		if (day > totalDay)
		{
			buttonLabel.text = "[b]不可领取";
			Button.normalSprite = "红色按钮";
			Button.isEnabled = false;
		}
		else if (iteminfo.is_award != "0")
		{
			buttonLabel.text = "[b]已领取";
			Button.normalSprite = "蓝色按钮";
			Button.isEnabled = false;
                }
		else
		{
			buttonLabel.text = "[b]领取";
                        Button.normalSprite = "红色按钮";
                        Button.isEnabled = true;
                }
		
		NGUIEventListener listener = NGUIEventListener.Get(Button.gameObject);
		listener.onClick += OnButtonClick;
	}
	
	private void OnButtonClick(GameObject go)
	{
		Sound.PlaySe(BTNSE);
		// day was set by Init, and the reply goes to SaveSgininAddAwardCallBack.
		new Network.MessageSaveSgininAddAward(SaveSgininAddAwardCallBack, day).Send();
	}
	
	private static List<GameObject> bodys;
	
	private bool SaveSgininAddAwardCallBack(Network.Message message)
	{
		Network.MessageSaveSgininAddAward msg = message as Network.MessageSaveSgininAddAward;
		// On failure it returns false and leaves the button unchanged.
		if(msg.IsSuccess == false)
		{
			return false;
		}

		string contents = "获得\n";
		foreach (SgininAddAward data in msg.data)
		{
			contents += data.item_name + "x" + data.item_cnt + "\n";
		}
		
		// Hides every registered slot body while the dialog shows, and the OK callback reactivates
		// them.
		foreach (GameObject go in bodys)
		{
			go.SetActive(false);
		}
		contents += "请到礼物盒领取";
		OKDialog.Callback tj = ()=>
			{
				foreach (GameObject go in bodys)
				{
					go.SetActive(true);
				}
			};
		OKDialog.Instance.ShowDialog(contents, tj);
		
		NGUILabel buttonLabel = Button.GetComponentInChildren<NGUILabel>();
		buttonLabel.text = "[b]已领取";
		Button.normalSprite = "蓝色按钮";
		Button.isEnabled = false;
		
		return true;
	}
	
	public void CreatePlayerObject(PcFootballerData playerData)
	{
                DebugTool.Log("CreatePlayerObject()");
                // Destroys any earlier avatar, so each slot holds at most one.
                if (m_Player != null)
                {
                        UnityEngine.Object.DestroyObject(m_Player.gameObject);
                        m_Player = null;
                }

                if (playerData != null)
                {
                        // Without user data no avatar is built and m_Player stays null.
                        UserData userData = GameStateManager.UserData.Value;

                        if (userData != null)
                        {
				UniformAvatarInfomation playerUniform = null;
				PlayerAvatar.AvatarController playerAvatar = null;
				Texture[] bodyTextures = null;
				
				// Goalkeepers use the keeper uniform and body textures, and every other position
				// uses the field ones.
				if (playerData.position_id != FootballerPositionType.GK)
				{
					playerUniform = userData.field_uniform;
					bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					playerUniform = userData.keeper_uniform;
					bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

				playerAvatar = CreatePlayerAvatar(playerData, playerUniform, bodyTextures);

				// Resets position, scale and rotation after parenting so the avatar sits exactly
				// on PlayerPivot.
				playerAvatar.transform.parent = PlayerPivot;
				playerAvatar.transform.localPosition = Vector3.zero;
				playerAvatar.transform.localScale = Vector3.one;
				playerAvatar.transform.localEulerAngles = Vector3.zero;

				playerAvatar.name = playerData.name;
				playerAvatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);

				m_Player = playerAvatar;
			}
		}
	}

	private PlayerAvatar.AvatarController CreatePlayerAvatar(PcFootballerData pData, 
		UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation info = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController player = null;

		info.person = pData.person;
		info.footballer_id = pData.id;
		info.uniform = playerUniform;
		
		avatarInfo.SetInfomation(info, _bodyTextures);
		player = PlayerAvatar.AvatarController.Create(avatarInfo);

		if (player == null)
		{
			return null;
		}

		return player;
	}
	
	
}
