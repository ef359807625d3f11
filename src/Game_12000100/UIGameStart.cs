using UnityEngine;

/// <summary>
/// Start window of game 12000100 (Start_Group): the player's points and the room base. Its confirm
/// closes it; a round starts from the game's confirm button, or by itself in auto play.
/// </summary>
public class UIGameStart : MonoBehaviour
{
    public UILabel Label_All;
    public UILabel Label_RoomBase;
    public UIButton UIBtn_Confirm;

    void Start()
    {
        EventDelegate.Set(UIBtn_Confirm.onClick, OnBtnGameConfirmPress);
    }

    /// <summary>
    /// bReSet: the window may be confirmed (false while the scene is not there yet, or in auto play).
    /// </summary>
    public void Init(int nAll, int nRoomBase, bool bReSet)
    {
        Label_All.text = nAll.ToString();
        Label_RoomBase.text = nRoomBase.ToString();
        UIBtn_Confirm.isEnabled = bReSet;
    }

    public void OnBtnGameConfirmPress()
    {
        gameObject.SetActive(false);
    }
}
