/*
 * Logs this object's renderer, material and SystemFontRenderer in both Awake and Start. It binds
 * the material in only one of those two steps.
 */
using UnityEngine;

public class TestPriladorFontRenderer : MonoBehaviour
{
    public bool setAwake = false;
    public string checkName = string.Empty;

	public void Awake ()
    {
        DebugTool.LogWarning("-----------------------------------------------");
        DebugTool.Log("TestFontRenderer#Awake name=[" + checkName + "]");
        DebugTool.Log("renderer=" + renderer);
        DebugTool.Log("material=" + renderer.material);
        DebugTool.Log("SystemFontRenderer=" + GetComponent<SystemFontRenderer>());
        DebugTool.LogWarning("-----------------------------------------------");

        // With setAwake on, BindMaterial runs in Awake; otherwise it runs in Start.
        if (setAwake == true)
        {
            // Needs a SystemFontRenderer on this same object.
            GetComponent<SystemFontRenderer>().BindMaterial(renderer.material);
        }
    }
	

	public void Start ()
    {
        DebugTool.LogWarning("-----------------------------------------------");
        DebugTool.Log("TestFontRenderer#Start name=[" + checkName + "]");
        DebugTool.Log("renderer=" + renderer);
        DebugTool.Log("material=" + renderer.material);
        DebugTool.Log("SystemFontRenderer=" + GetComponent<SystemFontRenderer>());
        DebugTool.LogWarning("-----------------------------------------------");

        if (setAwake == false)
        {
            GetComponent<SystemFontRenderer>().BindMaterial(renderer.material);
        }
    }

    /// <summary>
    /// Writes the text straight to the SystemFontRenderer each call, with no caching.
    /// </summary>
    public void SetText(string text)
    {
        GetComponent<SystemFontRenderer>().text = text;
    }
}
