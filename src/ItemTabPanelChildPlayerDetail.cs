/*
 * Shows a footballer's detail card in an item tab panel. activate brings the panel in and calls
 * setup, which sets the rarity stars, name, icons and barcode icon and fills the stat and skill
 * labels through the static setPlayerParamsLabel. setup does not build the avatar; it stores the
 * data in a static field, and Update builds the avatar once an AvatarController is found under the
 * preview object. The OK and cancel handlers hand control back to the listener or the parent
 * panel.
 */
using UnityEngine;

public class ItemTabPanelChildPlayerDetail : ItemTabPanelChild
{

	/// <summary>
	/// Indexes into mPlayerParams; COUNT sizes that array, so its twelve slots match the twelve
	/// members above it.
	/// </summary>
	public enum Param
	{
		KICK,
		HEADING,
		SPEED,
		TOUGHNESS,
		STAMINA,
		FINISH,
		ASSIST,
		CONTROL,
		DEFENSE,
		STRATEGY,
		JUMP,
		SAVING,
		COUNT
	}

	/// <summary>
	/// Goalkeepers reuse the same label slots: slots 0 to 4 show keeper stats under keeper
	/// captions, and slots 5 to 9 (UNUSE_TOP to UNUSE_BTM) are hidden.
	/// </summary>
	private enum Keeper
	{
		JUMP,
		TOUGHNESS,
		SAVING,
		STAMINA,
		DEFENSE,
		UNUSE_TOP,
		UNUSE1,
		UNUSE2,
		UNUSE3,
		UNUSE_BTM
	}

	public interface OnClickListener : OnClickListenerBase
	{
		void onCLickOk(ItemTabPanelChild itemTabPanelChild);
	}

	public GameObject mAvatarPreview;
	public Label mPlayerName;
	public GameObject barcodeIcon;
	public Label[] mPlayerParams = new Label[(int)Param.COUNT];
	public GameObject[] mKeeperParams = new GameObject[2];
	public GameObject mNationalityIcon;
	public GameObject mPositionIcon;
	public GameObject[] mStars;
	public Label[] mPlayerSkills = new Label[3];
	/// <summary>
	/// Caption text ids indexed by Keeper values 0 to 4, so their order must follow that enum.
	/// </summary>
	private static string[] sKeeperParamNames = new string[]
	{
		"C_BARCODE_LABEL_JUMP",
		"C_BARCODE_LABEL_TOUGHNESS",
		"C_BARCODE_LABEL_SAVING",
		"C_BARCODE_LABEL_STAMINA",
		"C_BARCODE_LABEL_DEFENSE"
	};
	/// <summary>
	/// Caption text ids indexed by Param values KICK to STAMINA, so their order must follow that
	/// enum.
	/// </summary>
	private static string[] sFieldParamNames = new string[]
	{
		"C_BARCODE_LABEL_KICK",
		"C_BARCODE_LABEL_HEADING",
		"C_BARCODE_LABEL_SPEED",
		"C_BARCODE_LABEL_TOUGHNESS",
		"C_BARCODE_LABEL_STAMINA"
	};

	//--------------------------------------------------
	public override void activate( ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false )
	{
		// Without a panel manager the child is neither activated nor set up.
		if( mPanelManager == null ) return;

		base.activate( parent, itemData, count, skip );

		mPanelManager.BringIn( GetComponent<UIPanel>() );

		setup( itemData );

	}

	//--------------------------------------------------
	static CommonFootballerData _itemData = null;

	/// <summary>
	/// _itemData is static, so all instances share the pending data and the last setup wins. The
	/// avatar is created on the first frame an AvatarController exists under mAvatarPreview while
	/// data is pending, and clearing the field stops it being rebuilt every frame.
	/// </summary>
	void Update()
	{
		PlayerAvatar.AvatarController pc = mAvatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if( pc != null && _itemData != null)
		{
			ItemTabPanelChildAvatarDetail.createAvatar( null, mAvatarPreview, _itemData );
			_itemData = null;
		}
	}

	//--------------------------------------------------
	private void setup( CommonFootballerData itemData )
	{
		mAvatarPreview.transform.parent = GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(mAvatarPreview, true);
		mAvatarPreview.SetActiveRecursively(true);

		// A star is shown when its index is below rarity_id; with rarity_id 3 and five stars,
		// indices 0 to 2 are shown and 3 and 4 hidden.
		for( int index = 0; index < mStars.Length; index++ )
		{
			GameStateManager.DeactivateChildren(mStars[index],  index < itemData.rarity_id );
			mStars[index].SetActiveRecursively( index < itemData.rarity_id );
		}

		_itemData = itemData;

		mPlayerName.Text = itemData.name;
		setPlayerParamsLabel( itemData, mPlayerParams, mKeeperParams, mPlayerSkills );


		// nationality id
		mNationalityIcon.renderer.material.mainTexture = itemData.nationalityData.LoadIcon();

		//サムネイル画像は、課金ガチャのデザイン上、ワキをハミ出してくる程の両手広げポーズ
		//  が必要だったので、本カードの画像ではポジション違いの画像使うようデザイン変更されました。
		//  下記は本カードのサムネイル作成する処理。
		// settype
		mPositionIcon.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(itemData.position_id);

		///------------------------------
		///バーコードアイコンの表示制御を追加
		///------------------------------
		bool isBarcode = false;
		int _id = 0;
		// This is an exact type match. Only data whose runtime type is PcFootballerData is checked
		// against the barcode awards; any other data type shows the barcode icon.
		if (itemData.GetType() == typeof( PcFootballerData ) )
		{
			_id = (( PcFootballerData )itemData).id;

			if (Utility.IsBarcodeAwards(_id))
			{
				isBarcode = true;
			}
		}
		else
		{
			isBarcode = true;
		}

		DebugTool.LogWarning("isBarcode=" + isBarcode);

		if (isBarcode)
		{
			GameStateManager.DeactivateChildren(barcodeIcon, true);
			barcodeIcon.SetActiveRecursively(true);
		}
		else
		{
			GameStateManager.DeactivateChildren(barcodeIcon, false);
			barcodeIcon.SetActiveRecursively(false);
		}
		///------------------------------
	}

