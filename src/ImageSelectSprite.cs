/*
 * Swaps the renderer's material to the entry picked by SelectImage, and each frame rescales a
 * child Label against this object's starting scale.
 */
using UnityEngine;

public class ImageSelectSprite : MonoBehaviour {
	public Material[] m_MaterialList = new Material[10];

	private Vector3 m_vDefScl;

	private Renderer m_Renderer;
	public Label	m_ChildText;
	private bool m_bUpdate;
	private int m_nImageIndex;

	public  int SelectImage{
		get { return m_nImageIndex; }
		set{
			m_nImageIndex = value;
			// The material swap is deferred to Update; the value must be a valid index into
			// m_MaterialList.
			m_bUpdate = true;
		}
	}

	// Use this for initialization
	void Start () {
		m_Renderer = (Renderer)transform.gameObject.GetComponent("Renderer");
		m_ChildText = transform.gameObject.GetComponentInChildren<Label>();
		m_vDefScl = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_ChildText){
			float fWidth  = m_ChildText.textWidth;
			float fHeight = m_ChildText.textHeight;
			
			m_ChildText.gameObject.transform.localPosition = new Vector3(0,0,-1);
			// Text size is divided by the starting scale; e.g. textWidth 200 with a starting x
			// scale of 2 gives 100.
			m_ChildText.gameObject.transform.localScale = new Vector3(fWidth / m_vDefScl.x,fHeight / m_vDefScl.y ,1);
		}
		
		if ( m_bUpdate && m_Renderer != null){
			m_Renderer.material = m_MaterialList[m_nImageIndex];
			m_bUpdate = false;
		}
	}
}
