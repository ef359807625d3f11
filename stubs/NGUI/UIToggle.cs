// Stand-in for NGUI's UIToggle: a check box / radio button whose changes run onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    // The enabled toggles, for groups.
    static readonly List<UIToggle> list = new List<UIToggle>();

    // Toggles sharing a non-zero group act as radio buttons.
    public int group;
    // In a group, whether the checked toggle may be unchecked, leaving none checked.
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] bool mIsActive;

    public bool value { get { return mIsActive; } set { Set(value); } }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    // A click flips the toggle (a group's only checked toggle stays checked unless optionCanBeNone).
    void OnClick()
    {
        if (enabled) value = !value;
    }

    bool OtherActive()
    {
        foreach (UIToggle other in list)
            if (other != this && other != null && other.group == group && other.mIsActive) return true;
        return false;
    }

    void Set(bool state)
    {
        if (state == mIsActive) return;
        if (!state && group != 0 && !optionCanBeNone && !OtherActive()) return;
        mIsActive = state;
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
                if (other != this && other != null && other.group == group && other.mIsActive)
                {
                    other.mIsActive = false;
                    EventDelegate.Execute(other.onChange);
                }
        }
        EventDelegate.Execute(onChange);
    }
}
