/*
 * One row of the match history list. Awake binds six child widgets by name, and RefreshUI writes a
 * record into them: both names, the money, the time and each side's hand. UIZhanjiPage creates and
 * fills these rows for UIZhanjiList. The bound fields must exist before RefreshUI is called.
 */
using UnityEngine;

public class UIZhanjiItem : MonoBehaviour
{	
	private UILabel tLeiZhu;//擂主
	private UILabel tChallenger;//挑战者
	private UILabel tLeiJin;//擂金
	private UILabel tOverT;//挑战时间
	private UISprite spHandLeft;//擂主出的手势
	private UISprite spHandRight;//挑战者出的手势
	
    /// <summary>
    /// 历史记录结构或属性
    /// </summary>
	MSG_GET_JianDao_Record sInfo;
	void Awake ()
	{
		ConfigUI();
		ConfigEvent();
	}

	void Update ()
    {
	
	}

	void ConfigUI()
	{
		// The row prefab must contain all six named children, since each lookup is followed
		// directly by GetComponent.
		tLeiZhu = transform.Find ("Label_LZ").GetComponent<UILabel> ();
		tChallenger = transform.Find ("Label_ch").GetComponent<UILabel> ();
		tLeiJin = transform.Find ("Label_Win").GetComponent<UILabel> ();
		tOverT = transform.Find ("Label_LT").GetComponent<UILabel> ();
		spHandLeft = transform.Find ("ShowLeft").GetComponent<UISprite> ();
		spHandRight = transform.Find ("ShowRight").GetComponent<UISprite> ();
	}

	void ConfigEvent()
	{

	}
    /// <summary>
    /// 刷新界面
    /// </summary>
    /// <param name="info">信息对象</param>
	public void RefreshUI(MSG_GET_JianDao_Record info)
	{
        sInfo = info;
        tLeiZhu.text = CommonManager.ByteArrayToString(info.szOwnerName);
        tChallenger.text = CommonManager.ByteArrayToString(info.szChallengeName);
        tLeiJin.text = info.nChangeMoney.ToString();
        // nTime is converted to double and passed to CToDateTime, then shown in local time as
        // year/month/day hours:minutes.
        tOverT.text = ShitouJianDaobu.UIFunction.CToDateTime(System.Convert.ToDouble(info.nTime)).ToLocalTime().ToString("yyyy/MM/dd HH:mm");
        // The money is shown with its sign flipped for the owner. Example: a nChangeMoney of 500
        // appears as -500 when the current user is nOwnerID.
        if (CommonBase._MyUserInfo.uiUserID == info.nOwnerID)//如果玩家是擂主
        {
            tLeiJin.text = (-info.nChangeMoney).ToString();
        }
        // Result codes: 0 hides the sprite, 1 and 2 pick the JD and ST sprites, and any other
        // value shows the BU sprite. The challenger side below uses the same mapping.
        if (info.nOwnerRet == 0)
        {
            spHandLeft.gameObject.SetActive(false);
        }
        else if (info.nOwnerRet == 1)
        {
            spHandLeft.gameObject.SetActive(true);
            spHandLeft.spriteName = ShitouJianDaobu.ConstDefine.handStringJDWin;
        }
        else if (info.nOwnerRet == 2)
        {
            spHandLeft.gameObject.SetActive(true);
            spHandLeft.spriteName = ShitouJianDaobu.ConstDefine.handStringSTWin;
        }
        else
        {
            spHandLeft.gameObject.SetActive(true);
            spHandLeft.spriteName = ShitouJianDaobu.ConstDefine.handStringBUWin;
        }

        if (info.nChangeRet == 0)
        {
            spHandRight.gameObject.SetActive(false);
        }
        else if (info.nChangeRet == 1)
        {
            spHandRight.gameObject.SetActive(true);
            spHandRight.spriteName = ShitouJianDaobu.ConstDefine.handStringJDWin;
        }
        else if (info.nChangeRet == 2)
        {
            spHandRight.gameObject.SetActive(true);
            spHandRight.spriteName = ShitouJianDaobu.ConstDefine.handStringSTWin;
        }
        else
        {
            spHandRight.gameObject.SetActive(true);
            spHandRight.spriteName = ShitouJianDaobu.ConstDefine.handStringBUWin;
        }
	}
}
