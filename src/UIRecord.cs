/*
 * Shows a scrollable strip of recent results. Result bytes live in listLDData, capped at 100 by
 * InsertRecordIterm. UpdateRecord draws them newest first into a pool of item objects created on
 * demand under a grid, and marks the newest. The left and right buttons shift the clipped panel
 * Obj_Pos by one item spacing. Its clipOffset is set to the negated x so the visible region
 * follows the shift.
 */
using UnityEngine;
using System.Collections.Generic;
using GF.ParallelLoadResource;
using Game_11000800;

public class UIRecord : MonoBehaviour
{

    public UIButton UIBtn_Left;
    public UIButton UIBtn_Right;

    public UnityEngine.GameObject UIGird_1;
    public UnityEngine.GameObject Obj_Pos;
    public UnityEngine.GameObject Obj_Iterm;

    List<UIRecordIterm> listLDIterm = new List<UIRecordIterm>();
    List<byte> listLDData = new List<byte>();
    //当前视野坐标
    private Vector3 mViewPos;
    //当前item间距
    private float mDistane;
    //当前显示的item数量
    private int mShowNum;

    void Start()
    {
        EventDelegate.Set(UIBtn_Left.onClick, OnBtnLeftBtnPress);
        EventDelegate.Set(UIBtn_Right.onClick, OnBtnRightBtnPress);

        // Remembers the starting world position so ReSet and InsertRecordIterm can scroll back to
        // the start.
        mViewPos = Obj_Pos.transform.position;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-Obj_Pos.transform.localPosition.x, 0);
    }

    public void ReSet(List<byte> listLD)
    {
        Obj_Pos.transform.position = mViewPos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-Obj_Pos.transform.localPosition.x, 0);
        listLDData.Clear();
        listLDData.AddRange(listLD);
        UpdateRecord();
    }

    #region 计算对应图片显示控件
    /// <summary>
    /// Reuses and reactivates the pooled item at nIndex, or creates one. UpdateRecord asks for
    /// indexes in order, so a new item is always added at the pool's end.
    /// </summary>
    UIRecordIterm GetLDItermObj(int nIndex)
    {

        if (nIndex < listLDIterm.Count)
        {
            listLDIterm[nIndex].gameObject.SetActive(true);
            return listLDIterm[nIndex];
        }
        

        GameObject obj = GameObject.Instantiate(Obj_Iterm) as GameObject;
        obj.name = "iterm" + nIndex;
        obj.SetActive(true);
        obj.transform.parent = UIGird_1.transform;
        obj.transform.position = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        UIGird_1.GetComponent<UIGrid>().Reposition();

        UIRecordIterm objLD = obj.GetComponent<UIRecordIterm>();
        listLDIterm.Add(objLD);
        return objLD;
    }
    #endregion

    public void InsertRecordIterm(byte iterm)
    {
        // Drops the oldest results until fewer than 100 remain, so the list holds at most 100
        // after the add.
        while (100 <= listLDData.Count)
        {
            listLDData.RemoveAt(0);
        }

        listLDData.Add(iterm);

        Obj_Pos.transform.position = mViewPos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-Obj_Pos.transform.localPosition.x, 0);
        UpdateRecord();
    }
    public void UpdateRecord()
    {
        // nCount is the last data index; with no data it is -1 and nothing is drawn.
        int nCount = listLDData.Count - 1;
        // When the pool holds more items than results, every pooled item is hidden first, so only
        // the items rewritten below are shown.
        if (listLDIterm.Count > nCount + 1)
        {
            for (int i = 0; i < listLDIterm.Count; i++)
            {
                listLDIterm[i].gameObject.SetActive(false);
            }
        }
        for (int i = nCount; 0 <= i; i--)
        {
            // Item 0 gets the newest result and the first-item marker, item 1 the one before it,
            // and so on.
            GetLDItermObj(nCount - i).ReSet(listLDData[i], i == nCount);
        }
        // Spacing and visible count are measured once, after more than two items exist. They use
        // the first two items and the distance between the buttons; buttons 600 apart and items 80
        // apart give 7 visible.
        if (0 >= mDistane && 2 < listLDIterm.Count)
        {
            float fDistane = UIBtn_Right.gameObject.transform.localPosition.x - UIBtn_Left.gameObject.transform.localPosition.x;
            mDistane = listLDIterm[1].transform.localPosition.x - listLDIterm[0].transform.localPosition.x;
            mShowNum = (int)(fDistane / mDistane);
        }
    }
    void OnBtnLeftBtnPress()
    {
        Vector3 pos = Obj_Pos.transform.localPosition;

        // nMax counts pooled items, hidden ones included, beyond the visible count. Left scrolling
        // stops at -nMax spacings, compared with half a spacing of slack.
        int nMax = listLDIterm.Count - mShowNum;
        if (0 >= nMax)
        {
            return;
        }
        if (pos.x <= -nMax * mDistane + mDistane / 2)
        {
            return;
        }
        pos.x -= mDistane;
        Obj_Pos.transform.localPosition = pos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-pos.x, 0);
    }
    void OnBtnRightBtnPress()
    {
        Vector3 pos = Obj_Pos.transform.localPosition;
        // Right scrolling stops once x is within half a spacing of 0.
        if (pos.x + mDistane / 2 >= 0)
        {
            return;
        }
        pos.x += mDistane;
        Obj_Pos.transform.localPosition = pos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-pos.x, 0);
    }

    /// <summary>
    /// Destroys every pooled item through GameManager_11000800 and empties the pool; result data is
    /// kept.
    /// </summary>
    public void ClearLDIterm()
    {
        for (int i = 0; i < listLDIterm.Count; i++)
        {
            GameManager_11000800.Instance.DestroyGameObject(listLDIterm[i].gameObject);
        }
        listLDIterm.Clear();
    }

    public void DestroyGameObj()
    {
        ClearLDIterm();
        GameManager_11000800.Instance.DestroyGameObject(gameObject);
    }
}
