using UnityEngine;

/// <summary>
/// Exit window of game 12000100 (Exit_Group): total points and this visit's winnings. The player leaves
/// keeping this level's progress (state 1) or giving it up (state 0); the game then quits after 5 s.
/// Close goes back to the game.
/// </summary>
public class UIExit_Group : MonoBehaviour
{
    public UILabel Label_All;
    public UILabel Label_New;
    public UIButton UIBtn_KeepExit;
    public UIButton UIBtn_Exit;
    public UIButton UIBtn_Close;

    void Start()
    {
        EventDelegate.Set(UIBtn_KeepExit.onClick, OnBtnKeepExitPress);
        EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitPress);
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
    }

    public void Init(int nAll, int nNew)
    {
        Label_All.text = nAll.ToString();
        Label_New.text = nNew.ToString();
    }

    private void OnBtnKeepExitPress()
    {
        SendExit(1);
    }

    private void OnBtnExitPress()
    {
        SendExit(0);
    }

    private void SendExit(byte bState)
    {
        // One request only: the buttons stay off until the game quits.
        UIBtn_KeepExit.isEnabled = false;
        UIBtn_Exit.isEnabled = false;
        UIBtn_Close.isEnabled = false;
        GameUIManager_12000100.Instance.SendExitGameMsg(bState);
    }

    private void OnBtnClosePress()
    {
        Destroy(gameObject);
        GameUIManager_12000100.Instance.OnExit_GroupClose();
    }
}
