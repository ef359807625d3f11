/*
 * Holds the lobby's list of challenge desks and shows it six rows at a time. RefreshSInfo copies
 * the connection's desk records and keeps only those of the player's agency unless the config
 * shows all. It then sorts them by latest expiry first and computes the page count. RefreshPage
 * slices six records for UILeiTaiPage, which hands each one to a fixed row. Search filters the
 * same cached list, the page buttons keep curPage within 0 to maxPage-1, and one password dialog
 * is shared by all rows and rewired to whichever row opened it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps the fixed set of row components; the rows are reused across pages rather than created for
/// each record.
/// </summary>
public class UILeiTaiPage {
	public UILeiTaiPage() {
		PageList = new List<UILeiTaiItem>();
	}

	public List<UILeiTaiItem> PageList { get; set; }
	public void AddItem(UILeiTaiItem it)
	{
		PageList.Add(it);
	}

	/// <summary>
	/// Row i gets record i and is shown, and rows past the record count are hidden, so an empty
	/// list hides every row; a null list leaves the rows unchanged.
	/// </summary>
	public void RefreshPage(List<MSG_GR_DeskStation2> listInfo)
	{
		int count = 0;
		if(listInfo != null)
		{
			count = listInfo.Count;
			for ( int i = 0 ; i < PageList.Count ; i ++ )
			{
				UILeiTaiItem item = PageList[i] ;
				if (i < count) {
					item.gameObject.SetActive(true);
					item.RefreshUI(listInfo[i]);
				} else {
					item.gameObject.SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// Re-applies button visibility from the current desk states without changing which records the
	/// rows hold.
	/// </summary>
	public void RefreshItemsState()
	{
		foreach(UILeiTaiItem it in PageList)
		{
			it.SetItemState();
		}
	}

}


public class UILeiTaiList : MonoBehaviour {

	private GameObject leiTaiItemPrefab;
	private UIScrollView letTaiListView;
	private UIGrid leiTaiGrid;
	private UIInput searchInput;
	private GameObject btnRefresh;
	private GameObject btnSearch;
	
	private GameObject btnSy;
	private GameObject btnWy;

	private GameObject btnPrePage;   // 前一页按钮
	private GameObject btnNextPage;

	private GameObject uiDialog;
	private GameObject btnDialogClose;
	private GameObject btnDialogOk;

	private UILabel tPageText;

	/// <summary>
	/// Shared with the rows, which read the typed password from it in OnDialogOk.
	/// </summary>
	[System.NonSerialized]
	public UIInput dialogInput;
	private UILeiTaiPage leiTaiPage;



	/// <summary>
	/// curPage is zero-based, maxPage counts pages, and listMaxCount is the number of records in
	/// listSInfo after filtering.
	/// </summary>
	private int curPage;
	private int listMaxCount;
	private int maxPage;

	/// <summary>
	/// Filtered, sorted records that both paging and search read.
	/// </summary>
	private List<MSG_GR_DeskStation2> listSInfo = new List<MSG_GR_DeskStation2>() ;

	private static UILeiTaiList _instance = null;
	public static UILeiTaiList Instance 
	{
		get
		{
			return _instance;
		}
	}
	void Awake()
	{
		// The last instance to wake becomes Instance.
		_instance = this ;
		ConfigUI();
		ConfigEvent();
		InitPageItems();
	}

	// Use this for initialization
	void Start () 
	{
	}
	/// <summary>
	/// Every time the panel is shown, the password dialog is closed and its text cleared.
	/// </summary>
	void OnEnable()
	{
		OnDialogClose();
		dialogInput.value = string.Empty;
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	private void ConfigUI()
	{
		leiTaiItemPrefab = transform.Find("Item_LT").gameObject;
		letTaiListView = transform.Find("Scroll View").GetComponent<UIScrollView>();
		leiTaiGrid = transform.Find("Scroll View/Grid").GetComponent<UIGrid>();
		searchInput = transform.Find("Input_TH").GetComponent<UIInput>();
		btnRefresh = transform.Find("Button_Refrash").gameObject;
		btnSearch = transform.Find("Button_Search").gameObject;

		btnSy = transform.Find("Button_SY").gameObject;
		btnWy = transform.Find("Button_WY").gameObject;
		btnPrePage = transform.Find("Button_PageUp").gameObject;
		btnNextPage = transform.Find("Button_PageDown").gameObject;

		uiDialog = transform.Find("PassWord_Team").gameObject;
		btnDialogClose = transform.Find("PassWord_Team/Button_Close").gameObject;
		btnDialogOk = transform.Find("PassWord_Team/Button_OK").gameObject;
		dialogInput = transform.Find("PassWord_Team/Input_PW").GetComponent<UIInput>();
		tPageText = transform.Find("Label_Page").GetComponent<UILabel>();
	}

	private void ConfigEvent()
	{
		EventDelegate.Add(btnRefresh.GetComponent<UIButton>().onClick, this.OnRefresh) ;
		EventDelegate.Add(btnSearch.GetComponent<UIButton>().onClick, this.OnSearch) ;

		EventDelegate.Add(btnSy.GetComponent<UIButton>().onClick, this.OnSy) ;
		EventDelegate.Add(btnWy.GetComponent<UIButton>().onClick, this.OnWy) ;
		// Button_PageUp is wired to OnNextPage, which steps back a page, and Button_PageDown to
		// OnPrePage, which steps forward.
		EventDelegate.Add(btnPrePage.GetComponent<UIButton>().onClick, this.OnNextPage) ;
		EventDelegate.Add(btnNextPage.GetComponent<UIButton>().onClick, this.OnPrePage) ;
		EventDelegate.Add(searchInput.onSubmit, this.OnSubmit);

		EventDelegate.Add(btnDialogClose.GetComponent<UIButton>().onClick, this.OnDialogClose) ;
	}

	
	private void InitPageItems()
	{
		leiTaiPage = new UILeiTaiPage();
		// The template is hidden so that only the six copies appear.
		leiTaiItemPrefab.SetActive(false);
		uiDialog.SetActive(false);
		tPageText.text = "0/0";
		// Six rows, matching the page size used in RefreshSInfo and RefreshPage.
		for(int i = 0 ; i < 6 ; i ++)
		{
			ShitouJianDaobu.UIFunction.InstantiateGo(leiTaiItemPrefab,delegate(Object ini)
			                                     {
				GameObject go = ini as GameObject;
				go.transform.parent = leiTaiGrid.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				// The copy is activated before AddComponent so the row's Awake runs and finds its
				// child widgets, then hidden until a page gives it a record.
				go.SetActive(true);
				UILeiTaiItem item = go.AddComponent<UILeiTaiItem>();
				leiTaiPage.AddItem(item);
				go.SetActive(false);
				item.enabled = true;
				item.master = this ;
			});
		}
		leiTaiGrid.Reposition();
	}


	private void SortFunc(ref List<MSG_GR_DeskStation2> list)
	{
		list.Sort
			(
				delegate(MSG_GR_DeskStation2 a, MSG_GR_DeskStation2 b)	
				{
					// The negated comparison sorts in descending order, so the desk that expires
					// last comes first.
					return -a.nEndTime.CompareTo(b.nEndTime);
				}
			);
	}
	public void RefreshSInfo()
	{
		if( NetWServer.Instance.WServerSocket.IsConnect == true )
		{
			if (NetWServer.Instance.DeskStationList != null && NetWServer.Instance.DeskStationList.Count > 0)
			{ 
				List<MSG_GR_DeskStation2> listSInfo_tmp = new List<MSG_GR_DeskStation2>(NetWServer.Instance.DeskStationList.Values);
				IList<MSG_GR_DeskStation2> listCur_tmp = new List<MSG_GR_DeskStation2>() ;
				if( listSInfo_tmp.Count > 0 )
				{

					for (int i = 0; i < listSInfo_tmp.Count; i++ )
					{
						MSG_GR_DeskStation2 info_tmp = listSInfo_tmp [ i ] ;

						Debug.Log("@@@@@@   nAgencyID:" + info_tmp.nAgencyID + "  _MyUserInfo.uAgencyID:" + CommonBase._MyUserInfo.uAgencyID);
						// Unless the config shows every desk, only desks whose agency matches the
						// player's are kept.
						if(ConfigInfo.IsShowAllLeiTaiList == false)
						{
							if ( info_tmp.nAgencyID == CommonBase._MyUserInfo.uAgencyID )
							{
								listCur_tmp.Add( info_tmp ) ;
							}
						}
						else
						{
							listCur_tmp.Add( info_tmp ) ;
						}
					}
					if(listCur_tmp.Count > 0)
					{
						listSInfo= new List<MSG_GR_DeskStation2>(listCur_tmp);
						SortFunc(ref listSInfo);
						
						int tmp_max_count = listSInfo.Count;
						listMaxCount = tmp_max_count;
						
						int tmp_maxpage = 0;
						// Rounds up: 14 records give 14/6 = 2 with a remainder, so 3 pages, while
						// 12 records give exactly 2.
						if(tmp_max_count%6==0)
						{
							tmp_maxpage = tmp_max_count/6;
						}
						else
						{
							tmp_maxpage = tmp_max_count/6 + 1;
						}
						
						maxPage = tmp_maxpage;
						// If the list shrank below the current page, the view moves to the last
						// page; curPage 4 with maxPage 3 becomes 2.
						if (curPage >= maxPage) {
							curPage = maxPage ;
							curPage -- ;
							if( curPage < 0 )
							{
								curPage = 0 ;
							}
						}						
						
						RefreshPage( curPage );
					}
					else
					{
						// With no matching desks, paging resets to 0/0 and every row is hidden.
						listSInfo=new List<MSG_GR_DeskStation2>();
						listMaxCount = 0;
						
						maxPage = 0;
						curPage = 0;
						tPageText.text = curPage + "/" + maxPage;
						
						leiTaiPage.RefreshPage(listSInfo);
						letTaiListView.ResetPosition();
						leiTaiGrid.Reposition();
					}
				}
				else
				{
					listSInfo=new List<MSG_GR_DeskStation2>(NetWServer.Instance.DeskStationList.Values);
					listMaxCount = 0;
					
					maxPage = 0;
					curPage = 0;
					tPageText.text = curPage + "/" + maxPage;
					
					leiTaiPage.RefreshPage(listSInfo);
					letTaiListView.ResetPosition();
					leiTaiGrid.Reposition();
				}

			}
			else
			{
				listSInfo=new List<MSG_GR_DeskStation2>();
				listMaxCount = 0;
				
				maxPage = 0;
				curPage = 0;
				tPageText.text = curPage + "/" + maxPage;
				
				leiTaiPage.RefreshPage(listSInfo);
				letTaiListView.ResetPosition();
				leiTaiGrid.Reposition();
			}
		}
		else
		{
			// Without a connection nothing is refreshed and the old rows stay on screen.
			Debug.LogError("游戏石头剪刀布 w服务器未连接");
		}
	}

	public void RefreshItemsState()
	{
		leiTaiPage.RefreshItemsState();
	}

	private void RefreshPage(int page)
	{
		// The slice runs from page*6 up to min(page*6+6, listMaxCount), end excluded; with 14
		// records, page 2 yields indexes 12 and 13.
		int start = page * 6;
		int end = page * 6+6>listMaxCount?listMaxCount:page * 6+6;

		curPage = page;

		if (curPage < 0) {
			curPage = 0;
		}
		if (curPage >= maxPage) {
			curPage = maxPage ;
			curPage --;
			if (curPage < 0) {
				curPage = 0;
			}
		}

		if (listMaxCount > 0) {
			// The label is one-based: curPage 2 with 3 pages reads 3/3.
			tPageText.text = ( curPage+1 ) + "/" + maxPage;
		} else {
			tPageText.text = "0/" + maxPage;
		}


		List<MSG_GR_DeskStation2> tmpList = new List<MSG_GR_DeskStation2>();
		for(;start<end;start++)
		{
			tmpList.Add(listSInfo[start]);
		}

		leiTaiPage.RefreshPage(tmpList);

	}

	public void OnDialogClose()
	{
		uiDialog.gameObject.SetActive(false);
	}

	public void PopPasswordDialog(UILeiTaiItem item)
	{
		uiDialog.gameObject.SetActive(true);
		// Old handlers are cleared so that only the row that opened the dialog sends a sit
		// request.
		btnDialogOk.GetComponent<UIButton>().onClick.Clear();
		dialogInput.onSubmit.Clear();
		
		EventDelegate.Add(btnDialogOk.GetComponent<UIButton>().onClick, item.OnDialogOk);
		EventDelegate.Add(dialogInput.onSubmit, item.OnDialogOk);
	}

	private void searchItem()
	{//搜索按钮
		string tmp_num = searchInput.value;

		tmp_num = tmp_num.Trim ();

		if(string.IsNullOrEmpty(tmp_num))
		{
			Loading.Instance.ShowNoteMsg("您输入了空字符。");
			return;
		}
		else
		{
			char[] charArry = searchInput.value.ToCharArray();
			
			bool tmp_bool = false;
			for(int index = 0;index < charArry.Length;index++)
			{
				char tmp_char = charArry[index];
				
				if(tmp_char >= '0' && tmp_char <= '9')
					continue;
				else
				{
					tmp_bool = true;
					break;
				}
			}
			if(tmp_bool)
			{
				Loading.Instance.ShowNoteMsg("您输入了非法数字。");
				return;
			}
		}
		// The typed number is one-based like the row labels, so typing 3 matches bDeskNo 2,
		// compared as strings.
		int tmp_int;
		tmp_num = int.TryParse(searchInput.value, out tmp_int) ? (tmp_int-1).ToString() : string.Empty;
		
		List<MSG_GR_DeskStation2> newlist = new List<MSG_GR_DeskStation2>();
		foreach(MSG_GR_DeskStation2 item in listSInfo)
		{
			if(item.bDeskNo.ToString().Equals(tmp_num))
			{
				newlist.Add(item);
			}
		}
		if(newlist.Count <=0)
		{
			Loading.Instance.ShowBoxMsg("您查找的擂台不存在",delegate() {}, false, false, false, false, null);
			return ;
		}
		
		// Matches replace the rows of the current page without changing curPage or the page label.
		leiTaiPage.RefreshPage(newlist);
		letTaiListView.ResetPosition();
		leiTaiGrid.Reposition();
		
	}

	private void OnRefresh()
	{
		RefreshSInfo();
	}

	//搜索按钮
	private void OnSearch()
	{
		searchItem();
	}

	private void OnSubmit()
	{
		searchItem () ;
		
	}
	//第一页
	private void OnSy()
	{
		RefreshPage(0);
	}

	//最后一页
	private void OnWy()
	{
		// With no pages it goes to page 0, otherwise to the last zero-based page.
		if(maxPage <= 0)
			RefreshPage(0);
		else
			RefreshPage(maxPage-1);
	}

	//下一页
	private void OnPrePage()
	{
		// Clamped to maxPage-1 and then to 0, so with no pages it stays at 0.
		curPage++;

		if (curPage >= maxPage) {
			curPage = maxPage -1;
		}
		if (curPage < 0) {
			curPage = 0;
		}

		RefreshPage( curPage );
	}

	//上一页
	private void OnNextPage()
	{
		// Never goes below page 0.
		curPage--;
		if (curPage < 0) {
			curPage = 0;
		}
		RefreshPage( curPage );
	}
}
