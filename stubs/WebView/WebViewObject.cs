// Stand-in for the unity-webview plug-in's WebViewObject: a headless web view that keeps its page, size, visibility and the scripts run on it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    // Position and size in the units the caller uses (fractions of the base screen).
    public float x;
    public float y;
    public float w;
    public float h;

    public string url;
    public bool visible;
    public readonly List<string> evaluatedScripts = new List<string>();
    private Action<string> callback;

    public void Init(Action<string> cb)
    {
        callback = cb;
    }

    public void LoadURL(string newUrl)
    {
        url = newUrl;
    }

    public void EvaluateJS(string js)
    {
        evaluatedScripts.Add(js);
    }

    public void SetVisibility(bool v)
    {
        visible = v;
    }

    public void clearCache(bool includeDiskFiles)
    {
        // Nothing is cached by this stand-in.
    }

    public void SetSize(float left, float top, float width, float height, bool force)
    {
        x = left; y = top; w = width; h = height;
    }

    public void SetSize(float left, float top, float width, float height, float baseWidth, float baseHeight, bool force)
    {
        SetSize(left, top, width, height, force);
    }

    /// <summary>The page side: a script on the page calls Unity.call(msg); the message reaches Init's callback.</summary>
    public void CallFromJS(string message)
    {
        if (callback != null) callback(message);
    }
}
