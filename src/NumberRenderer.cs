using UnityEngine;

/// <summary>
/// Wraps the Label on the same object; the colour is applied only in Awake, so later setColor
/// changes have no effect.
/// </summary>
public class NumberRenderer : MonoBehaviour {

Label fontRenderer;
    public Color setColor;

	// Use this for initialization
	void Awake () {
fontRenderer = GetComponent<Label>();
fontRenderer.textColor = setColor;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateTheNumber(int number)
	{
fontRenderer.Text= number.ToString();
	}

	public void SetText(string _str)
	{
fontRenderer.Text = _str;
	}
}
