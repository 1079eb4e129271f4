/*
 * Fills one VIP gift cell with either an item icon and count or a posed footballer avatar. Init
 * adds the cell's object to the static bodys list, which the caller must create first, and then
 * picks the display by the gift's type. For footballers, CreatePlayerObject removes any earlier
 * avatar and builds a new one through CreatePlayerAvatar with the user's field or keeper uniform.
 * It then parents the avatar at PlayerPivot with a reset transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPItemTemplate : MonoBehaviour
{
	public GameObject itemObj;
	public GameObject playerObj;

	public NGUITexture itemTexture;
	public NGUILabel itemNum;

	public Transform PlayerPivot;
	public NGUILabel playerName;
	/// <summary>
	/// Shared by all cells, so a caller can hide or show every cell at once; it is not created
	/// here.
	/// </summary>
	public static List<GameObject> bodys;

	public void Init(VipGiftItem item)
	{
		bodys.Add(this.gameObject);
		
		// Type "0" is an item looked up in ItemDataManager, and any other type is read as a
		// footballer id.
		if(item.type == "0")
		{
			itemObj.SetActive(true);
			playerObj.SetActive(false);

			ItemData data = ItemDataManager.Get(item.id);

			itemTexture.mainTexture = data.LoadIcon();
			itemNum.text = string.Format("[b]x{0}", item.num);
		}
		else
		{
			itemObj.SetActive(false);
			playerObj.SetActive(true);

			PcFootballerData data = PcFootballerDataManager.Get(item.id);

			CreatePlayerObject(data);

			playerName.text = string.Format("[b]{0}", data.name);
		}
	}


	/// <summary>プレイヤーオブジェを生成</summary>
	public void CreatePlayerObject(PcFootballerData playerData)
	{
		DebugTool.Log("CreatePlayerObject()");
		if (m_Player != null)
		{
			Object.DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		if (playerData != null)
		{
			UserData userData = GameStateManager.UserData.Value;
	
			if(userData != null)
			{
				UniformAvatarInfomation uniform    = null;
				
				PlayerAvatar.AvatarController playerAvatar = null;
	
				Texture[]            bodyTextures = null;
				
				// プレイヤー
				if (playerData.position_id != FootballerPositionType.GK)
				{
					uniform    = userData.field_uniform;
					bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				// キーパー
				else
				{
					uniform    = userData.keeper_uniform;
					bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				playerAvatar           = CreatePlayerAvatar(playerData, uniform, bodyTextures);
				// The local transform is reset so the avatar sits exactly on the pivot, whatever
				// values it was created with.
				playerAvatar.transform.parent = PlayerPivot;
				playerAvatar.transform.localPosition = Vector3.zero;
				playerAvatar.transform.localScale = Vector3.one;
				playerAvatar.transform.localEulerAngles = Vector3.zero;
				playerAvatar.name       = playerData.name;
				playerAvatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select);

				m_Player = playerAvatar;
			}
		}
	}
	
	private PlayerAvatar.AvatarController CreatePlayerAvatar(PcFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation playerInfomation = new PlayerAvatarInfomation();
		
		PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
		
		PlayerAvatar.AvatarController avatar = null;
		
		// Footballerデータ設定
		playerInfomation.person       = pData.person;
		playerInfomation.footballer_id     = pData.id;
		playerInfomation.uniform      = playerUniform;
		
		avatarInfomation.SetInfomation(playerInfomation, _bodyTextures);
		
		avatar = PlayerAvatar.AvatarController.Create(avatarInfomation);
		
		if (avatar == null)
		{
			return null;
		}
		return avatar;
	}

	PlayerAvatar.AvatarController m_Player = null;

}
