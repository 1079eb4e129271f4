/*
 * Turns a player's stats into display strings and lets each stat label show one of them.
 * GetPlayerParameters fills a static 24-slot array indexed by paramIndex for one player at a time,
 * so it must run before the ShowTheNumber calls of the labels meant for that player; every label
 * reads whichever player was filled in last. Keepers and field players fill different slots. For
 * opponents the experience and point slots are blanked, and under one constant setting, when a
 * TeamManager is present, the stats are replaced by text from TextDataManager.
 */
using UnityEngine;

public class PlayerParameterRenderer : MonoBehaviour
{
	/// <summary>
	/// Values run from Kick = 0 to AllocatablePt = 23, matching textData's 24 slots; Exp is 22 and
	/// AllocatablePt 23, the literals the keeper branch uses.
	/// </summary>
	public enum paramIndex
	{
		Kick,
		KickBonus,
		Header,
		HeaderBonus,
		Speed,
		SpeedBonus,
		Toughness,
		ToughnessBonus,
		Stamina,
		StaminaBonus,
		Agilty,
		AgilityBonus,
		Assist,
		AssistBonus,
		Control,
		ControlBonus,
		Defense,
		DefenseBonus, 
		Tactics,
		Jump,
		Saving,
		Level,
		Exp,
		AllocatablePt
	}

	/// <summary>
	/// Looked up again on every ShowTheNumber call.
	/// </summary>
	private Label fontRenderer;
	public GameObject player; 
	/// <summary>
	/// Chooses which textData slot this object shows.
	/// </summary>
	public paramIndex index;

    // Contains infomration of player's parameters
            static private string[] textData = new string[24];
	
	public static void GetPlayerParameters(GameObject player, bool isOpponent)
	{
        string opponentText = TextDataManager.Change("C_PLAYER_WINDOW_OPPONENT_INVAID");
	    bool  matchFlag = false;
       
	    // matchFlag only records whether a TeamManager is found in the scene; it is one of three
	    // conditions for masking opponent stats.
	    TeamManager team = FindObjectOfType(typeof(TeamManager)) as TeamManager ;
	    if(team)
        {
            matchFlag = true;
        }


		// Only the exact tag "Goal Keeper" takes this branch; any other tag is read as a field
		// player.
		if (player.tag == "Goal Keeper")
			{
				GoalKeeper GKContext = player.GetComponent<GoalKeeper>();
                DebugTool.LogWarning(GKContext);
                textData[(int)paramIndex.Level] = GKContext.CurrentLevel.ToString();
				
				// The keeper branch writes only Level, Jump, Toughness, Saving, Stamina, Defense,
				// Exp and AllocatablePt; Kick, Tactics and the bonus slots keep what an earlier
				// call left, since textData is static.
				textData[(int)paramIndex.Jump] = GKContext.Jump.ToString();
				textData[(int)paramIndex.Toughness] = GKContext.Toughness.ToString();
			
			
				textData[(int)paramIndex.Saving] = GKContext.Saving.ToString();
				textData[(int)paramIndex.Stamina] =  GKContext.Stamina.ToString();

				textData[(int)paramIndex.Defense] = GKContext.Defense.ToString();
                // Reset the value of Exp and allocable point
			    textData[22] = string.Empty;
                if (!isOpponent)
                {
                    bool isLevelMax = false;
                    isLevelMax = GKContext.CurrentLevel >= GKContext.MaxLevel;
                    if (!isLevelMax)
                    {
                        // Experience shows as a percentage of the next level, e.g. CurrentEXP 30
                        // and NeededEXP 120 give "25%"; at or above MaxLevel the slot stays empty.
                        textData[22] = (GKContext.CurrentEXP * 100 / GKContext.NeededEXP).ToString() + "%";
                    }
                    textData[23] = GKContext.AllocatablePt.ToString();
                }
                else
                {
                    textData[23] = string.Empty;
                }
                // Masking needs all three: the DRAW_OPPPSING_STATUS constant equal to 0, an
                // opponent and a TeamManager in the scene. Slots 19, 6, 20, 8 and 16 are Jump,
                // Toughness, Saving, Stamina and Defense.
                if (GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0 && isOpponent && matchFlag)
                {
                    textData[19] = opponentText;
                    textData[6] = opponentText;
                    textData[20] = opponentText;
                    textData[8] = opponentText;
                    textData[16] = opponentText;
                }
            }
		else
		{
			
			FieldPlayer FieldPlayerContext = player.GetComponent<FieldPlayer>();
            DebugTool.LogWarning(FieldPlayerContext);

            textData[(int)paramIndex.Level] =  FieldPlayerContext.CurrentLevel.ToString();
        
            // Base lv parameter
            textData[(int)paramIndex.Kick] = FieldPlayerContext.ShotPower.ToString();
            // A bonus slot holds text only when the bonus is above 0, so zero or negative bonuses
            // draw nothing beside the stat; each stat below repeats this.
            if (FieldPlayerContext.ShotBonus > 0)
            {
                textData[(int)paramIndex.KickBonus] = FieldPlayerContext.ShotBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.KickBonus] = string.Empty;
            }
			
			textData[(int)paramIndex.Header] = FieldPlayerContext.Header.ToString();
            if (FieldPlayerContext.HeaderBonus > 0)
            {
                textData[(int)paramIndex.HeaderBonus] = FieldPlayerContext.HeaderBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.HeaderBonus] = string.Empty;
            }
			
