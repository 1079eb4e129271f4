/*
 * Binds the attached SystemFontRenderer to this renderer's material on Awake and sets its text on
 * request.
 */
using UnityEngine;

public class TextRenderer : MonoBehaviour {


    private SystemFontRenderer fontRenderer;

    void Awake()
    {
        fontRenderer = GetComponent<SystemFontRenderer>();
        fontRenderer.BindMaterial(renderer.material);
    }

    public void UpdateTheText(string name)
    {
        fontRenderer.text = name;
    }
}
