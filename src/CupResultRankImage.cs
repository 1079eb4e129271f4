using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rank badge of a cup result, one quad per texture like CupResultNameImage: the place's digits and
/// the grade suffix, or a single "out" or "win by default" picture. The row is centred on the object.
/// </summary>
public class CupResultRankImage : MonoBehaviour {

	/// <summary>Rank value of a club that did not place.</summary>
	public const int RANK_OUT = 0;
	/// <summary>Rank value standing for a walkover (CupResultInfo.PASSED.WIN_BY_DEFAULT).</summary>
	public const int RANK_WIN_BY_DEFAULT = -1;

	public Texture2D[] TexNumberList;
	public Texture2D TexGrade;
	public Texture2D TexOut;
	public Texture2D TexWinByDefault;

	public GameObject imagePrefab = null;
	public GameObject effectPrefab = null;

	private List<GameObject> imageList = new List<GameObject>();
	private GameObject gradeImage = null;
	private float alpha = 1f;

	public void SetImage( int _rank, float _alpha = 1f ) {
		Clear();
		float total_w = 0f;
		if( _rank > 0 ) {
			// Laid out right to left: the grade suffix, then the digits from the lowest.
			gradeImage = AddImage( TexGrade, ref total_w );
			for( int i = _rank; i != 0; i /= 10 ) {
				AddImage( TexNumberList[i % 10], ref total_w );
			}
		} else {
			AddImage( (_rank == RANK_WIN_BY_DEFAULT) ? TexWinByDefault : TexOut, ref total_w );
		}
		for( int i = 0; i < imageList.Count; i++ ) {
			imageList[i].transform.position += new Vector3( total_w/2f, 0f, 0f );
		}
		SetAlpha( _alpha, true );
	}

	private GameObject AddImage( Texture2D _tex, ref float total_w ) {
		GameObject img = Instantiate(imagePrefab) as GameObject;
		float w = (_tex != null) ? _tex.width : 0f;
		float h = (_tex != null) ? _tex.height : 0f;
		img.renderer.material.mainTexture = _tex;
		img.transform.localScale = new Vector3( w/10f, 1f, h/10f );
		img.transform.parent = gameObject.transform;
		img.transform.position = gameObject.transform.position - new Vector3( total_w+w/2f, 0f, 0f );
		imageList.Add(img);
		total_w += w;
		return img;
	}

	public void Clear() {
		for( int i = 0; i < imageList.Count; i++ ) {
			if( imageList[i] != null ) {
				Destroy(imageList[i]);
			}
		}
		imageList.Clear();
		gradeImage = null;
	}

	/// <summary>The grade suffix image; null when the rank has none (out or walkover).</summary>
	public GameObject GetGradeObject() {
		return gradeImage;
	}

	public void SetAlpha( float _alpha, bool _force = false ) {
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

	/// <summary>Plays the effect over the badge once it has landed.</summary>
	public void StartEffect() {
		if( effectPrefab != null ) {
			GameObject effect = Instantiate( effectPrefab, transform.position, Quaternion.identity ) as GameObject;
			effect.transform.parent = transform;
		}
	}
}