			textData[(int)paramIndex.Speed] = FieldPlayerContext.Speed.ToString();
            if (FieldPlayerContext.SpeedBonus > 0)
            {
                textData[(int)paramIndex.SpeedBonus] = FieldPlayerContext.SpeedBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.SpeedBonus] = string.Empty;
            }
			
			textData[(int)paramIndex.Toughness] = FieldPlayerContext.Toughness.ToString();
            if (FieldPlayerContext.ToughnessBonus > 0)
            {
                textData[(int)paramIndex.ToughnessBonus] = FieldPlayerContext.ToughnessBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.ToughnessBonus] = string.Empty;
            }

            textData[(int)paramIndex.Stamina] = FieldPlayerContext.Stamina.ToString();
            if (FieldPlayerContext.StaminaBonus > 0)
            {
                textData[(int)paramIndex.StaminaBonus] = FieldPlayerContext.StaminaBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.StaminaBonus] = string.Empty;
            }

            textData[(int)paramIndex.Agilty] = FieldPlayerContext.Agility.ToString();
            if (FieldPlayerContext.AgilityBonus > 0)
            {
                textData[(int)paramIndex.AgilityBonus] = FieldPlayerContext.AgilityBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.AgilityBonus] = string.Empty;
            }

            textData[(int)paramIndex.Assist] = FieldPlayerContext.Assist.ToString();
            if (FieldPlayerContext.AssistBonus > 0)
            {
                textData[(int)paramIndex.AssistBonus] = FieldPlayerContext.AssistBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.AssistBonus] = string.Empty;
            }

            textData[(int)paramIndex.Control] = FieldPlayerContext.Control.ToString();
            if (FieldPlayerContext.ControlBonus > 0)
            {
                textData[(int)paramIndex.ControlBonus] = FieldPlayerContext.ControlBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.ControlBonus] = string.Empty;
            }

            textData[(int)paramIndex.Defense] = FieldPlayerContext.Defense.ToString();
            if (FieldPlayerContext.DefenseBonus > 0)
            {
                textData[(int)paramIndex.DefenseBonus] = FieldPlayerContext.DefenseBonus.ToString();
            }
            else
            {
                textData[(int)paramIndex.DefenseBonus] = string.Empty;
            }
			
			textData[(int)paramIndex.Tactics] = FieldPlayerContext.Tactics.ToString();

            // Reset the value of Exp and allocable point
            textData[(int)paramIndex.Exp] = string.Empty;
			textData[(int)paramIndex.AllocatablePt] = string.Empty;
            // Same rule as the keeper branch: own players get a percentage, blank at max level,
            // and their point count, while opponents get blanks.
            if (!isOpponent)
            {
                bool isLevelMax = false;
                isLevelMax = FieldPlayerContext.CurrentLevel >= FieldPlayerContext.MaxLevel;
                if (!isLevelMax)
                {
                    textData[(int)paramIndex.Exp] = (FieldPlayerContext.CurrentEXP * 100 / FieldPlayerContext.NeededEXP).ToString() + "%";
                }
                textData[(int)paramIndex.AllocatablePt] = FieldPlayerContext.AllocatablePt.ToString();
            }
            else
            {
                textData[(int)paramIndex.AllocatablePt] = string.Empty;
            }

            // When masked, each base stat shows the replacement text and every bonus is cleared,
            // so no bonus number appears beside it.
            if (GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0 && isOpponent && matchFlag)
            {
                textData[(int)paramIndex.Kick] = opponentText;
                textData[(int)paramIndex.Header] = opponentText;
                textData[(int)paramIndex.Speed] = opponentText;
                textData[(int)paramIndex.Toughness] = opponentText;
                textData[(int)paramIndex.Stamina] = opponentText;
                textData[(int)paramIndex.Agilty] = opponentText;
                textData[(int)paramIndex.Assist] = opponentText;
                textData[(int)paramIndex.Control] = opponentText;
                textData[(int)paramIndex.Defense] = opponentText;
                textData[(int)paramIndex.Tactics] = opponentText;
                textData[(int)paramIndex.KickBonus] = string.Empty;
                textData[(int)paramIndex.HeaderBonus] = string.Empty;
                textData[(int)paramIndex.SpeedBonus] = string.Empty;
                textData[(int)paramIndex.ToughnessBonus] = string.Empty;
                textData[(int)paramIndex.StaminaBonus] = string.Empty;
                textData[(int)paramIndex.AgilityBonus] = string.Empty;
                textData[(int)paramIndex.AssistBonus] = string.Empty;
                textData[(int)paramIndex.ControlBonus] = string.Empty;
                textData[(int)paramIndex.DefenseBonus] = string.Empty;
            }
        }
	}
	
	/// <summary>
	/// Shows the slot filled by the latest GetPlayerParameters call. For the AllocatablePt slot,
	/// "0" is drawn white and any other text yellow, including the empty string written for
	/// opponents.
	/// </summary>
	public void ShowTheNumber()
	{
		
		fontRenderer = GetComponent<Label>();
			
		fontRenderer.Text = textData[(int)index];
		if (index == paramIndex.AllocatablePt)
        {
            if (fontRenderer.Text.CompareTo("0") == 0)
            {
                fontRenderer.textColor = Color.white;
            }
            else
            {
                fontRenderer.textColor = Color.yellow;
            }
        }
	}
	
}
