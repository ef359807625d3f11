/*
 * Arena creation panel. ShowInfo writes the tax, the minimum stake and the player's money, and
 * RefreshInfo counts the arenas the player owns. The button validates the stake, picks the owner's
 * hand and sends the create-desk message to the game server.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 摆擂界面 (BL_Team of the rock-paper-scissors room): shows the arena rules from
/// ConfigInfo.JianDaoConfig and the player's own arenas.
/// </summary>
public class UIBaiLei : MonoBehaviour
{
    public UILabel UILbl_Tax;
    public UILabel UILbl_MinMoney;
    public UILabel UILbl_MyMoney;
    public UILabel UILbl_MyLeiTai;
    public UIInput UIInput_Money;       //擂金
    public UIInput UIInput_PassWord;    //密码，可空
    public UIToggle[] UIToggle_Hand;    //擂主出拳: 剪刀 石头 布
    public UIButton UIBtn_BaiLei;       //摆擂

    void Start()
    {
        EventDelegate.Set(UIBtn_BaiLei.onClick, OnBtnBaiLeiPress);
    }

    /// <summary>
    /// 摆擂: 102/22 MSG_GR_JianDao_CreateDesk，回复 ASS_GR_USER_JianDao_Station2_Result
    /// </summary>
    void OnBtnBaiLeiPress()
    {
        int money = 0;
        // Rejects text that is not a whole number, zero or negative values, and anything below the
        // minimum; with a minimum of 1000, both "500" and "abc" are refused.
        if (!int.TryParse(UIInput_Money.value, out money) || money <= 0 || money < ConfigInfo.JianDaoConfig.nMinMoney)
        {
            Loading.Instance.ShowNoteMsg("擂金不能少于" + ConfigInfo.JianDaoConfig.nMinMoney);
            return;
        }
        // With no toggle checked the hand stays cai_bu; otherwise the first checked toggle i gives
        // hand i + 1, so toggle 0 sends 1.
        int hand = (int)Pathe_Hand.cai_bu;
        for (int i = 0; i < UIToggle_Hand.Length; i++)
        {
            if (UIToggle_Hand[i].value)
            {
                hand = i + 1;
                break;
            }
        }
        MSG_GR_JianDao_CreateDesk msg = new MSG_GR_JianDao_CreateDesk();
        msg.nMoney = money;
        msg.nOwnerRet = hand;
        // The password text is packed into the message's fixed 61-byte field.
        msg.szPassword = CommonManager.StringToByteArray(UIInput_PassWord.value, 61);
        NetWServer.Instance.WServerSocket.SendData<MSG_GR_JianDao_CreateDesk>(msg, 102, 22);
    }

    /// <summary>
    /// 显示擂台配置信息(收到配置或刷新用户信息时)
    /// </summary>
    public void ShowInfo()
    {
        UILbl_Tax.text = "获胜需缴纳" + ConfigInfo.JianDaoConfig.nTax + "%手续费";
        UILbl_MinMoney.text = "最少擂金：" + ConfigInfo.JianDaoConfig.nMinMoney;
        UILbl_MyMoney.text = CommonBase._MyUserInfo.iMoney.ToString();
        RefreshInfo();
    }

    /// <summary>
    /// 刷新自己摆的擂台数(擂台列表变化时)
    /// </summary>
    public void RefreshInfo()
    {
        int count = 0;
        foreach (KeyValuePair<byte, MSG_GR_DeskStation2> item in NetWServer.Instance.DeskStationList)
        {
            // Counts each entry of DeskStationList whose owner ID equals the player's user ID,
            // giving zero when the player owns none.
            if (item.Value.uOwnerUserID == (uint)CommonBase._MyUserInfo.uiUserID)
            {
                count++;
            }
        }
        UILbl_MyLeiTai.text = "我的擂台：" + count;
    }
}
