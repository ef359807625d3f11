// Stand-in for NGUI's buttons and events: UIWidgetContainer, UIButtonColor, UIButton, UIButtonOffset, UIEventListener, UICamera.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    GameObject mTweenTarget;
    State mState = State.Normal;

    // The object whose look follows the state; the button's own object unless set.
    public GameObject tweenTarget
    {
        get { return mTweenTarget != null ? mTweenTarget : gameObject; }
        set { mTweenTarget = value; }
    }

    public State state { get { return mState; } set { SetState(value, false); } }

    public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    [SerializeField] bool mIsEnabled = true;

    // Disabled buttons ignore clicks; the collider (if any) follows, as NGUI does. A button whose colliders are all
    // disabled is disabled too.
    public virtual bool isEnabled
    {
        get
        {
            Collider[] cols = GetComponents<Collider>();
            return enabled && mIsEnabled && (cols.Length == 0 || System.Array.Exists(cols, c => c.enabled));
        }
        set
        {
            mIsEnabled = value;
            foreach (Collider col in GetComponents<Collider>()) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (state == State.Normal) ShowSprite(value);
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Normal) ShowSprite(mNormalSprite);
        else if (state == State.Disabled) ShowSprite(disabledSprite);
    }

    void ShowSprite(string sprite)
    {
        if (string.IsNullOrEmpty(sprite) || tweenTarget == null) return;
        UISprite[] sprites = tweenTarget.GetComponents<UISprite>();
        if (sprites.Length > 0) sprites[0].spriteName = sprite;
    }

    // Sent by a click on the object.
    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIButtonOffset : MonoBehaviour
{
}

// NGUI's per-object event hub: delegates for the messages a click or touch sends.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public VoidDelegate onSubmit;
    public BoolDelegate onPress;
    public BoolDelegate onHover;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UICamera : MonoBehaviour
{
    // The project's switch to stop NGUI's raycasts for a while (state only: the stand-in has no raycasts).
    public static bool ignoreRaycast;
}
