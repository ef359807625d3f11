/*
 * Fades a tip on hover: NGUI's OnHover re-enables the TweenAlpha and plays it forward when the
 * pointer enters and in reverse when it leaves.
 */
using UnityEngine;

public class UITopTips : MonoBehaviour {
    public TweenAlpha TweenAlpha_Tips;

	// Use this for initialization
    void Start()
    {
        
    }
    public void OnHover(bool isHover)
    {
        if (isHover)
        {
            TweenAlpha_Tips.enabled = true;
            TweenAlpha_Tips.PlayForward();
        }
        else
        {
            TweenAlpha_Tips.enabled = true;
            TweenAlpha_Tips.PlayReverse();
        }
    }
}
