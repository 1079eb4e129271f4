using UnityEngine;

public class FriendScrollList : MonoBehaviour
{
    public UIScrollList list;
    public Transform friendBanner;
	// Use this for initialization
	void Start ()
	{
	    // The loop runs exactly once, so the list always gets a single banner.
	    for (int i = 0; i < 1; i++)
	    {
            // The banner is created at a fixed position. AddItem places it inside the list.
            var banner = (Transform)Instantiate(friendBanner, new Vector3(0, 2, -1), Quaternion.identity);

            list.AddItem(banner.gameObject);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
