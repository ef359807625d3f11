/*
 * Drives one UI element built from a sprite, a sprite animation, an alpha tween and a legacy
 * Animation, all fetched from the same object in Awake. Each public method rewinds the tween, then
 * turns parts on or off to show only the background, play, or loop.
 */
using UnityEngine;

public class UIEntity : MonoBehaviour {
    UISprite bgSprite;
    UISpriteAnimation bgAnimation;
    TweenAlpha bgAlpha;
    Animation alphaAnimation;
    // Use this for initialization
    void Awake()
    {
        bgSprite = this.transform.GetComponent<UISprite>();
        bgAnimation = this.transform.GetComponent<UISpriteAnimation>();
        bgAlpha = this.transform.GetComponent<TweenAlpha>();
        alphaAnimation = this.transform.GetComponent<Animation>();
        // A missing component is only logged, and the field stays null.
        if (!bgSprite)
        {
            Debug.LogError("if(!bgSprite)");
        }
        if (!bgAnimation)
        {
            Debug.LogError("if(!bgAnimation)");
        }
        if (!bgAlpha)
        {
            Debug.LogError("if(!bgAlpha)");
        }
        if (!alphaAnimation)
        {
            Debug.LogError("if(!alphaAnimation)");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void alphaReset(bool state)
    {
        bgAlpha.ResetToBeginning();
        alphaAnimation.enabled = state;
        bgAnimation.enabled = state;
        bgAlpha.enabled = state;
    }
    void alphaReset1()
    {
        bgAlpha.ResetToBeginning();
        alphaAnimation.enabled = true;
        bgAnimation.enabled = true;
        bgAlpha.enabled = true;
    }
    public void OnlyShowBG()
    {
        // Flash_Show(true) turns the sprite on, then alphaReset(false) stops the animations,
        // leaving a still sprite.
        Flash_Show(true);
        alphaReset(false);
    }

    public void PlayOnce()
    {
        // Leaves the sprite's own enabled state as it was.
        alphaReset(true);
    }

    public void PlayLoop()
    {
        alphaReset(true);
        bgSprite.enabled = true;
        // The alpha tween is switched off so the sprite stays opaque while the frame animation
        // runs.
        bgAlpha.enabled = false;
    }

    public void Flash_Show(bool isShow)
    {
        alphaReset(isShow);
        bgSprite.enabled = isShow;

    }
}
