/*
 * Hall controller that keeps one of three panels visible: the game carousel, the room list or the
 * desk list. ShowRoomList is a coroutine that loads the room preview textures from asset bundles
 * before it switches panels. For the rock-paper-scissors game it instead loads that game's own
 * room prefab and hides the whole hall. ShowDeskList shows the desks at once and hides the room
 * list only after its animation ends. The static Instance lets other panels reach it, and
 * ClearSubUI must run before the hall is destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 大厅UI管理 (main script of Hall_Group): switches between the game list, the room list and the
/// desk list, and hands the marquee and the mail notice to their panels.
/// </summary>
public class HallUIManager : MonoBehaviour
{
    public UIGame UIGameManager;            //游戏列表
    public UIRoom UIRoomManager;            //房间列表
    public UIDesk UIDeskManager;            //桌子列表
    public UIUserInfo UIUserManager;        //用户信息
    public UIZoumadengManager UIZouMaDengManager;   //跑马灯
    public GameObject Obj_EmailNotify;      //未读邮件提示

    /// <summary>
    /// 房间简介图片，UIRoomJT 显示并在离开房间列表时清空
    /// </summary>
    [System.NonSerialized]
    public Texture Texture_Middle;
    [System.NonSerialized]
    public Texture Texture_Left;
    [System.NonSerialized]
    public Texture Texture_Right;
    [System.NonSerialized]
    public Texture Texture_Blur;

    public static HallUIManager Instance;

    void Awake()
    {
        Instance = this;
        //大厅从游戏列表开始
        UIRoomManager.gameObject.SetActive(false);
        UIDeskManager.gameObject.SetActive(false);
    }

    void Start()
    {
        ShowEmailNotify();
    }

    void OnDestroy()
    {
        // Instance is cleared only while this object is still the registered one, so a newer hall
        // that has already set Instance keeps it.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 销毁大厅前清理子界面
    /// </summary>
    public void ClearSubUI()
    {
        // Stops a pending ShowRoomList download and the room animation started by ShowDeskList
        // before the panels are torn down, since both run on this component.
        StopAllCoroutines();
        if (UIRoomManager.gameObject.activeInHierarchy)
        {
            UIRoomManager.DestroyRoomObjs();
        }
        UIDeskManager.ClearDesk();
    }

    /// <summary>
    /// 显示游戏列表
    /// </summary>
    public void ShowGameList()
    {
        if (UIRoomManager.gameObject.activeInHierarchy)
        {
            UIRoomManager.DestroyRoomObjs();
        }
        UIRoomManager.gameObject.SetActive(false);
        UIDeskManager.gameObject.SetActive(false);
        UIGameManager.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示当前游戏(HallManager.CurrentGameID)的房间列表；剪刀石头布打开自己的房间界面
    /// </summary>
    public IEnumerator ShowRoomList()
    {
        //从桌子列表返回时离开房间
        if (NetWServer.Instance.GameManager == null && NetWServer.Instance.WServerSocket.IsConnect)
        {
            // Having no game manager means the player is coming back from the desk list, so the
            // game-server socket is closed to leave the room.
            NetWServer.Instance.WServerSocket.CloseSocket(true);
        }
        if (HallManager.CurrentGameID == ConfigInfo.JianDaoGameID)
        {
            if (UIRoom_ShiTou.Instance == null)
            {
                WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(ConfigInfo.JianDaoGameID, false, "/Prefab/Game/RoomGroup.u3d"));
                yield return assets;
                if (assets.error != null)
                {
                    Debug.LogError("加载剪刀石头布房间出错 error:" + assets.error);
                    Loading.Instance.ShowNoteMsg("加载房间失败！");
                    yield break;
                }
                // The instance is parented under Parent_HallUI with zero position and unit scale
                // so it lines up with the hall's UI root. Unload(false) then frees the bundle but
                // keeps the objects already taken from it.
                GameObject go = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                go.transform.parent = HallManager.Instance.Parent_HallUI;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                assets.assetBundle.Unload(false);
            }
            // UIRoom_ShiTou.OnBtnExitPress shows the hall again.
            gameObject.SetActive(false);
            yield break;
        }

        //房间简介图片
        Texture_Middle = null;
        Texture_Left = null;
        Texture_Right = null;
        Texture_Blur = null;
        string[] texNames = new string[] { "Middle", "Left", "Right", "Blur" };
        for (int i = 0; i < texNames.Length; i++)
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(HallManager.CurrentGameID, false, "/Image/Room/Room_" + texNames[i] + ".u3d"));
            yield return assets;
            if (assets.error != null)
            {
                Debug.LogWarning("房间简介图片 " + texNames[i] + " error:" + assets.error);
                continue;
            }
            Texture tex = assets.assetBundle.mainAsset as Texture;
            assets.assetBundle.Unload(false);
            // Index i follows texNames, so 0 is Middle, 1 is Left, 2 is Right and 3 is Blur.
            if (i == 0)
            {
                Texture_Middle = tex;
            }
            else if (i == 1)
            {
                Texture_Left = tex;
            }
            else if (i == 2)
            {
                Texture_Right = tex;
            }
            else
            {
                Texture_Blur = tex;
            }
        }

        UIGameManager.gameObject.SetActive(false);
        UIDeskManager.gameObject.SetActive(false);
        UIRoomManager.gameObject.SetActive(true);
        // ShowInfo runs only after all four loads have finished and the panel is active.
        UIRoomManager.ShowInfo();
    }

    /// <summary>
    /// 显示桌子列表(登录房间完成后)
    /// </summary>
    public void ShowDeskList()
    {
        // The flag is reset before ShowInfo sets it again, so the room animation cannot see a
        // value left over from an earlier room.
        UIDesk.IsInitAssets = false;
        UIGameManager.gameObject.SetActive(false);
        UIDeskManager.gameObject.SetActive(true);
        UIDeskManager.ShowInfo();
        if (UIRoomManager.gameObject.activeInHierarchy)
        {
            // The room list stays up until its animation finishes; HideRoomList then destroys its
            // items and hides it.
            StartCoroutine(UIRoomManager.PlayAnimation(1, HideRoomList));
        }
    }

    void HideRoomList()
    {
        UIRoomManager.DestroyRoomObjs();
        UIRoomManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始显示跑马灯
    /// </summary>
    public void StartMaqMsg(int msgType)
    {
        UIZouMaDengManager.StartMaqMsg(msgType);
    }

    /// <summary>
    /// 显示未读邮件提示(HallManager.EmaiNotify)
    /// </summary>
    public void ShowEmailNotify()
    {
        if (Obj_EmailNotify != null)
        {
            Obj_EmailNotify.SetActive(HallManager.EmaiNotify.iUnReadCount > 0);
        }
    }
}
