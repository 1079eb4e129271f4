/*
 * Shows one of ten self-introduction strings, chosen by ID, through the object's
 * SystemFontRenderer. Only entries 0 and 1 are filled, and ID must be 0 to 9.
 */
using UnityEngine;

public class SelfIntroduce : MonoBehaviour
{
	SystemFontRenderer fontRenderer;
	public int ID;
	string[] selfIntroduce = new string[10];

	void Awake ()
	{
		selfIntroduce[0] = "フレンド募集\nディフェンダー自慢のクラブです。";
		selfIntroduce[1] = "選抜希望！\nTwitter見てね。";
	}
	void Start ()
    {
		fontRenderer = GetComponent<SystemFontRenderer>();
		fontRenderer.BindMaterial(renderer.material);
		fontRenderer.text = selfIntroduce[ID];
	}
	
	void Update ()
	{
	
	}
}
