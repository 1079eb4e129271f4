/*
 * Lays out a sequence of help entries top to bottom as text labels, textures and blank spaces.
 * Their total height builds up in height, and then every element is shifted up by half of it so
 * the block is centered on this object. OP_HelpListGenerator reads height to size its list item.
 */
using UnityEngine;
using System.Collections.Generic;

public class OP_HelpDataView : MonoBehaviour
{
	HelpTextData[] dataList;

	public float height; //登録されているデータから最終的に決定された高さ
	public GameObject imgPrefab;
	public Label textPrefab;
	List<Label> textList = new List<Label>();
	List<GameObject> imgList = new List<GameObject>();

	public float spaceImageText = 10f;

	public int textSize = 32;

	// Use this for initialization
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnDestroy()
	{
		for( int i = 0; i < textList.Count; i++ )
		{
			Destroy( textList[i] );
		}
		for( int i = 0; i < imgList.Count; i++ )
		{
			Destroy( imgList[i] );
		}
	}

	/// <summary>
	/// Elements are placed by world position from the running height. For example, a 64-high text
	/// lands at -32 with height 64, and a following 100-high image adds the 10 gap and sits at -124
	/// with height 174. The final shift of 87 moves them to 55 and -37.
	/// </summary>
	public void SetData( HelpTextData[] _data, Label.Align _align, int _textsize = 0 )
	{
		dataList = _data;
		height = 0;
		if( dataList == null )
		{
			return;
		}

		for( int i = 0; i < dataList.Length; i++ )
		{
			//テキストの場合
			if( dataList[i].type == HelpTextData.TYPE.TEXT )
			{
				if( i != 0 && dataList[i -1].type == HelpTextData.TYPE.IMAGE )
				{
					height += spaceImageText;
				}

				Label label = Instantiate( textPrefab ) as Label;

				label.drawAlign = _align;
				label.Text = dataList[i].text;
				if( _textsize > 0 )
				{
					label.textSize = _textsize;
				}

				int textHeight = GetTextHeight( label ); //文字の高さを取得

				label.textHeight = textHeight;  //表示する高さを文字の高さに指定

				label.UpdateView();

				label.gameObject.transform.parent = gameObject.transform;
				label.gameObject.transform.position += new Vector3( 0, -( height + textHeight/2.0f ), 0 );
				textList.Add( label );
				height += textHeight; //縦位置を記憶

			}
			//画像の場合
			else if( dataList[i].type == HelpTextData.TYPE.IMAGE )
			{
				if( i != 0 && dataList[i -1].type == HelpTextData.TYPE.TEXT )
				{
					height += spaceImageText;
				}

				GameObject help_image = Instantiate( imgPrefab ) as GameObject;
				string path = HelpTextData.IMAGE_PATH + dataList[i].image;
				// A texture that does not load adds no height, and the image is not added to
				// imgList.
				Texture tex = Resources.Load( path ) as Texture;
				if( tex != null )
				{
					int textureHeight = tex.height;
					help_image.renderer.material.mainTexture = tex;
					help_image.transform.localScale = new Vector3( tex.width, tex.height, 1 );
					help_image.transform.parent = gameObject.transform;
					help_image.transform.position += new Vector3( 0, -( height + textureHeight/2.0f ), 0 );
					imgList.Add( help_image );

					height += textureHeight;

				}
			}
			//スペース調整
			else if( dataList[i].type == HelpTextData.TYPE.SPACE )
			{
				height += dataList[i].space;
			}
		}

		//位置調整
		Vector3 setPos = new Vector3( 0, height/2.0f, 0 );
		for( int i = 0; i < textList.Count; i++ )
		{
			textList[i].gameObject.transform.position += setPos;
		}
		for( int i = 0; i < imgList.Count; i++ )
		{
			imgList[i].gameObject.transform.position += setPos;
		}
	}
	/// <summary>
	/// 表示に最低限の高さを求める
	/// </summary>
	public int GetTextHeight( Label _label )
	{
		// Estimates the wrapped line count from the rendered width. For example, width 700 in a
		// 300-wide label gives 2 lines plus 1 for the remainder, and at text size 32 that is 96.
		int height = 0;
		if( _label != null )
		{
			int strWidth = SystemFontUtility.GetWidth( _label.Text, _label.textSize ); //文字列の横サイズ.
			height = strWidth / _label.textWidth; //行数(おそらくの行数)
			if( strWidth % _label.textWidth != 0 )
			{
				height += 1;
			}
			height = height * _label.textSize; //必要な高さ
		}
		return height;
	}
}
