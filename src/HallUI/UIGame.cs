/*
 * Game carousel that lays out one tile per hall game on a horizontal line around MiddleIndex and
 * moves the tiles on a swipe or a click on a side tile. GetMoveInfo derives each tile's slot from
 * its distance to the middle. MoveLeft and MoveRight change MiddleIndex, and MoveItems sends every
 * tile to its new slot while IsMoving blocks a second move. The static helpers download another
 * game's package into Loading's downloader table and, once Loading reports the download done, save
 * and install it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 游戏列表(大厅中的游戏轮播): one UIGameItem tile per entry of HallManager.GameItemInfoList. The
/// tile at MiddleIndex sits in the middle; MoveLeft/MoveRight shift every tile by one place.
/// </summary>
public class UIGame : MonoBehaviour
{
    public Transform Parent_GameItem;
    public UIGameItem Pre_GameItem;

    /// <summary>
    /// 相邻游戏的间距
    /// </summary>
    public float ItemSpace = 300f;
    /// <summary>
    /// 非中间游戏的缩放
    /// </summary>
    public float SideScale = 0.8f;
    /// <summary>
    /// 点击旁边的游戏时移动到中间的总时间
    /// </summary>
    public float SlowMoveTime = 0.6f;
    /// <summary>
    /// 滑动时每一步的时间
    /// </summary>
    public float FastMoveTime = 0.3f;

    /// <summary>
    /// Static, so dialogs (UIAccount, UINotice) can stop the swipe of any instance.
    /// </summary>
    public static bool IsCanMove = true;

    /// <summary>
    /// Per instance, set by UIPayByInterface while it is open.
    /// </summary>
    [System.NonSerialized]
    public bool IsMoveEnable = true;

    /// <summary>
    /// 中间游戏的序号
    /// </summary>
    [System.NonSerialized]
    public int MiddleIndex = 0;

    /// <summary>
    /// 是否正在点击游戏移动(UIGameItem.MoveMuch)
    /// </summary>
    [System.NonSerialized]
    public bool IsMoveByButton = false;

    /// <summary>
    /// Tiles are kept in creation order, so list position i equals each tile's Index and SortIndex.
    /// </summary>
    private List<UIGameItem> GameItemList = new List<UIGameItem>();
    /// <summary>
    /// Stays true for the whole moveTime of MoveItems; MoveLeft and MoveRight return at once while
    /// it is set.
    /// </summary>
    private bool IsMoving = false;
    private Vector3 MouseClick = Vector3.zero;
    private bool ISOnClick = false;

    void Start()
    {
        ShowInfo();
    }

    /// <summary>
    /// 创建游戏项
    /// </summary>
    void ShowInfo()
    {
        for (int i = 0; i < GameItemList.Count; i++)
        {
            Destroy(GameItemList[i].gameObject);
        }
        GameItemList.Clear();
        // Every rebuild starts with the first game in the middle.
        MiddleIndex = 0;
        for (int i = 0; i < HallManager.GameItemInfoList.Count; i++)
        {
            UIGameItem item = Instantiate(Pre_GameItem) as UIGameItem;
            GameObject go = item.gameObject;
            go.name = "GameItem_" + HallManager.GameItemInfoList[i].GameID;
            go.transform.parent = Parent_GameItem;
            go.SetActive(true);
            item.GameInfo = new GameInfo();
            item.GameInfo.SortIndex = i;
            item.GameInfo.GameStruct = HallManager.GameItemInfoList[i];
            item.Index = i;
            item.UIGameManager = this;
            item.GameItemHover.GameItemManager = item;

            MoveGameInfo moveInfo = GetMoveInfo(i);
            go.transform.localPosition = moveInfo.Position;
            go.transform.localScale = moveInfo.Scale;
            item.UITexture_Game.depth = moveInfo.Depth;
            if (i != MiddleIndex)
            {
                // Side tiles are tinted to about half grey; only the middle tile keeps its prefab
                // colour.
                item.UITexture_Game.color = new Color(0.5019608f, 0.5019608f, 0.5019608f);
            }
            GameItemList.Add(item);
            StartCoroutine(item.ShowInfo());
        }
    }

    /// <summary>
    /// 序号为index的游戏当前应在的位置
    /// </summary>
    MoveGameInfo GetMoveInfo(int index)
    {
        // Offset counts places from the middle. With MiddleIndex 2 and the default values, index 4
        // gets x 600, scale 0.8 and depth 8, while the middle tile gets x 0, scale 1 and depth 10.
        int offset = index - MiddleIndex;
        MoveGameInfo info = new MoveGameInfo();
        info.Position = new Vector3(offset * ItemSpace, 0, 0);
        info.Scale = offset == 0 ? Vector3.one : Vector3.one * SideScale;
        info.Depth = 10 - Mathf.Abs(offset);
        return info;
    }

    void Update()
    {
        if (IsCanMove && IsMoveEnable && !IsMoveByButton)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Both the press and the release point pass through InverseTransformPoint, and the
                // difference of their x values is the drag distance tested below.
                MouseClick = transform.InverseTransformPoint(Input.mousePosition);
                ISOnClick = true;
            }
            if (Input.GetMouseButtonUp(0) && ISOnClick)
            {
                ISOnClick = false;
                Vector3 MouseUp = transform.InverseTransformPoint(Input.mousePosition);
                float MouseDis = MouseUp.x - MouseClick.x;
                // Dragging left brings the next game to the middle, dragging right the previous one.
                if (MouseDis < -ItemSpace * 0.3f)
                {
                    StartCoroutine(MoveLeft(FastMoveTime));
                }
                else if (MouseDis > ItemSpace * 0.3f)
                {
                    StartCoroutine(MoveRight(FastMoveTime));
                }
            }
        }
    }

    /// <summary>
    /// 向左移动一格(右边的游戏到中间)
    /// </summary>
    public IEnumerator MoveLeft(float moveTime)
    {
        // Stops at the last tile, so with 5 games MiddleIndex never exceeds 4, and ignores calls
        // while a move is running.
        if (IsMoving || MiddleIndex >= GameItemList.Count - 1)
        {
            yield break;
        }
        MiddleIndex++;
        yield return StartCoroutine(MoveItems(moveTime));
    }

    /// <summary>
    /// 向右移动一格(左边的游戏到中间)
    /// </summary>
    public IEnumerator MoveRight(float moveTime)
    {
        // Stops at the first tile and ignores calls while a move is running.
        if (IsMoving || MiddleIndex <= 0)
        {
            yield break;
        }
        MiddleIndex--;
        yield return StartCoroutine(MoveItems(moveTime));
    }

    IEnumerator MoveItems(float moveTime)
    {
        IsMoving = true;
        for (int i = 0; i < GameItemList.Count; i++)
        {
            // Each tile gets the slot for its own Index under the new MiddleIndex, so all tiles
            // move together over moveTime.
            GameItemList[i].StartMove(GetMoveInfo(GameItemList[i].Index), moveTime);
        }
        yield return new WaitForSeconds(moveTime);
        IsMoving = false;
    }

    /// <summary>
    /// 游戏下载安装完成，刷新游戏图片
    /// </summary>
    public void DownLoadComplete(uint gameID)
    {
        // The tile is matched by GameID; a game with no tile is ignored.
        UIGameItem item = GameItemList.Find((UIGameItem tmp) => { return tmp.GameInfo.GameStruct.GameID == gameID; });
        if (item != null)
        {
            StartCoroutine(item.ShowInfo());
        }
    }

    /// <summary>
    /// 其他游戏安装包的保存路径
    /// </summary>
    public static string GetDesFile(GameItemInfo item)
    {
        if (string.IsNullOrEmpty(item.PackageName))
        {
            return string.Empty;
        }
        // The version is part of the file name, so each version downloads to its own file.
        return Application.persistentDataPath + "/" + item.PackageName + "_" + item.GameVersion + ".apk";
    }

    /// <summary>
    /// 下载其他游戏的安装包；Loading.Update 在下载结束后调用 DownLoadDone
    /// </summary>
    public static IEnumerator DownLoadFile(GameItemInfo item)
    {
        if (Loading.Instance.DicOtherGameDownLoader.ContainsKey(item.GameID))
        {
            yield break;
        }
        if (string.IsNullOrEmpty(item.GameUrl))
        {
            Debug.LogError("没有下载地址 GameID:" + item.GameID);
            Loading.Instance.ShowNoteMsg("下载" + item.GameName + "失败！");
            yield break;
        }
        WWW www = new WWW(item.GameUrl);
        // The request is registered before the yield, so a second call for the same GameID returns
        // at the first check while this download is still running.
        Loading.Instance.DicOtherGameDownLoader.Add(item.GameID, www);
        yield return www;
    }

    /// <summary>
    /// 安装包下载结束：保存并安装
    /// </summary>
    public static void DownLoadDone(GameItemInfo item)
    {
        // Reads the request stored by DownLoadFile, so it must run only for a GameID registered
        // there.
        WWW www = Loading.Instance.DicOtherGameDownLoader[item.GameID];
        if (www.error != null)
        {
            Debug.LogError("下载其他游戏出错 error:" + www.error);
            Loading.Instance.ShowNoteMsg("下载" + item.GameName + "失败！");
            return;
        }
        string desFile = GetDesFile(item);
        try
        {
            // An older file at the same path is deleted before the new bytes are written. Any
            // failure while writing or installing is caught and reported as an install error.
            if (File.Exists(desFile))
            {
                File.Delete(desFile);
            }
            File.WriteAllBytes(desFile, www.bytes);
            JavaManager.Instance.InstallApk(item.PackageName, desFile);
        }
        catch (System.Exception ex)
        {
            Debug.Log(" ex:" + ex.ToString());
            Loading.Instance.ShowNoteMsg("安装" + item.GameName + "错误！");
        }
    }
}
