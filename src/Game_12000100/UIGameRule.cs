using UnityEngine;

/// <summary>
/// Rule window of game 12000100 (Rule_Group): the rules text from its top, with the room's point range.
/// </summary>
public class UIGameRule : MonoBehaviour
{
    public UIScrollView ScrollView_Rule;
    public UILabel Label_BetMin;
    public UILabel Label_BetMax;
    public UIButton UIBtn_Close;

    void Start()
    {
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
    }

    public void Reset()
    {
        ScrollView_Rule.ResetPosition();
    }

    public void UpdateRule(int nMin, int nMax)
    {
        Label_BetMin.text = nMin.ToString();
        Label_BetMax.text = nMax.ToString();
    }

    private void OnBtnClosePress()
    {
        Destroy(gameObject);
    }
}
