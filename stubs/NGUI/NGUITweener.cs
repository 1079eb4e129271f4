// Stand-in for NGUI's UITweener/TweenPosition/UISpriteAnimation (here NGUI-prefixed): a played tween runs to its end on the frame clock and then fires onFinished; a sprite animation steps frames and reports each finished cycle.
using System.Collections.Generic;
using UnityEngine;

public class NGUITweener : MonoBehaviour
{
    /// <summary>The tween whose onFinished is running.</summary>
    public static NGUITweener current;

    public float duration = 1f;
    public float delay;
    public List<NGUIEventDelegate> onFinished = new List<NGUIEventDelegate>();

    private float mFactor;
    private float mDelayLeft;
    private bool mPlaying;

    public void PlayForward()
    {
        mPlaying = true;
        mDelayLeft = delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        Sample(0f, false);
    }

    public void Update()
    {
        if (!mPlaying) return;
        float dt = Time.deltaTime;
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
        }
        mFactor = duration <= 0f ? 1f : Mathf.Clamp01(mFactor + dt / duration);
        bool finished = mFactor >= 1f;
        Sample(mFactor, finished);
        if (!finished) return;
        mPlaying = false;
        NGUITweener previous = current;
        current = this;
        try { NGUIEventDelegate.Execute(onFinished); }
        finally { current = previous; }
    }

    private void Sample(float factor, bool isFinished)
    {
        OnUpdate(factor, isFinished);
    }

    /// <summary>Applies the tween at <paramref name="factor"/>; the base tween animates nothing.</summary>
    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }
}

public class NGUITweenPosition : NGUITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class NGUISpriteAnimation : MonoBehaviour
{
    public delegate void ChangeAnimation();

    /// <summary>Raised each time a cycle of frames has been shown.</summary>
    public event ChangeAnimation changeAnimation;

    public int framesPerSecond = 30;
    public string namePrefix = string.Empty;
    /// <summary>Frames in a cycle: sprites named namePrefix + 1 .. namePrefix + frameCount.</summary>
    public int frameCount = 1;

    private float mDelta;
    private int mIndex;

    public void Update()
    {
        if (framesPerSecond <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mDelta >= rate)
        {
            mDelta -= rate;
            mIndex++;
            if (mIndex >= Mathf.Max(1, frameCount))
            {
                mIndex = 0;
                if (changeAnimation != null) changeAnimation();
            }
            NGUISprite sprite = GetComponent<NGUISprite>();
            if (sprite != null) sprite.spriteName = namePrefix + (mIndex + 1);
        }
    }
}
