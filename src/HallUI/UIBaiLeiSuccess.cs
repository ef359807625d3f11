/*
 * Confirmation shown after an arena is created, reading today's arena count from player prefs. OK
 * hides it and, if the room and its arena panel still exist, shows that panel again refreshed.
 */
using UnityEngine;

/// <summary>
/// 摆擂成功界面 (BLJG_Team of the rock-paper-scissors room): shown by UIRoom_ShiTou.ShowBLSuccess.
/// </summary>
public class UIBaiLeiSuccess : MonoBehaviour
{
    public UIButton UIBtn_OK;
    public UILabel UILbl_TodayCount;

    void Start()
    {
        EventDelegate.Set(UIBtn_OK.onClick, OnBtnOK);
    }

    /// <summary>
    /// 显示今天摆擂次数
    /// </summary>
    public void ShowInfo()
    {
        UILbl_TodayCount.text = "今日已摆擂" + CommonManager.GetIntPlayerPrefs(ConfigInfo.Key_TodayBLCount, 0) + "次";
    }

    void OnBtnOK()
    {
        gameObject.SetActive(false);
        if (UIRoom_ShiTou.Instance != null && UIRoom_ShiTou.Instance.BaiLeiManager)
        {
            UIRoom_ShiTou.Instance.BaiLeiManager.gameObject.SetActive(true);
            UIRoom_ShiTou.Instance.BaiLeiManager.ShowInfo();
        }
    }
}
