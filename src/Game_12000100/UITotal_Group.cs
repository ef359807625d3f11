using UnityEngine;

/// <summary>
/// Treasure result window of game 12000100 (Total_Group): total points and the treasure won. Continue
/// closes it and, while the treasure screen is still up, starts the next level's board.
/// </summary>
public class UITotal_Group : MonoBehaviour
{
    public UILabel Label_All;
    public UILabel Label_Reward;
    public UIButton UIBtn_Continue;

    void Start()
    {
        EventDelegate.Set(UIBtn_Continue.onClick, OnBtnContinuePress);
    }

    public void Init(int nAll, int nReward)
    {
        Label_All.text = nAll.ToString();
        Label_Reward.text = nReward.ToString();
    }

    public void OnBtnContinuePress()
    {
        gameObject.SetActive(false);
        GameUIManager_12000100 ui = GameUIManager_12000100.Instance;
        if (null != ui && ui.Search_Team.activeInHierarchy)
        {
            ui.ReStartGame(!ui.IsAutoGame);
        }
    }
}
