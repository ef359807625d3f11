// Stand-in for NGUI's tweens: UITweener and TweenAlpha / TweenPosition / TweenScale / TweenRotation.
using System.Collections.Generic;
using UnityEngine;

// A tween runs while enabled: each frame it moves its factor from 0 to 1 (or back) over duration seconds and applies
// the value between from and to. A Once tween then disables itself and runs onFinished.
// Without prefabs a tween is often added with nothing set: its from/to start at the object's current value (as NGUI's
// editor does) and a tween whose from equals its to starts disabled (as tweens that wait for the code are set in
// prefabs), so it runs only when the code plays or enables it.
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    bool mStarted;
    float mDelayLeft;

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected virtual void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            return;
        }
        mFactor += duration > 0f ? mDirection * dt / duration : mDirection * 1000f;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
            mFactor = Mathf.Clamp01(mFactor);
        }

        if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    // Applies the value at factor f (0 = from, 1 = to).
    protected abstract void OnUpdate(float f);

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    public void Play() { Play(true); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    // Plays on from where the tween stands, in the given direction (a finished tween needs ResetToBeginning first).
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    // Back to the start of the current direction (delay included); the value is applied at once.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    // Starts a tween of type T on the object: from the current value, forward, once.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    static internal Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a * (1f - f) + b * f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    void Awake()
    {
        if (from == Vector3.zero && to == Vector3.zero) from = to = value;
        if (from == to) enabled = false;
    }

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace) transform.position = value;
            else transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float f) { value = Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    void Awake()
    {
        if (from == Vector3.one && to == Vector3.one) from = to = value;
        if (from == to) enabled = false;
    }

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f) { value = Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        return comp;
    }
}

public class TweenRotation : UITweener
{
    // Euler angles.
    public Vector3 from;
    public Vector3 to;

    void Awake()
    {
        if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localEulerAngles;
        if (from == to) enabled = false;
    }

    protected override void OnUpdate(float f) { transform.localEulerAngles = Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float mAlpha = 1f;

    void Awake()
    {
        if (from == to) enabled = false;
    }

    // The alpha of the object's widget or panel (its own value when it has none).
    public float alpha
    {
        get
        {
            UIRect[] rects = GetComponents<UIRect>();
            return rects.Length > 0 ? rects[0].alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            foreach (UIRect rect in GetComponents<UIRect>()) rect.alpha = value;
        }
    }

    public float value { get { return alpha; } set { alpha = value; } }

    protected override void OnUpdate(float f) { alpha = from + (to - from) * f; }
}
