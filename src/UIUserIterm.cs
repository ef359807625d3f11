/*
 * Shows one player's row in a bet list. UpdateIterm fills the row from a bet record and shows it,
 * the no-argument overload clears and hides it, and UpdateBetMoney changes one bet label.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUserIterm : MonoBehaviour
{
	public UILabel[] Labl_UserInfo;
	public UILabel[] Labl_BetInfo;

	public int nDeskStation;

	public void UpdateIterm(UserBetIterm iterm)
	{
		nDeskStation = iterm.mDeskStation;

		List<SUserBaseInfo> listUser = NetWServer.Instance.RoomUserList;
		
		SUserBaseInfo user = listUser.Find(item =>(long)item.uiUserID == iterm.mUserID);

		Labl_UserInfo[0].text = iterm.mUserID.ToString();
		// Falls back to the user ID when the player is not in the room user list.
		Labl_UserInfo[1].text = user != null ? user.szNickName : iterm.mUserID.ToString();
		
		Labl_UserInfo[2].text = iterm.mUserMoney.ToString();
		Labl_UserInfo[3].text = iterm.mWinMoney.ToString();

		// Labl_BetInfo needs at least as many labels as mUserBet has entries.
		for(int i = 0; i < iterm.mUserBet.Length; ++i)
		{
			Labl_BetInfo[i].text = iterm.mUserBet[i].ToString();
		}
		gameObject.SetActive(true);
	}

	public void UpdateIterm()
	{
		nDeskStation = 0;
		gameObject.SetActive(false);
	}

	public void UpdateBetMoney(int nIndex, int nMoney)
	{
		Labl_BetInfo[nIndex].text = nMoney.ToString();
	}
}
