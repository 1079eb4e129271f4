using UnityEngine;

public class FriendList : MonoBehaviour
{
    public UIPanelManager uiPanelManager;
    public Transform itemPrefab;
    public UIScrollList uiScrollList;

	// Use this for initialization
	void Start ()
	{

	    // Starts background music track 0 when the friend list page opens.
	    Sound.PlayBgm(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

}
