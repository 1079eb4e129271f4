/*
 * Shows one owned footballer in the item-target list and decides which of its buttons appear.
 * SetData wires the buttons and stores the index, item and callback, then SetupParam fills the
 * labels, stars and position icon. SetupButton works out the buttons from the footballer and the
 * item. It runs at OnEnable, after each SetupParam, and every frame while an item is set. The info
 * and select buttons report the row's index and footballer to the callback with StateInfo or
 * StateSelect.
 */
using UnityEngine;

public class SelectPlayerPanel : MonoBehaviour
{
	public delegate void Callback(int _index, OwnedFootballerData _data, SelectPlayerState _result);

	// 星用プレハブ
	public GameObject prefabStar;
	
	// ポジション
	public GameObject iconPosition;
	public Label labelName;	
	public Label labelLevel;
	public Label labelPower;
	public LabelButton[] buttonInfo;
	public LabelButton buttonSelect;

	private int index;
	private OwnedFootballerData footballerData = null;
	private ItemData useItemData = null;
	/// <summary>
	/// Stars already created on this row. It is kept between calls so the star loop only adds what
	/// is missing.
	/// </summary>
	private int starNum = 0;
	private Callback callback = null;
	/// <summary>
	/// Position of the loaded icon. -1 forces a load the first time.
	/// </summary>
	private int position_id = -1;
	/// <summary>
	/// Original select-button text, saved while it is replaced by the not-usable text. Null means
	/// the original text is currently shown.
	/// </summary>
	private string selectLabelText = null;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Eligibility is recomputed every frame because the footballer's level, stats or skills
		// can change while the row is on screen.
		if(null != useItemData)
		{ SetupButton();}
	}

	public void OnEnable()
	{
		SetupButton();
	}

	public void SetData(int _index, OwnedFootballerData _data, ItemData _item, Callback _callback)
	{
		// A null footballer leaves the earlier binding and the callback as they were.
		if(_data != null)
		{
			callback = _callback;
			buttonInfo[0].scriptWithMethodToInvoke = this;
			buttonInfo[1].scriptWithMethodToInvoke = this;
			buttonSelect.scriptWithMethodToInvoke = this;
			index = _index;
			useItemData = _item;

			SetupParam(_data);
		}
	}

	public void SetupParam(OwnedFootballerData _data)
	{
		footballerData = _data;
		if(footballerData != null)
		{
			labelName.Text = footballerData.commonData.name;
			labelLevel.Text = string.Format("Lv.{0}", footballerData.level.ToString());
			labelPower.Text = footballerData.GetTotal().ToString();
	
			RarityData rarity = (RarityData)DataBase.ManagerBase<RarityDataManager, RarityData>.Get(footballerData.commonData.rarity_id);
			int num = rarity.id;
			// A rarity id of 4 on a row that already has 2 stars adds stars 2 and 3 at x offsets
			// -262 and -238. Existing stars are never removed here.
			while(starNum < num)
			{
				GameObject star = Instantiate(prefabStar) as GameObject;
				star.transform.parent = transform;
				star.transform.position = transform.position + new Vector3(-310 + starNum * 24, -15, -1);	//#1318
				star.layer = gameObject.layer;
				++starNum;
			}

			// The texture is loaded only when the position changes.
			if(position_id != (int)footballerData.commonData.position_id)
			{
				position_id = (int)footballerData.commonData.position_id;
				iconPosition.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath(position_id, true), typeof(Texture2D)) as Texture2D;
			}
		}
		SetupButton();
	}

	private void SetupButton()
	{
		bool flag = false;
		bool nopo = false;

		if(footballerData != null)
		{
			// buttonInfo[0] shows when the footballer has no bonus points left, buttonInfo[1] when
			// it has some.
			flag = footballerData.bonus_point <= 0;
			
			GameStateManager.DeactivateChildren(buttonInfo[0].gameObject, flag);
			GameStateManager.DeactivateChildren(buttonInfo[1].gameObject, !flag);
			buttonInfo[0].gameObject.SetActiveRecursively(flag);
			buttonInfo[1].gameObject.SetActiveRecursively(!flag);
			
			// From here flag means whether the select button shows. Item categories not handled
			// below leave it false, which hides the button.
			flag = false;
			if(null != useItemData)
			{
				// レベルアップ
				if(ItemCategoryId.LEVEL_UP == useItemData.category_id)
				{
					flag = footballerData.level < footballerData.levelMax;
				}
				// ステータスリセット
				else if(ItemCategoryId.STATUS_RESET == useItemData.category_id)
				{
					flag = footballerData.GetParamTotal() > 0;
				}
				// スキルボール
				else if(ItemCategoryId.SKILL_BALL == useItemData.category_id)
				{
					int[] ball_skill = { footballerData.skill_id1, footballerData.skill_id2, footballerData.skill_id3 };
					SkillData new_skill = SkillDataManager.GetSkill(useItemData.id);
					// Each empty slot, unrelated skill or weaker version allows the item. A slot
					// whose skill is the same, or shares its logic skill at an equal or higher
					// level, blocks it and stops the loop. Example: slots {0, 5, 7}, a ball of
					// skill 5 at level 2 and skill 5 already at level 3. Slot 0 sets flag, then
					// slot 1 sets nopo and the loop breaks.
					for(sbyte i = 0; i < 3; ++i)
					{
						if(ball_skill[i] == 0)
						{
							flag = true;
						}
						else
						{
							SkillData get_skill = (SkillData)DataBase.ManagerBase<SkillDataManager, SkillData>.Get(ball_skill[i]);
							
							if(ball_skill[i] == new_skill.skill_id)
							{
								if(get_skill.level >= new_skill.level)
								{
									flag = false;
									nopo = true;
									break;
								}
								else
								{
									flag = true;
								}
							}
							else if(get_skill.logic_skill_id == new_skill.logic_skill_id)
							{
								if(get_skill.level >= new_skill.level)
								{
									flag = false;
									nopo = true;
									break;
								}
								else
								{
									flag = true;
								}
							}
                            else
                            {
                                flag = true;
                            }
						}
					}
				}
				// スキルスポイト
				else if(ItemCategoryId.SKILL_SPOIT == useItemData.category_id)
				{
					flag = footballerData.skill_slot_number > 0;
				}
			}

			// When blocked, the select button stays visible but cannot be pressed or seen as a
			// button, and its label shows the not-usable text. The original text is saved only
			// once, so repeated frames keep it.
			if(nopo)
			{
				Label selectLabel = buttonSelect.transform.FindChild("View").GetComponent<Label>();
				if(null == selectLabelText)
				{ selectLabelText = selectLabel.Text;}
				buttonSelect.GetComponent<LabelButton>().enabled = false;
				buttonSelect.GetComponent<MeshRenderer>().enabled = false;
				selectLabel.Text = LegendTextDataManager.Change("ITEM_NOT_USE");
			}
			else
			{
				// The original label and button are restored only when they had been replaced
				// before.
				if(null != selectLabelText)
				{
					buttonSelect.GetComponent<LabelButton>().enabled = true;
					buttonSelect.GetComponent<MeshRenderer>().enabled = true;
					buttonSelect.transform.FindChild("View").GetComponent<Label>().Text = selectLabelText;
					selectLabelText = null;
				}
				GameStateManager.DeactivateChildren(buttonSelect.gameObject, flag);
				buttonSelect.gameObject.SetActiveRecursively(flag);
			}
		}
		else
		{
			// With no footballer every button is hidden.
			GameStateManager.DeactivateChildren(buttonInfo[0].gameObject, false);
			GameStateManager.DeactivateChildren(buttonInfo[1].gameObject, false);
			GameStateManager.DeactivateChildren(buttonSelect.gameObject, false);
			buttonInfo[0].gameObject.SetActiveRecursively(false);
			buttonInfo[1].gameObject.SetActiveRecursively(false);
			buttonSelect.gameObject.SetActiveRecursively(false);
		}
	}

	// ボタンが押された
	private void ClickInfoButton()
	{
		DebugTool.Log("ClickInfoButton");
		if(null != callback)
		{
			callback(index, footballerData, SelectPlayerState.StateInfo);
		}
	}

	private void ClickSelectButton()
	{
		DebugTool.Log("ClickSelectButton");
		if(null != callback)
		{
			callback(index, footballerData, SelectPlayerState.StateSelect);
		}
	}
}
