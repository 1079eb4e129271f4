// Stand-in for EZ GUI / SpriteManager 2's sprite bases (SpriteRoot, AutoSpriteBase, PackedSprite) and SpriteText: a sprite keeps its size, offset and UV rectangle; a SpriteText keeps its text and colour.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    public float width;
    public float height;
    public Vector3 offset;
    [SerializeField] private Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] private Rect shownUVs = new Rect(0f, 0f, 1f, 1f);

    public virtual void Start()
    {
    }

    public void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }

    public void SetOffset(Vector3 o)
    {
        offset = o;
    }

    /// <summary>Sets the part of the texture to show; UpdateUVs applies it.</summary>
    public void SetUVs(Rect uv)
    {
        uvRect = uv;
    }

    public void UpdateUVs()
    {
        shownUVs = uvRect;
    }

    /// <summary>The part of the texture the sprite shows.</summary>
    public Rect GetUVs()
    {
        return shownUVs;
    }
}

public class AutoSpriteBase : SpriteRoot
{
    /// <summary>Builds the sprite at the given size.</summary>
    public void Setup(float w, float h)
    {
        SetSize(w, h);
    }
}

public class PackedSprite : AutoSpriteBase
{
}

public class SpriteText : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;

    public string Text
    {
        get { return text; }
        set { text = value ?? string.Empty; }
    }
}
