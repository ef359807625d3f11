/*
 * Help panel. Closing plays its TweenPosition in reverse rather than hiding it at once, and
 * PlayFinished deactivates the object.
 */
using UnityEngine;

public class UISLWHHelp : MonoBehaviour
{
    public UIButton UIBtn_Close;

    void Start()
    {
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
    }

    private void OnBtnClosePress()
    {
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.SetOnFinished(PlayFinished);
        tp.PlayReverse();
    }

    public void PlayFinished()
    {
        gameObject.SetActive(false);
    }

    public void DestroyGameObject()
    {
        GameManager_10905800.Instance.DestroyGameObject(gameObject);
    }
}
