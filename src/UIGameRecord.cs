/*
 * Shows the recent-results strip. It keeps up to 100 RecordIterm entries, creates one UILDIterm
 * per entry under a UIGrid on demand and reuses them, and marks only the newest. The left and
 * right buttons scroll the clipped panel Obj_Pos by one item spacing. Each scroll moves the
 * panel's position and clip offset together so the visible window follows the content. The spacing
 * and the visible count are measured once, from the first two laid-out items and the gap between
 * the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameRecord : MonoBehaviour
{
    public UIButton UIBtn_Left;
    public UIButton UIBtn_Right;
    public GameObject UIGird_1;
    public GameObject Obj_Pos;
    public GameObject Obj_Iterm;

    private Vector3 mViewPos;

    void Start()
    {
        EventDelegate.Set(UIBtn_Left.onClick, OnBtnLeftBtnPress);
        EventDelegate.Set(UIBtn_Right.onClick, OnBtnRightBtnPress);

        mViewPos = Obj_Pos.transform.position;
    }

    private List<UILDIterm> listLDIterm = new List<UILDIterm>();
    private List<RecordIterm> listLDData = new List<RecordIterm>();

    public void Init(List<RecordIterm> listLD)
    {
        ClearLDIterm();
        listLDData.Clear();
        listLDData.AddRange(listLD);

        UpdateRecord();
    }

    /// <summary>
    /// 获取单个路单数据面板
    /// </summary>
    private UILDIterm GetLDItermObj(int nIndex)
    {
        // Cells are reused by index; a new one is made only when the index reaches the current
        // count.
        if (nIndex < listLDIterm.Count)
        {
            return listLDIterm[nIndex];
        }

        GameObject objPanel = Instantiate(Obj_Iterm) as GameObject;
        objPanel.name = "iterm" + nIndex;
        objPanel.SetActive(true);
        objPanel.transform.parent = UIGird_1.transform;
        objPanel.transform.position = Vector3.zero;
        objPanel.transform.localScale = Vector3.one;
        // Repositions the grid so the new cell gets its slot before its spacing is read in
        // UpdateRecord.
        UIGird_1.GetComponent<UIGrid>().Reposition();
        UILDIterm UIldIterm = objPanel.GetComponent<UILDIterm>();

        listLDIterm.Add(UIldIterm);

        return UIldIterm;
    }

    /// <summary>
    /// 插入一条路单数据
    /// </summary>
    public void InsertRecordIterm(RecordIterm iterm)
    {
        // Drops the oldest entries until there is room; the loop also trims a list that is already
        // over 100.
        while (100 <= listLDData.Count)
        {
            listLDData.RemoveAt(0);
        }
        listLDData.Add(iterm);

        // Goes back to the starting view and keeps the clip offset as the negated x, so the newest
        // entry is shown.
        Obj_Pos.transform.position = mViewPos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-Obj_Pos.transform.localPosition.x, 0);
        UpdateRecord();
    }

    /// <summary>
    /// 更新路单数据
    /// </summary>
    public void UpdateRecord()
    {
        for (int i = 0; i < listLDData.Count; i++)
        {
            GetLDItermObj(i).Init(listLDData[i], (i == listLDData.Count - 1));
        }

        // Measured only once at least three cells exist; until then mDistane stays 0. For example,
        // buttons 600 apart with cells 50 apart give mShowNum 12.
        if (mDistane <= 0 && 2 < listLDIterm.Count)
        {
            float fLen = UIBtn_Right.gameObject.transform.localPosition.x - UIBtn_Left.gameObject.transform.localPosition.x;
            mDistane = listLDIterm[1].transform.localPosition.x - listLDIterm[0].transform.localPosition.x;
            mShowNum = (int)(fLen / mDistane);
        }
    }

    private float mDistane = 0;
    private int mShowNum = 0;

    void OnBtnLeftBtnPress()
    {
        Vector3 movePos = Obj_Pos.transform.localPosition;

        int nOffsetNum = listLDIterm.Count - mShowNum;
        if (nOffsetNum <= 0)
        {
            return;
        }
        // With 20 cells and 12 visible, the offset is 8, so scrolling stops once x ≤ -8*50+25 =
        // -375. That allows eight steps from 0 to -400, and the half step absorbs float drift.
        if (movePos.x <= -nOffsetNum * mDistane + mDistane / 2)
        {
            return;
        }

        movePos.x -= mDistane;

        Obj_Pos.transform.localPosition = movePos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-movePos.x, 0);
    }

    void OnBtnRightBtnPress()
    {
        Vector3 movePos = Obj_Pos.transform.localPosition;

        // Stops at the starting position, within half a step.
        if (0 <= movePos.x + mDistane / 2)
        {
            return;
        }

        movePos.x += mDistane;

        Obj_Pos.transform.localPosition = movePos;
        Obj_Pos.GetComponent<UIPanel>().clipOffset = new Vector2(-movePos.x, 0);
    }

    /// <summary>
    /// 清除路单面板
    /// </summary>
    public void ClearLDIterm() 
    {
        // Destroys only the cells; listLDData is kept, and Init clears it separately.
        for (int i = 0; i < listLDIterm.Count; i++)
        {
            GameManager_10905800.Instance.DestroyGameObject(listLDIterm[i].gameObject);
        }

        listLDIterm.Clear();
    }

    public void DestroyGameObj()
    {
        ClearLDIterm();
        GameManager_10905800.Instance.DestroyGameObject(gameObject);
    }
}
