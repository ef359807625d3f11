/*
 * Binds one lobby row to a desk record. RefreshUI stores the record and fills the labels, and
 * SetItemState picks which one of the challenge button, the dissolve button or the in-battle
 * sprite is visible. The click handlers then send sit or dissolve requests for that record's desk.
 * Locked desks go through the owning list's shared password dialog, which calls back into
 * OnDialogOk on this row.
 */
using UnityEngine;

public class UILeiTaiItem : MonoBehaviour {
	private UILabel tTH;
	private UILabel tLeiZhu;
	private UILabel tLeiJin;
	private UILabel tOverT;
	
	private UISprite spLock;
	private UIButton btnBattle;
	private UIButton btnCancel;
	
	private UISprite battleIn;

	/// <summary>
	/// Desk record last passed to RefreshUI; every handler reads it, so the row must be refreshed
	/// before it can be clicked.
	/// </summary>
	private MSG_GR_DeskStation2 sInfo;
	/// <summary>
	/// Set by the owning list right after the component is added; it supplies the password dialog
	/// and its input field.
	/// </summary>
	[System.NonSerialized]
	public UILeiTaiList master;
	/// <summary>
	/// Children are looked up by name here, so the row object must be active when this component is
	/// added.
	/// </summary>
	void Awake()
	{
		ConfigUI();
		ConfigEvent();
		
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	private void ConfigUI()
	{
		tTH = transform.FindChild("Label_LT").GetComponent<UILabel>();
		tLeiZhu = transform.FindChild("Label_LZ").GetComponent<UILabel>();
		tLeiJin = transform.Find("Label_LJ").GetComponent<UILabel>();
		tOverT = transform.Find("Label_OveT").GetComponent<UILabel>();

		spLock = transform.Find("Lock").GetComponent<UISprite>();
		btnBattle = transform.Find("Button_TZ").GetComponent<UIButton>();
		btnCancel = transform.Find("Button_Cancel").GetComponent<UIButton>();
		
		battleIn = transform.Find("Sprite").GetComponent<UISprite>();

	}

	private void ConfigEvent()
	{
		EventDelegate.Add(btnBattle.onClick, delegate()
				{
					OnClick();
				});
		EventDelegate.Add(btnCancel.onClick, delegate() {
				OnCancel();
		});

	}

	private void OnClick()
	{
		// A desk whose match has already begun cannot be joined; a note is shown and nothing is
		// sent.
		if(NetWServer.Instance.DicDeskList[sInfo.bDeskNo].IsBegin)
		{
			Loading.Instance.ShowNoteMsg("正在挑战中...");
			return;
		}

		if(sInfo.bHavePass > 0)
		{//有密码
			master.PopPasswordDialog(this);
		}
		else
		{//无密码
			MSG_GR_S_UserSit userSit = new MSG_GR_S_UserSit(0);
			userSit.bDeskIndex = sInfo.bDeskNo;
			userSit.bDeskStation = 0;
			// Unlocked desks still send the 61-byte password field, left all zero.
			userSit.szPassword = new byte[61];

			Loading.Instance.ShowLoadingMsg("正在坐桌中","坐下超时！");

			NetWServer.Instance.WServerSocket.SendData<MSG_GR_S_UserSit>(userSit,102,2);
		}

		// Recorded on both paths, including when only the password dialog has been opened.
		ShitouJianDaobu.DataMgr.Inistance.CurDeskNumber = sInfo.bDeskNo;
	}

	private void OnOk()
	{
		MSG_GR_DEL_CRTEATE_DESK dD = new MSG_GR_DEL_CRTEATE_DESK ();
		dD.bDeskNo = sInfo.bDeskNo;
		NetWServer.Instance.WServerSocket.SendData<MSG_GR_DEL_CRTEATE_DESK>(dD, 102, 21);
	}

	private void OnCancel ()
	{
		// The dissolve request is sent only after the user confirms in this box, which calls OnOk.
		Loading.Instance.ShowBoxMsg ("您确定要解散此擂台吗?",this.OnOk, false, false, false, false, null);
	}
	public void RefreshUI(MSG_GR_DeskStation2 info)
	{
		sInfo = info;
		// Desk numbers are zero-based in the record; desk 0 is shown as 1.
		tTH.text = (sInfo.bDeskNo+1).ToString ();
		tLeiZhu.text = CommonManager.ByteArrayToString (sInfo.szDeskName);
		tLeiJin.text = sInfo.nMoney.ToString ();
		// Both are hidden first, then SetItemState turns on whichever control applies.
		btnCancel.gameObject.SetActive (false);
		battleIn.gameObject.SetActive (false);
		SetItemState ();

		if(sInfo.bHavePass > 0)
		{
			spLock.gameObject.SetActive(true);
		}
		else
		{
			spLock.gameObject.SetActive(false);
		}
		
		// nEndTime is a numeric timestamp converted by CToDateTime, then shown in local time.
		tOverT.text = ShitouJianDaobu.UIFunction.CToDateTime (System.Convert.ToDouble (sInfo.nEndTime)).ToLocalTime().ToString("yyyy/MM/dd HH:mm");
	}

	public void SetItemState()
	{

		// A started match shows only the in-battle sprite; the owner of an idle desk gets only the
		// dissolve button; other players get only the challenge button; a desk missing from
		// DicDeskList shows none of them.
		if(NetWServer.Instance.DicDeskList.ContainsKey(sInfo.bDeskNo))
		{
			if(NetWServer.Instance.DicDeskList[sInfo.bDeskNo].IsBegin)
			{
				btnCancel.gameObject.SetActive(false);
				btnBattle.gameObject.SetActive(false);
				battleIn.gameObject.SetActive(true);
			}
			else
			{
				if(sInfo.uOwnerUserID == CommonBase._MyUserInfo.uiUserID)
				{
					btnCancel.gameObject.SetActive(true);
					btnBattle.gameObject.SetActive(false);
					battleIn.gameObject.SetActive(false);
				}
				else
				{
					btnCancel.gameObject.SetActive(false);
					btnBattle.gameObject.SetActive(true);
					battleIn.gameObject.SetActive(false);
				}
			}
			
		}
		else
		{
			Debug.LogError("没有包含该桌子号 bDeskNo:"+ sInfo.bDeskNo );
			btnCancel.gameObject.SetActive(false);
			btnBattle.gameObject.SetActive(false);
			battleIn.gameObject.SetActive(false);
		}
	}

	public void OnDialogOk()
	{
		// The text comes from the list's shared dialog input, and an empty entry is refused before
		// anything is sent.
		string st = master.dialogInput.value;
		if(string.IsNullOrEmpty(st))
		{
			Loading.Instance.ShowNoteMsg("输入空字符串");
			return;
		}
		
		MSG_GR_S_UserSit userSit = new MSG_GR_S_UserSit(0);
		userSit.bDeskIndex = sInfo.bDeskNo;
		userSit.bDeskStation = 0;
		
		// The typed password is converted into the same 61-byte field that unlocked desks send.
		userSit.szPassword = CommonManager.StringToByteArray(st,61);
		
		Loading.Instance.ShowLoadingMsg("正在坐桌中","坐下超时！");
		
		NetWServer.Instance.WServerSocket.SendData<MSG_GR_S_UserSit>(userSit,102,2);
	}

}
