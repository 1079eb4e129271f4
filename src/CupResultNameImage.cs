/*
 * Lays out a row of textured copies of imagePrefab that spell a cup result title, centred on this
 * object. The row is built from the result, phase and count textures, the cup number's digits and
 * TexDai. SetImage rebuilds the row, Clear destroys it, and SetAlpha and SetColor tint every
 * piece. The cached alpha is shared, so SetColor keeps the current transparency.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupResultNameImage : MonoBehaviour {

	public Texture2D[] TexNumberList;
	public Texture2D[] TexPhaseList;
	public Texture2D TexDai;
	public Texture2D TexCount;
	public Texture2D TexResult;

	public GameObject imagePrefab = null;

	/// <summary>
	/// Width of the row as laid out by SetImage; 0 after Clear.
	/// </summary>
	private float total_w = 0f;

	private List<GameObject> imageList = new List<GameObject>();

	private float alpha = 1f;

	void Awake () {
	}

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Each piece is placed left of the previous ones, at total_w plus half its own width, and then
	/// every piece shifts right by half the total. For example, widths 100 and 80 give centres -50
	/// and -140, which the shift of 90 moves to 40 and -50.
	/// </summary>
	public void SetImage( int _cup_number, int _phase_id, float _alpha = 1f ) {
		Clear();
		total_w = 0f;

		Texture2D _tex = null;
		float w = 0f, h = 0f;
		GameObject img;

		img = Instantiate(imagePrefab) as GameObject;
		_tex = TexResult;
		w = _tex.width;
		h = _tex.height;
		img.renderer.material.mainTexture = _tex;
		// Scale is a tenth of the texture size on x and z.
		img.transform.localScale = new Vector3( (float)w/10f, 1f, (float)h/10f );
		img.transform.parent = gameObject.transform;
		img.transform.position = gameObject.transform.position - new Vector3( total_w+w/2f, 0f, 0f );
		imageList.Add(img);
		total_w += w;

		img = Instantiate(imagePrefab) as GameObject;
		// Phase ids start at 1 here.
		_tex = TexPhaseList[_phase_id-1];
		w = _tex.width;
		h = _tex.height;
		img.renderer.material.mainTexture = _tex;
		img.transform.localScale = new Vector3( (float)w/10f, 1f, (float)h/10f );
		img.transform.parent = gameObject.transform;
		img.transform.position = gameObject.transform.position - new Vector3( total_w+w/2f, 0f, 0f );
		imageList.Add(img);
		total_w += w;

		img = Instantiate(imagePrefab) as GameObject;
		_tex = TexCount;
		w = _tex.width;
		h = _tex.height;
		img.renderer.material.mainTexture = _tex;
		img.transform.localScale = new Vector3( (float)w/10f, 1f, (float)h/10f );
		img.transform.parent = gameObject.transform;
		img.transform.position = gameObject.transform.position - new Vector3( total_w+w/2f, 0f, 0f );
		imageList.Add(img);
		total_w += w;

		// Digits come out least significant first and each lands further left, so 12 reads "1 2".
		// The j == 0 test still draws a single 0 for cup number 0.
		for( int i = _cup_number, j = 0; j == 0 || i != 0; j++, i/=10 ) {
			img = Instantiate(imagePrefab) as GameObject;
			_tex = TexNumberList[i%10];
			w = _tex.width;
			h = _tex.height;
			img.renderer.material.mainTexture = _tex;
			img.transform.localScale = new Vector3( (float)w/10f, 1f, (float)h/10f );
			img.transform.parent = gameObject.transform;
			img.transform.position = gameObject.transform.position - new Vector3( total_w+w/2f, 0f, 0f );
			imageList.Add(img);
			total_w += w;
		}

		img = Instantiate(imagePrefab) as GameObject;
		_tex = TexDai;
		w = _tex.width;
		h = _tex.height;
		img.renderer.material.mainTexture = _tex;
		img.transform.localScale = new Vector3( (float)w/10f, 1f, (float)h/10f );
		img.transform.parent = gameObject.transform;
		img.transform.position = gameObject.transform.position - new Vector3( total_w+w/2f, 0f, 0f );
		imageList.Add(img);
		total_w += w;

		for( int i = 0; i < imageList.Count; i++ ) {
			imageList[i].transform.position += new Vector3( total_w/2f, 0f, 0f );
		}

		// Forced because the new pieces do not yet carry the cached alpha.
		SetAlpha( _alpha, true );
	}

	/// <summary>
	/// SetImage calls this with the default, so each rebuild also unloads unused assets and calls
	/// MemoryUtility.SystemGC.
	/// </summary>
	public void Clear(bool _unload = true)
	{
		if( imageList != null ) {
			for( int i = 0; i < imageList.Count; i++ ) {
				if( imageList[i] != null ) {
					Destroy(imageList[i]);
					imageList[i] = null;
				}
			}
			imageList.Clear();
			
			if(_unload) {
				Resources.UnloadUnusedAssets();
				MemoryUtility.SystemGC();
			}
		}
		total_w = 0f;
	}
	
	public float GetWidth() {
		return total_w;
	}

	public float GetAlpha() {
		return alpha;
	}

	public void SetAlpha( float _alpha, bool _force = false ) {
		// Skips an unchanged value unless forced.
		if( alpha != _alpha || _force ) {
			alpha = _alpha;
			for( int i = 0; i < imageList.Count; i++ ) {
				if( imageList[i] != null ) {
					Color col = imageList[i].renderer.material.color;
					imageList[i].renderer.material.color = new Color( col.r, col.g, col.b, alpha );
				}
			}
		}
	}

	/// <summary>
	/// Replaces the colour but keeps the cached alpha.
	/// </summary>
	public void SetColor( float _r, float _g, float _b ) {
		for( int i = 0; i < imageList.Count; i++ ) {
			if( imageList[i] != null ) {
				imageList[i].renderer.material.color = new Color( _r, _g, _b, alpha );
			}
		}
	}
}
