/*
 * Holds the fixed set of history rows for one page and fills them from a page slice, with row j
 * showing record j.
 */
using System.Collections.Generic;

public class UIZhanjiPage
{	
	public List<UIZhanjiItem> PageList { get; set; }

    /// <summary>
    /// 构造函数
    /// </summary>
	public UIZhanjiPage()
	{
		PageList = new List<UIZhanjiItem> ();
	}

	public void AddItem(UIZhanjiItem it)
	{
		PageList.Add (it);
	}

    /// <summary>
    /// 刷新页面
    /// </summary>
    /// <param name="listInfo">历史列表（这里可以把历史对象理解为擂台信息对象）</param>
	public void RefreshPage(List<MSG_GET_JianDao_Record> listInfo)
	{
        int tCount = 0;
		// Rows beyond the list's count are hidden. A null list leaves every row as it was.
		if (listInfo != null)
		{
            tCount = listInfo.Count;
            for (int j = 0; j < PageList.Count; j++)
            {
                UIZhanjiItem item = PageList[j];
                if (j < tCount)
                {
                    item.gameObject.SetActive(true);
                    item.RefreshUI(listInfo[j]);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
}
