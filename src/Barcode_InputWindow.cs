/*
 * Shows a modal text-entry window and reports through a callback how it was closed. OpendWindow
 * clears the field, puts a screen mask under the window, activates it and stores the callback. The
 * OK or Cancel handler then closes it once: it destroys the mask, hides the window and passes 1 or
 * 0 to the callback. The text read on OK stays available from getBarcode.
 */
using UnityEngine;

public class Barcode_InputWindow : MonoBehaviour {

	public delegate void Callback(int _result);
	private Callback callback;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	

	public TextField inputField;

	private string inputStr = string.Empty;

	private bool isPushButton = false;


	public string getBarcode()
	{
		return inputStr;
	}

	void Awake () {
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//===============================================================//
	public void OpendWindow(Callback _callback)
	{
		inputStr = string.Empty;
		inputField.Text = inputStr;


		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;

		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;


		GameStateManager.DeactivateChildren(this.gameObject, true);

		this.gameObject.SetActiveRecursively(true);



		callback = _callback;

		isPushButton = false;
	}
	//===============================================================//
	public void CloseWindow(int nCallbackResult)
	{
		Object.Destroy(objectScreenMask);

		GameStateManager.DeactivateChildren(this.gameObject, false);

		this.gameObject.SetActiveRecursively(false);

		if(callback != null)
		{
			callback(nCallbackResult);
		}
	}


	//===============================================================//
	public void OnButtonClickOK()
	{
		// Repeated clicks are ignored, so the callback fires only once per opening; OpendWindow
		// clears the flag again.
		if(isPushButton) { return; }


		// Read before closing; after Cancel, getBarcode returns the empty string set on opening.
		inputStr = inputField.Text;
		
		isPushButton = true;
		
		CloseWindow(1);
	}
	//===============================================================//
	public void OnButtonClickCancel()
	{
		if(isPushButton) { return; }
		
		
		isPushButton = true;
		
		CloseWindow(0);
	}
}
