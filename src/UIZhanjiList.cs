/*
 * Shows the match history six records per page. Awake binds the widgets, wires the buttons and
 * builds six reusable rows in a UIZhanjiPage. RefreshSInfo reads the shared history list from
 * DataMgr and recomputes the page count. RefreshPage then slices out one page and hands it to the
 * rows. curPage, maxPage and listMaxCount carry the paging state between these calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIZhanjiList : MonoBehaviour
{
	private GameObject leiTaiItemPrefab;
	private UIScrollView letTaiListView;
	private UIGrid leiTaiGrid;
	private GameObject btnSy;
	private GameObject btnWy;
	private GameObject btnPrePage;
	private GameObject btnNextPage;
	private UILabel tPageText;
	
	UIZhanjiPage leiTaiPage;
    private int curPage;
    private int listMaxCount;
    private int maxPage;
    private List<MSG_GET_JianDao_Record> listSInfo = new List<MSG_GET_JianDao_Record>();

    void Awake()
	{
		_instance = this;
		ConfigUI ();
		ConfigEvent ();
		InitPageItems ();
	}
	
	void Start () 
	{

	}
	
    void Update()
    {

    }
	void ConfigUI()
	{
		leiTaiItemPrefab = transform.Find ("Item_ZJ").gameObject;
		letTaiListView = transform.Find ("Scroll View").GetComponent<UIScrollView> ();
		leiTaiGrid = transform.Find ("Scroll View/Grid").GetComponent<UIGrid> ();

		btnSy = transform.Find ("Button_SY").gameObject;
		btnWy = transform.Find ("Button_WY").gameObject;
		btnPrePage = transform.Find ("Button_PageUp").gameObject;
		btnNextPage = transform.Find ("Button_PageDown").gameObject;
		tPageText = transform.Find ("Label_Page").GetComponent<UILabel> ();
	}
	
	void ConfigEvent()
	{
		EventDelegate.Add (btnSy.GetComponent<UIButton>().onClick,OnSy);
		EventDelegate.Add (btnWy.GetComponent<UIButton>().onClick, OnWy);
		// Button_PageUp is wired to OnNextPage, which moves back one page. Button_PageDown is
		// wired to OnPrePage, which moves forward one page.
		EventDelegate.Add (btnPrePage.GetComponent<UIButton>().onClick, OnNextPage);
		EventDelegate.Add (btnNextPage.GetComponent<UIButton>().onClick, OnPrePage);
	}

	void InitPageItems()
	{
		leiTaiPage = new UIZhanjiPage();
		
		leiTaiItemPrefab.gameObject.SetActive (false);
		tPageText.text = "0/0";
		// Six rows are built to match the page size of 6 used in RefreshSInfo and RefreshPage, so
		// these numbers must change together.
		for (int i = 0; i < 6; i++)
		{
			ShitouJianDaobu.UIFunction.InstantiateGo (leiTaiItemPrefab, delegate(Object ini)
            {
				GameObject o = ini as GameObject;
				o.transform.parent = leiTaiGrid.transform;
				o.transform.localPosition = Vector3.zero;
				o.transform.localScale = Vector3.one;
				// The object is activated before AddComponent so the item's Awake, which binds its
				// labels, runs at once. It is then hidden until a page fills it.
				o.SetActive(true);
				UIZhanjiItem item = o.AddComponent<UIZhanjiItem>();
				leiTaiPage.AddItem (item);

                o.SetActive(false);
                item.enabled = true;
            });
		}

		leiTaiGrid.Reposition();
	}
    /// <summary>
    /// 刷新战绩信息
    /// </summary>
    public void RefreshSInfo()
    {
        listSInfo = ShitouJianDaobu.DataMgr.Inistance.HistoryList;
        int tCount = listSInfo.Count;
        listMaxCount = tCount;
        int tMaxPage = 0;
        // The page count is the ceiling of count/6: 13 records give 3 pages and 12 give 2. An
        // empty list gives 0 pages and curPage becomes -1. RefreshPage clamps that to 0, so the
        // label reads 1/0 with every row hidden.
        if (tCount % 6 == 0)
            tMaxPage = tCount / 6;
        else
            tMaxPage = (tCount / 6) + 1;
        maxPage = tMaxPage;
        if (curPage >= maxPage)
            curPage = maxPage - 1;
        RefreshPage(curPage);
    }
    /// <summary>
    /// 刷新界面，显示信息
    /// </summary>
    /// <param name="page">第几页</param>
    void RefreshPage(int page)
    {
        if (page < 0)
            page = 0;
        // m and n bound the slice from page*6 up to min(page*6+6, count). For page 2 of 13 records
        // that is 12 to 13: one record, labelled 3/3.
        int m = page * 6;
        int n = (page * 6 + 6) > listMaxCount ? listMaxCount : (page * 6 + 6);
        curPage = page;
        tPageText.text = (curPage + 1) + "/" + maxPage;
        List<MSG_GET_JianDao_Record> tempList = new List<MSG_GET_JianDao_Record>();
        for (; m < n; m++)
        {
            tempList.Add(listSInfo[m]);
        }
        leiTaiPage.RefreshPage(tempList);
    }

    private static UIZhanjiList _instance = null;
    public static UIZhanjiList Instance
    {
        get { return _instance; }
    }

    //-------------按钮响应---------------
    void OnSy()
    {
        RefreshPage(0);
    }

    void OnWy()
    {
        // With no pages, maxPage - 1 is -1, which RefreshPage turns into page 0.
        RefreshPage(maxPage - 1);
    }

    void OnPrePage()
    {
        curPage++;
        if (curPage >= maxPage)
            curPage = maxPage - 1;
        RefreshPage(curPage);
    }

    void OnNextPage()
    {
        curPage--;
        if (curPage < 0)
            curPage = 0;
        RefreshPage(curPage);
    }
}
