// Stand-in for NGUI's UIProgressBar and UISlider: a 0..1 value that runs onChange; onDragFinished after a drag.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    Transform mThumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;

    [SerializeField] float mValue = 1f;
    UIWidget mBG;
    UIWidget mFG;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    // The bar's parts are children "Thumb", "Background" / "Foreground" here.
    public Transform thumb { get { return mThumb != null ? mThumb : (mThumb = Part("Thumb").transform); } set { mThumb = value; } }

    public UIWidget backgroundWidget { get { return mBG != null ? mBG : (mBG = Part("Background")); } set { mBG = value; } }

    public UIWidget foregroundWidget { get { return mFG != null ? mFG : (mFG = Part("Foreground")); } set { mFG = value; } }

    UIWidget Part(string name)
    {
        Transform t = transform.Find(name);
        if (t == null)
        {
            t = new GameObject(name).transform;
            t.parent = transform;
        }
        UIWidget[] w = t.GetComponents<UIWidget>();
        // A missing part becomes a new child holding a UITexture, whereas NGUI's properties return
        // only the assigned widget, which may be null.
        return w.Length > 0 ? w[0] : t.gameObject.AddComponent<UITexture>();
    }
}

public class UISlider : UIProgressBar
{
}
