using UnityEngine;

public class FriendListItem : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Holds the friend's display name. Nothing in this class reads it.
    /// </summary>
    public string Name { get; set; }
}
