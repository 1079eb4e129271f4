// Stand-in for the SystemFontRenderer plug-in (text drawn with the device's system font into a texture): keeps the text and its size, and "renders" into a texture bound to a material on Update.
using UnityEngine;

public class SystemFontRenderer : MonoBehaviour
{
    public string text = string.Empty;
    public int textSize = 30;
    public int textureWidth = 256;
    public int textureHeight = 32;

    private Material boundMaterial;
    private Texture2D texture;

    /// <summary>The text last drawn into the texture (what the screen shows).</summary>
    public string RenderedText { get; private set; }
    public int RenderedSize { get; private set; }
    public int RenderedWidth { get; private set; }
    public int RenderedHeight { get; private set; }

    /// <summary>The texture the text is drawn into becomes this material's main texture.</summary>
    public void BindMaterial(Material material)
    {
        boundMaterial = material;
        if (boundMaterial != null && texture != null) boundMaterial.mainTexture = texture;
    }

    /// <summary>Redraws when the text, its size or the texture size changed since the last draw.</summary>
    public void Update()
    {
        if (texture != null && RenderedText == text && RenderedSize == textSize
            && RenderedWidth == textureWidth && RenderedHeight == textureHeight) return;
        // Glyphs are not drawn headless: one small texture stands for the drawn text.
        if (texture == null) texture = new Texture2D(1, 1);
        RenderedText = text;
        RenderedSize = textSize;
        RenderedWidth = textureWidth;
        RenderedHeight = textureHeight;
        if (boundMaterial != null) boundMaterial.mainTexture = texture;
    }
}