	//--------------------------------------------------
	public static void setPlayerParamsLabel(CommonFootballerData playerData, Label[] playerParams, GameObject[] keeperParams, Label[] playerSkills)
	{
		bool isGoalKeeper = playerData.position_id == FootballerPositionType.GK;
		if (! isGoalKeeper)
		{
			playerParams[(int)Param.KICK].Text = playerData.kick.ToString();
			playerParams[(int)Param.HEADING].Text = playerData.heading.ToString();
			playerParams[(int)Param.SPEED].Text = playerData.speed.ToString();
			playerParams[(int)Param.TOUGHNESS].Text = playerData.toughness.ToString();
			playerParams[(int)Param.STAMINA].Text = playerData.stamina.ToString();
			playerParams[(int)Param.FINISH].Text = playerData.finish.ToString();
			playerParams[(int)Param.ASSIST].Text = playerData.assist.ToString();
			playerParams[(int)Param.CONTROL].Text = playerData.control.ToString();
			playerParams[(int)Param.DEFENSE].Text = playerData.defense.ToString();
			playerParams[(int)Param.STRATEGY].Text = playerData.strategy.ToString();
			
			// Field captions go to the first five slots: every Label under the value label's
			// parent, except the value label itself, is overwritten.
			for (int i = (int)Param.KICK; i <= (int)Param.STAMINA; i++)
			{
				Label[] _labels = playerParams[i].transform.parent.gameObject.GetComponentsInChildren<Label>();
				foreach (var _label in _labels)
				{
					if(_label != playerParams[i])
					{
						_label.Text	= TextDataManager.Change(sFieldParamNames[i]);
					}
				}
			}
		}
		else
		{
			// Keeper stats fill slots 0 to 4 by Keeper value, so the KICK slot shows jump, HEADING
			// toughness, SPEED saving, TOUGHNESS stamina and STAMINA defense.
			playerParams[(int)Keeper.JUMP].Text = playerData.jump.ToString();
			playerParams[(int)Keeper.TOUGHNESS].Text = playerData.toughness.ToString();
			playerParams[(int)Keeper.SAVING].Text = playerData.saving.ToString();
			playerParams[(int)Keeper.STAMINA].Text = playerData.stamina.ToString();
			playerParams[(int)Keeper.DEFENSE].Text = playerData.defense.ToString();

			for (int i = (int)Keeper.JUMP; i <= (int)Keeper.DEFENSE; i++)
			{
				Label[] _labels = playerParams[i].transform.parent.gameObject.GetComponentsInChildren<Label>();
				foreach (var _label in _labels)
				{
					if(_label != playerParams[i])
					{
						_label.Text	= TextDataManager.Change(sKeeperParamNames[i]);
					}
				}
			}
			
			// Hides the parents of slots 5 to 9; slots 10 and 11 are left untouched in both
			// branches.
			for (int i = (int)Keeper.UNUSE_TOP; i <= (int)Keeper.UNUSE_BTM; i++)
			{
				GameStateManager.DeactivateChildren(playerParams[i].transform.parent.gameObject, false);
				playerParams[i].transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
		
		foreach (GameObject keeper in keeperParams)
		{
			GameStateManager.DeactivateChildren(keeper, false);
			keeper.SetActiveRecursively(false);
		}
		
		int[] skills = new int[]{playerData.skill_id1, playerData.skill_id2, playerData.skill_id3};
		// Skills are filled only when exactly three skill labels are given.
		if (playerSkills.Length == skills.Length)
		{
			int i = 0;
			foreach (var skill in skills)
			{
				// Names are packed to the front: ids {0, 12, 7} with both found put skill 12 in
				// label 0 and skill 7 in label 1. Ids of 0 or less, and ids with no SkillData, are
				// skipped.
				if (skill > 0)
				{
					SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skill);
					if (skillData != null)
					{
						playerSkills[i++].Text = skillData.name;
					}
				}
			}
			// Labels after the last filled one are cleared, so the third label in that example
			// becomes empty.
			for (; i < skills.Length; i++)
			{
				playerSkills[i].Text = null;
			}
		}
	}
	
	//--------------------------------------------------
	public void onCLickOk()
	{
		if (mOnClickListener != null)
		{
			(( OnClickListener )mOnClickListener).onCLickOk(this);
		}
	}
	
	//--------------------------------------------------
	public void onCLickCancel()
	{
		mParent.backFromChild(0);
	}
}
