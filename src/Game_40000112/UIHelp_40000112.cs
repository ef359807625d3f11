/*
 * Runs the help panel. Two toggles show or hide the control and fish pages. A third toggle stores,
 * in PlayerPrefs and GameSet, whether help opens at start. Close fades the panel out and then asks
 * the game manager to destroy it.
 */
using UnityEngine;
namespace Game_40000112
{
public class UIHelp_40000112 : MonoBehaviour
{
    public GameObject FishBG;
    public GameObject ControlBG;
    public UIButton UIBtn_Close;
    
    public UIToggle UIToggle_Control;
    public UIToggle UIToggle_Key;
    public UIToggle UIToggle_IsStartOpen;

	void Start () 
    {
        if(UIBtn_Close)
        {
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        }
        if(UIToggle_Control)
        {
            EventDelegate.Set(UIToggle_Control.onChange, OnToggleControlChange);
        }
        if(UIToggle_Key)
        {
            EventDelegate.Set(UIToggle_Key.onChange, OnToggleFishChange);
        }
        if(UIToggle_IsStartOpen)
        {
            EventDelegate.Set(UIToggle_IsStartOpen.onChange, OnToggleStartOpenChange);
        }
        if(UIToggle_IsStartOpen)
        {
            UIToggle_IsStartOpen.value = GameSet.IsOpenHelpOnStart;
        }
	}

	public void DestroyGameObject()
	{
        GameManager_40000112.Instance.DestroyGameObject(this.gameObject);
    }
    public void OnBtnClosePress()
    {
        // Needs a TweenAlpha on this object; DestroyGameObject runs when the reverse fade
        // finishes.
        GetComponent<TweenAlpha>().PlayReverse();
        GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
    }

    void OnToggleControlChange()
    {
        if(UIToggle_Control.value)
        {
            ControlBG.SetActive(true);
        }else
        {
            ControlBG.SetActive(false);
        }
    }

    void OnToggleFishChange()
    {
        if(UIToggle_Key.value)
        {
            FishBG.SetActive(true);
        }else
        {
            FishBG.SetActive(false);
        }
    }

    void OnToggleStartOpenChange()
    {
        // Stored as 1 or 0 because PlayerPrefs has no bool, and GameSet is updated too so the
        // current session sees the change.
        PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart,UIToggle_IsStartOpen.value == true ? 1 : 0);
         GameSet.IsOpenHelpOnStart = UIToggle_IsStartOpen.value;
    }
}
}
