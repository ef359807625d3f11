/*
 * Drives one game tile in a carousel of games. It loads the tile's picture from an asset bundle,
 * slides and scales the tile toward targets handed out by the UIGame manager, and shows download,
 * update or install progress every frame. Clicking a side tile steps the carousel until that tile
 * is centred. Clicking the centred tile either updates or launches a separately installed app
 * through JavaManager, or checks resources and then opens the room list. The owner must set Index
 * and UIGameManager before clicks or moves arrive, and StartMove relies on Start having cached the
 * transform.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// 游戏项脚本.
/// </summary>
public class UIGameItem : MonoBehaviour
{
    /// <summary>
    /// 游戏信息.
    /// </summary>
    public GameInfo GameInfo;

    /// <summary>
    /// 序号，父窗体设置初值.
    /// </summary>
    [System.NonSerialized]
    public int Index;

    /// <summary>
    /// 游戏图片.
    /// </summary>
    public UITexture UITexture_Game;

    /// <summary>
    /// 鼠标hover游戏图片.
    /// </summary>
    public UIGameItemHover GameItemHover;

    /// <summary>
    /// 游戏下载进度.
    /// </summary>
    public UISlider UISlider_DownLoadPercent;

    // 运动速度
    private float MovePosSpeed, MoveScaleSpeed;

    // 目标移动信息
    private MoveGameInfo TargetMoveInfo;

    // 自己的transform
    private Transform MyTranform;

    // 剩余运动时间
    private float MoveLeftTime;

    /// <summary>
    /// 管理窗口.
    /// </summary>
    [System.NonSerialized]
    public UIGame UIGameManager;

    /// <summary>
    /// 鼠标hover发亮效果.
    /// </summary>
    public UITexture UITexture_HoveLight;

    /// <summary>
    /// 下载进度条.
    /// </summary>
    public UISlider UISlider_Download;

    /// <summary>
    /// 下载进度显示.
    /// </summary>
    public UILabel UILbl_DownloadNote;

    /// <summary>
    /// 下载目标文件.
    /// </summary>
    string DesFile;

    /// <summary>
    /// 是否已经下载完准备安装.
    /// </summary>
    bool IsReadyInstall;

    /// <summary>
    /// UnityWeb.
    /// </summary>
    WWW www;

    // 内部计时器.
    float InternalTime;

    void Start()
    {
        // Cached once here and used by StartMove and Update, so StartMove must not run before
        // Start.
        MyTranform = transform;
    }

    /// <summary>
    /// 显示信息.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowInfo()
    {
        var isInstall = Loading.Instance.CheckGameIsInstall(GameInfo.GameStruct.GameID);

        var relativePath = string.Empty;

        // Ids above 40000000 keep only their top digit block and last three digits for the image
        // name, e.g. 41230005 becomes 40000000 + 5 = 40000005; smaller ids are used unchanged.
        uint _real_id = GameInfo.GameStruct.GameID > 40000000 ? GameInfo.GameStruct.GameID / 10000000 * 10000000 + GameInfo.GameStruct.GameID % 1000 : GameInfo.GameStruct.GameID;

        // Games that are not installed use the bundle with the _U suffix, installed ones the plain
        // bundle.
        if (!isInstall)
        {
            relativePath = "/Image/JT/" + _real_id + "_U.u3d";
        }
        else
        {
            relativePath = "/Image/JT/" + _real_id + ".u3d";
        }

        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(0, false, relativePath));

        // Suspends the coroutine until the bundle request finishes, so the texture below is read
        // only after loading.
        yield return assets;

        if (assets != null && UITexture_Game != null)
        {
            UITexture_Game.mainTexture = assets.assetBundle.mainAsset as Texture;
			// Unload(false) frees the bundle's own data but keeps the texture just assigned, so
			// the tile keeps showing it.
			assets.assetBundle.Unload(false);
            UITexture_Game.MakePixelPerfect();
        }

        assets.Dispose();
    }

    /// <summary>
    /// 鼠标悬停游戏图片.
    /// </summary>
    public void OnItemHover(bool isOver)
    {
        if (isOver)
        {
            // A room list request is sent only when a non-empty list is already cached for this
            // game.
            if (HallManager.DicGameRoomList.ContainsKey(GameInfo.GameStruct.GameID) && HallManager.DicGameRoomList[GameInfo.GameStruct.GameID].Count > 0)
            {
                HallManager.Instance.RequestRoomListByGameID(GameInfo.GameStruct.GameID);
            }

            UITexture_Game.color = new Color(1f, 1f, 1f);
        }
        else
        {
            // Only the centred tile stays at full brightness when the pointer leaves; the others
            // return to half grey.
            if (Index != UIGameManager.MiddleIndex)
                UITexture_Game.color = new Color(0.5019608f, 0.5019608f, 0.5019608f);
        }
    }

    // 进入游戏.
    IEnumerator EnterGame()
    {
        // A click on the centred tile enters the game; a click on any other tile only scrolls the
        // carousel.
        if (Index == UIGameManager.MiddleIndex)
        {
            if (GameInfo.GameStruct.IsOtherGame)
            {
                // Nothing happens while this app is already being downloaded; Update shows its
                // progress instead.
                if (!Loading.Instance.DicOtherGameDownLoader.ContainsKey(GameInfo.GameStruct.GameID))
                {
                    // An app that is missing or can't be read yields version 0 from
                    // GetVersionCode, so it takes the update path whenever GameVersion is
                    // positive.
                    if (GetVersionCode() < GameInfo.GameStruct.GameVersion)
                    {
                        // A file that is already downloaded is installed directly; only without
                        // one is the user asked to confirm a new download.
                        if (!string.IsNullOrEmpty(UIGame.GetDesFile(GameInfo.GameStruct)) && File.Exists(UIGame.GetDesFile(GameInfo.GameStruct)))
                        {
                            JavaManager.Instance.InstallApk(GameInfo.GameStruct.PackageName, UIGame.GetDesFile(GameInfo.GameStruct));
                        }
                        else
                        {
                            Loading.Instance.ShowBoxMsg("有版本要更新，确定要更新到最新版本吗？"
                                , () => { StartCoroutine(UIGame.DownLoadFile(GameInfo.GameStruct)); });
                        }
                    }
                    else
                    {
                        string packageInfo = string.Empty;

                        // Game 1001 gets user id, login id, user name, money and site URL joined
                        // by '&'; every other app gets user id, password string and its own
                        // service URL.
                        if (GameInfo.GameStruct.GameID == 1001)
                        {
                            packageInfo = CommonBase._MyUserInfo.uiUserID + "&" + CommonBase._MyUserInfo.szLoginID + "&" + CommonBase._MyUserInfo.szUserName + "&" + CommonBase._MyUserInfo.iMoney + "&" + ConfigInfo.WEB_SITE_URL;
                        }
                        else
                        {
                            string password = string.Empty;
                            byte[] md5Pwd = CommonManager.EncryptPwd(HallManager.Password);

                            // The first 16 bytes of EncryptPwd's result are written as lowercase
                            // two-digit hex, so 16 bytes give a 32-character string.
                            for (int i = 0; i < 16 && i < md5Pwd.Length; i++)
                            {
                                password += md5Pwd[i].ToString("x2");
                            }

                            packageInfo = CommonBase._MyUserInfo.uiUserID + "&" + password + "&" + GameInfo.GameStruct.ServiceUrl;
                        }
                        JavaManager.Instance.StartOtherApk(GameInfo.GameStruct.ActionName, GameInfo.GameStruct.PackageName, GameInfo.GameStruct.ClassName, packageInfo);
                    }
                }
            }
            else
            {
                // Only starts the resource check when no download for this game is running;
                // ShowRoomList is passed as the callback to run afterwards.
                if (!Loading.Instance.DicDownLoader.ContainsKey(GameInfo.GameStruct.GameID))
                {
                    StartCoroutine(Loading.Instance.CheckResUpdate(GameInfo.GameStruct.GameID, GameInfo.GameStruct.GameName, GameInfo.GameStruct.GameVersion, ShowRoomList));
                }
            }
        }
        else
        {
            // Index differs from MiddleIndex here, so MoveMuch always has at least one step to
            // take.
            StartCoroutine(MoveMuch());
        }

        yield break;
    }

    /// <summary>
    /// 显示游戏房间界面.
    /// </summary>
    public void ShowRoomList()
    {
        // The room list opens only when a non-empty list for this game is already cached;
        // CurrentGameID is set first so the room UI knows which game it shows.
        if (HallManager.DicGameRoomList.ContainsKey(GameInfo.GameStruct.GameID) && HallManager.DicGameRoomList[GameInfo.GameStruct.GameID].Count > 0)
        {
            Debug.Log("Z服务器，请求进入房间2");
            HallManager.CurrentGameID = GameInfo.GameStruct.GameID;

            StartCoroutine(HallUIManager.Instance.ShowRoomList());
        }
        else
        {
            HallManager.Instance.RequestRoomListByGameID(GameInfo.GameStruct.GameID);
            // The list is requested again, and confirming the dialog calls this method once more
            // to retry with whatever has arrived.
            Loading.Instance.ShowBoxMsg("房间列表为空，是否重新加载？", () => { ShowRoomList(); });
        }
    }

    private int GetVersionCode()
    {
        string[] versionInfo = JavaManager.Instance.GetVersionInfo(GameInfo.GameStruct.PackageName).Split('|');

        int versionCode = 0;

        // Expects exactly two '|'-separated parts with the code first; any other shape, or a code
        // that does not parse, returns 0.
        if (versionInfo.Length == 2 && int.TryParse(versionInfo[0], out versionCode))
        {
        }

        return versionCode;
    }

    /// <summary>
    /// 按钮事件响应.
    /// </summary>
    public void OnBtnClick()
    {
        StartCoroutine(EnterGame());
    }

    // 移动多步.
    IEnumerator MoveMuch()
    {
        // Flags that the carousel is moving because of a click for the whole walk, and clears it
        // once every step has finished.
        UIGameManager.IsMoveByButton = true;

        // Positive steps mean the tile is right of centre and the carousel moves left, e.g. Index
        // 5 with MiddleIndex 3 gives two MoveLeft calls.
        int moveSteps = Index - UIGameManager.MiddleIndex;

        if (moveSteps > 0)
        {
            // Each step gets SlowMoveTime divided by the step count, so a two-step walk takes the
            // same total time as one step; steps run one after another because each is awaited.
            for (int i = 0; i < moveSteps; i++)
                yield return StartCoroutine(UIGameManager.MoveLeft(UIGameManager.SlowMoveTime / moveSteps));
        }
        else
        {
            for (int i = 0; i < -moveSteps; i++)
                yield return StartCoroutine(UIGameManager.MoveRight(UIGameManager.SlowMoveTime / -moveSteps));
        }

        UIGameManager.IsMoveByButton = false;
    }

    /// <summary>
    /// 移动本身并进行深度的改变.
    /// </summary>
    /// <param name="targetMoveInfo">目标运动位置.</param>
    public void StartMove(MoveGameInfo targetMoveInfo, float moveTime)
    {
        TargetMoveInfo = targetMoveInfo;
        MoveLeftTime = moveTime;

        // Speeds are chosen so that position and scale reach their targets together after moveTime
        // seconds; Update moves by these speeds each frame.
        MovePosSpeed = (TargetMoveInfo.Position - MyTranform.localPosition).magnitude / moveTime;
        MoveScaleSpeed = (TargetMoveInfo.Scale - MyTranform.localScale).magnitude / moveTime;
        // Depth changes right away rather than at the end of the move, so the draw order is
        // already right while the tile moves.
        UITexture_Game.depth = TargetMoveInfo.Depth;
    }

    void Update()
    {
        if (GameInfo != null)
        {
            // Internal games in DicDownLoader show a slider and a status label; external apps in
            // that dictionary hide it, and DicOtherGameDownLoader drives its own slider.
            if (Loading.Instance.DicDownLoader.ContainsKey(GameInfo.GameStruct.GameID))
            {
                if (!GameInfo.GameStruct.IsOtherGame)
                {
                    if (!UISlider_Download.gameObject.activeInHierarchy)
                    {
                        UISlider_Download.gameObject.SetActive(true);
                    }

                    UISlider_Download.value = Loading.Instance.DicDownLoader[GameInfo.GameStruct.GameID].www.progress;

                    // State 0 means downloading, shown as a new download or an update according to
                    // IsNewInstall; any other state is shown as installing.
                    if (Loading.Instance.DicDownLoader[GameInfo.GameStruct.GameID].CurrentState == 0)
                    {
                        if (Loading.Instance.DicDownLoader[GameInfo.GameStruct.GameID].IsNewInstall)
                        {
                            UILbl_DownloadNote.text = "游戏下载中";
                        }
                        else
                        {
                            UILbl_DownloadNote.text = "游戏更新中";
                        }
                    }
                    else
                    {
                        UILbl_DownloadNote.text = "游戏安装中";
                    }
                }
                else
                {
                    if (UISlider_Download.gameObject.activeInHierarchy)
                        UISlider_Download.gameObject.SetActive(false);
                }
            }
            else if (Loading.Instance.DicOtherGameDownLoader.ContainsKey(GameInfo.GameStruct.GameID))
            {
                if (!UISlider_Download.gameObject.activeInHierarchy)
                {
                    UISlider_Download.gameObject.SetActive(true);
                    // The label is cleared only when the slider first appears, since external
                    // downloads show no status text.
                    UILbl_DownloadNote.text = "";
                }

                UISlider_Download.value = Loading.Instance.DicOtherGameDownLoader[GameInfo.GameStruct.GameID].progress;
            }
            else
            {
                if (UISlider_Download.gameObject.activeInHierarchy)
                    UISlider_Download.gameObject.SetActive(false);
            }
        }

        // The move ends when the remaining time runs out, not when the target is reached; the snap
        // below then removes any leftover gap.
        if (TargetMoveInfo != null && MoveLeftTime > 0)
        {
            MoveLeftTime -= Time.deltaTime;
            MyTranform.localPosition = Vector3.MoveTowards(MyTranform.localPosition, TargetMoveInfo.Position, MovePosSpeed * Time.deltaTime);
            MyTranform.localScale = Vector3.MoveTowards(MyTranform.localScale, TargetMoveInfo.Scale, MoveScaleSpeed * Time.deltaTime);

            if (MoveLeftTime <= 0)
            {
                MyTranform.localPosition = TargetMoveInfo.Position;
                MyTranform.localScale = TargetMoveInfo.Scale;

                // When the move ends the highlight is refreshed: the centred tile is lit (which
                // may also refresh its room list), and the others dim unless the pointer is still
                // on them.
                if (Index == UIGameManager.MiddleIndex)
                {
                    OnItemHover(true);
                }
                else
                {
                    if (!GameItemHover.IsHover)
                        OnItemHover(false);
                }
            }
        }
    }
}
