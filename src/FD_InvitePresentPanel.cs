/*
 * Shows one invite reward. SetData reads an InviteAwardData: an item reward puts the item's icon
 * on the image quad, while a footballer reward destroys that quad and builds a 3D avatar in the
 * user's field or keeper uniform, with one star per rarity point and a position icon. The name
 * label gets the name of whichever record was found. Update sets the clip camera's orthographic
 * size and clear flags again on every frame, matching what SetData sets.
 */
using UnityEngine;
using PlayerAvatar;

public class FD_InvitePresentPanel : MonoBehaviour 
{
	public GameObject image;

	public AvatarController avatar;
	public Label labelName;
	
	public GuiCameraClipController clipCamera;

	public GameObject imagePosition;
	
	public GameObject posStar;
	public GameObject imageStar;
	public Texture2D texStar;
	
	/// <summary>
	/// Holds the value from the last SetData call.
	/// </summary>
	private InviteAwardData data;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if (clipCamera != null)
		{
			clipCamera.camera.orthographicSize = 60f;	//アバターだとニーヘッドなので枠内に収まるように
			clipCamera.camera.clearFlags = CameraClearFlags.Depth;
		}
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="_data">_data.</param>
	public void SetData(InviteAwardData _data)
	{
		UserData userData = GameStateManager.UserData.Value;
		
		data = _data;
		// With null data the method returns before the label is set, so labelName keeps its
		// previous text.
		if (data == null){return;}
		string name = null;
		// item_id is tested first, so when both ids are non-zero the item branch runs and the
		// footballer branch does not.
		if (data.item_id != 0)
		{
			ItemData idata = DataBase.ManagerBase<ItemDataManager,ItemData>.Get(data.item_id) as ItemData;
			if (idata != null)
			{
				image.renderer.material.mainTexture = idata.LoadIcon();
				name = idata.name;
			}
		}
		else if (data.footballer_id != 0)
		{
			//フットボーラーの場合は既存項目から上書き
			if (image != null) {
				GameObject.Destroy(image);
				// Clearing the field after Destroy lets a later footballer SetData skip the
				// destroy step.
				image = null;
			}
			
			PcFootballerData fdata = DataBase.ManagerBase<PcFootballerDataManager,PcFootballerData>.Get(data.footballer_id) as PcFootballerData;
			// If the footballer record or the user data is missing, no avatar or stars are built
			// and name stays null.
			if (fdata != null && userData!=null)
			{
				//アバター指定
				UniformAvatarInfomation uniformInfo;
				Texture[] bodyTexture = null;
				// Goalkeepers get keeper_uniform and the goalkeeper body texture; every other
				// position gets the field ones.
				if (fdata.position_id != FootballerPositionType.GK)
				{
					uniformInfo = userData.field_uniform;
					bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniformInfo = userData.keeper_uniform;
					bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				// Person and uniform data go in before Generate builds the model, and the
				// animation plays on the generated model.
				avatar.Infomation.SetInfomation(fdata.person);
				avatar.Infomation.SetInfomation(uniformInfo, bodyTexture);
				avatar.Generate();
				avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select);

				name = fdata.name;

				//アバター指定
				if (clipCamera != null)
				{
					clipCamera.camera.orthographicSize = 60f;	//アバターだとニーヘッドなので枠内に収まるように
					clipCamera.camera.clearFlags = CameraClearFlags.Depth;
				}
				
				//レアリティ
				int rarity = fdata.rarity_id;
				
				// For rarity 3, stars sit at posStar's x plus 0, 20 and 40; zero or negative
				// rarity adds none.
				for (int i=0; i<rarity; ++i)
				{
					GameObject star = GameObject.Instantiate(imageStar) as GameObject;
					star.renderer.material.mainTexture = texStar;
					star.transform.position = posStar.transform.position + new Vector3(20f*i,0f,0f);
					// Parenting to the panel keeps the stars under its transform.
					star.transform.parent = this.transform;
				}
				
				imagePosition.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(fdata.position_id);
			}
		}
		// Gets null when neither branch found a record.
		labelName.Text = name;
	}
}
