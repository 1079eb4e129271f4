using UnityEngine;

public class PlayerNameLabel : MonoBehaviour 
{
	private Label nameLabel;
	public string playerName;
	
    // Update the player's name to the list item
	public void UpdatePlayerName(GameObject player)
	{
		// Fetched on every call, so this works even when it is called before Awake or Start.
		nameLabel = GetComponent<Label>();
		nameLabel.Text = player.name;
	}
}
