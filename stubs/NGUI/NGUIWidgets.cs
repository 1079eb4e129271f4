// Stand-in for NGUI's widgets (UIRect/UIWidget/UILabel/UISprite/UITexture/UIPanel/UIAtlas, here NGUI-prefixed): each keeps what it shows — text, colour, sprite, texture, size, alpha.
using UnityEngine;

public class NGUIRect : MonoBehaviour
{
    public float alpha = 1f;
}

public class NGUIWidget : NGUIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    private Texture mTexture;

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class NGUILabel : NGUIWidget
{
    public string text = string.Empty;
    public int fontSize = 16;
}

public class NGUISprite : NGUIWidget
{
    public NGUIAtlas atlas;
    public string spriteName = string.Empty;
}

public class NGUITexture : NGUIWidget
{
}

public class NGUIPanel : NGUIRect
{
}

/// <summary>A sprite atlas (the art itself is not part of this stand-in).</summary>
public class NGUIAtlas : MonoBehaviour
{
}
