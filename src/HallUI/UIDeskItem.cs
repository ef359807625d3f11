using UnityEngine;

/// <summary>
/// 桌子项: one desk of the desk list with its chairs; a click on a free chair asks UIDesk to sit there.
/// </summary>
public class UIDeskItem : MonoBehaviour
{
    public UILabel UILbl_DeskIndex;
    /// <summary>
    /// 游戏中标志
    /// </summary>
    public GameObject Obj_Begin;
    public UIButton[] UIBtn_Chairs;
    public UILabel[] UILbl_NickNames;

    [System.NonSerialized]
    public int DeskIndex;
    [System.NonSerialized]
    public UIDesk DeskManager;

    /// <summary>
    /// 显示桌子信息
    /// </summary>
    public void ShowInfo(DeskInfo desk)
    {
        DeskIndex = desk.DeskIndex;
        UILbl_DeskIndex.text = (desk.DeskIndex + 1) + "号桌";
        Obj_Begin.SetActive(desk.IsBegin);
        for (int i = 0; i < UIBtn_Chairs.Length; i++)
        {
            bool isChair = i < desk.DeskUsers.Length;
            UIBtn_Chairs[i].gameObject.SetActive(isChair);
            if (i < UILbl_NickNames.Length)
            {
                UILbl_NickNames[i].gameObject.SetActive(isChair);
            }
            if (isChair)
            {
                int station = i;
                EventDelegate.Set(UIBtn_Chairs[i].onClick, delegate() { DeskManager.OnChairClick(DeskIndex, station); });
                ShowUser(i, desk.DeskUsers[i]);
            }
        }
    }

    /// <summary>
    /// 显示椅子上的玩家，user为null表示空位
    /// </summary>
    public void ShowUser(int station, SUserBaseInfo user)
    {
        if (station < 0 || station >= UILbl_NickNames.Length)
        {
            return;
        }
        UILbl_NickNames[station].text = user == null ? string.Empty : user.szNickName;
    }
}
