/*
 * Runs the client side of a gem-clearing board game on NGUI. It binds the buttons and preloads the
 * explosion, score-item, announcement and sound bundles, and only then tells GameManager_12000100
 * to hide loading and start listening. Server rounds arrive through UpdateGameData as byte arrays
 * and wait in a queue; Update parses one at a time into a header plus clear records, and the
 * PlayGame coroutine animates them as drop, clear, refill and scoring before it reports back to
 * the server. The private bGameStatus flag is the shared busy lock, set when a round starts and
 * cleared when it ends. The bet, rule, setting and pay buttons refuse input while it is set, while
 * auto mode is on, or while the treasure panel is up; auto mode keeps itself going by requesting
 * the next round at the end of each one, with a ten-second timeout in Update as a fallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIManager_12000100 : MonoBehaviour {
	// 声音资源
	public AudioSource Audio_GameBG;
	/// <summary>
	/// Pool of effect sources. PlayGameSound gives a clip to the first idle one, so when every
	/// source is playing, a new effect is simply not heard.
	/// </summary>
	public AudioSource[] Audio_Game;
	// 编辑器连接数组对象
	// 游戏设置按钮
	public UIButton UIBtn_GameSet;
	// 游戏退出按钮
	public UIButton UIBtn_GameExit;
	// 游戏充值按钮
	public UIButton UIBtn_GamePay;
	// 游戏自动按钮
	public UIButton UIBtn_Auto;
	// 游戏自动取消按钮
	public UIButton UIBtn_CancelAuto;
	// 游戏规则按钮
	public UIButton UIBtn_GameRule;
	// 游戏描述按钮
	public UIButton UIBtn_Describe;
	// 游戏确认按钮
	public UIButton UIBtn_GameConfirm;
	// 游戏信息按钮
	public UIButton UIBtn_GameExplain;
	// 游戏积分按钮
	public UIButton UIBtn_GameScore;
	// 游戏设置添加按钮
	public UIButton UIBtn_BetAdd;
	// 游戏设置减少按钮
	public UIButton UIBtn_BetSubtract;
	// 游戏设置数量加
	public UIButton UIBtn_BetNumAdd;
	// 游戏设置数量少
	public UIButton UIBtn_BetNumSubtract;
	// 开始总积分Label
	public UILabel Label_All;
	// 开始当前积分label
	public UILabel Label_New;
	// 开始下注label
	public UILabel[] Label_Bet;
	// 下注图片
	public UISprite[] UISprite_Bet;
	// 下注点数
	public UILabel Label_DS;
	// 下注总数
	public UILabel Label_ZS;
	// 开始滑动条下注
	public UISlider Slider_DS;
	// 开始宝藏按钮
	public UIButton UIBtn_StartTreasure;
	// 开始得分Label
	public UILabel Label_Score;
	// 进度条左边
	public UISprite UISprite_Well_Left;
	// 进度条右边
	public UISprite UISprite_Well_Right;
	// 进度条下边
	public UISprite UISprite_Well_Bottom;
	// 关卡显示
	public UISprite UISprite_Mission;
	// 累计奖池数
	public UILabel Label_Cumulative;
	//第二界面Panel
	public GameObject SecondPanel;
	//第一界面上加分分数条
	public GameObject Right_Scroll_View;
	//点子图片
	public GameObject Diamond_Team;
	//中间界面动画组
	public GameObject Game_Team;
	//右边宝藏组
	public GameObject Search_Team;
	//右边公告组
	public GameObject System_Table;
	//公告满信息提示窗口
	public GameObject Obj_Note;
	//祝贺中奖大奖
	public GameObject Obj_Congratulate;
	//网络给的其他用户中奖消息
	public GameObject Obj_Another;
	//游戏说明文字
	public UILabel Lable_Instruction;
	//注：SecondPanel上的窗口同一时间只保留一个，新的窗口出现就销毁上一个窗口。
	private GameObject CurrentShowObj = null;
	//编辑器连接游戏开始界面对象
	private GameObject Start_Group;
	//设置界面对象
	private GameObject Game_set;
	//游戏规则界面对象
	private GameObject Game_rule;
	//游戏结束界面对象
	private GameObject Total_Group;
	//游戏退出界面对象
	private GameObject Exit_Group;
	// 中奖数字
	public UILabel[] Label_JBP;
	// 中奖动画
	public GameObject[] Label_ZJ;
	// 游戏进度表起始位置
	public GameObject Obj_begin;
	// 游戏进度表起始位置
	public GameObject Obj_end;
	// 获得类型宝藏队列结束位置
	public Vector3 Position_End;
	// 预制体移动距离
	public float Distance;
	// 游戏图片数组
	public List<GameObject> listGem;
	// 游戏进度表坐标数组
	public Vector3 Pos_Well_Left;
	/// <summary>
	/// With the other two Pos_Well fields, this is the base local position of the well animation.
	/// GetWellObj lowers y by 40 per earlier clear for the right and left wells and lowers x by 26
	/// per clear for the bottom one, which are the same steps ClearWell takes off the sprites.
	/// </summary>
	public Vector3 Pos_Well_Right;
	public Vector3 Pos_Well_Bottom;
	// 游戏图集
	public UIAtlas[] Altas_Gem;
	// 用户得分列表
	private List<UIUserScore> List_User_Score = new List<UIUserScore>();
	// 得分物体缓冲区
	private List<UIUserScore> List_Score = new List<UIUserScore>();
	// 爆炸缓冲区
	private List<GameObject> List_Boom = new List<GameObject>();
	// 加载中
	public GameObject GameLoading;
	// 游戏开始下方泡泡框提示框
	public GameObject PoPo;
	// 游戏状态
	private bool bGameStatus;
	// 牌子单次倍数
	private int nBetDs;
	// 牌子数量
	private int nBetZS;
	// 当前房间底注
	private int iRoomBase;
	// 当前游戏关卡
	private int iCurGameLevel;
	// 游戏左边进度条高度
	private int Well_Left_height;
	// 游戏右边进度条高度
	private int Well_Right_height;
	// 游戏底部进度条宽度
	private int Well_Bottom_width;
	// 清除次数
	private int Well_Clear_Time;
	// 是否自动游戏
	private bool bAutoGame;
	// 总积分
	private int nLabel_All;
	// 进账
	private int nLabel_New;
	// 游戏数据时间超时
	private float fGetDataTimeOut;
	/// <summary>
	/// Counts consecutive ten-second waits for round data in auto mode. On every third one, Update
	/// sends an extra note-data message and the count starts again; UpdateGameData and ResetData
	/// zero it.
	/// </summary>
	private int nTimeOut;

	/// <summary>
	/// 设置界面脚本
	/// </summary>
	public UIGameSet12000100 Obj_GameSet;
	// 游戏状态单例
	public GameStation_12000100 GameStation_Instance;
	/// <summary>
	/// Kept out of Unity serialization. Update overwrites it with the header of every round it
	/// parses.
	/// </summary>
	[System.NonSerialized]
	public GameDefine_12000100.Game_PlayInfo PlayInfo = new GameDefine_12000100.Game_PlayInfo();
	// 奖励配置信息
	private GameDefine_12000100.RewardInfo RewardConfig = new GameDefine_12000100.RewardInfo(0);
	// 公告列表
	private List<GameObject> listSystemIterm = new List<GameObject>();
	// 单次得分小图片列表
	private List<UIUserScore> listNewScore = new List<UIUserScore>();
	// 钻井字典
	private Dictionary<string, GameObject> mapWell = new Dictionary<string, GameObject>();
	// 游戏每轮数据
	private List<byte[]> listGameData = new List<byte[]>();
	// 游戏每轮清除得分
	private List<GameDefine_12000100.Game_StoneClearInfo> listPlayInfo = new List<GameDefine_12000100.Game_StoneClearInfo>();
	/// <summary>
	/// Row and column bounds of the current level's board. GetGemArrayRange fills it at the start
	/// of PlayGame, and the refill passes read it again.
	/// </summary>
	private GameDefine_12000100.GemArrayRange Range = new GameDefine_12000100.GemArrayRange ();
	/// <summary>
	/// Scratch list of column indices. PlayGame draws from it at random so the gems of a row appear
	/// in random column order, and each of its while loops leaves it empty again.
	/// </summary>
	private List<int> ListIndex = new List<int>();
	// 游戏宝石数组
	public GameObject[,] Obj_GemArray = new GameObject[7, 6];
	// 游戏物体位置数据
	private Vector3[,] Vec_Position = new Vector3[8, 6];
	// 游戏退出缓冲区状态
	private byte mExitGameState = 1;
	// 单只宝石信息
	private Dictionary<int, GameDefine_12000100.GemInfo> mapGemInfo = new Dictionary<int, GameDefine_12000100.GemInfo>();
	// 单个物体分数清除表
	private int[,] ScoreTabel = new int[33, 5];
	// 钻井高度
	private int mWellHigh = 19;
	//钻井长度
	private int mWellLen = 24;
	// 音效资源
	private Dictionary<string, WWW> dicAudioSrc = new Dictionary<string, WWW>();
	// 音效路径
	private string[] pathAudios = new string[] {
		"Audio/bomb", "Audio/GemSpreadOut", "Audio/Reward", "Audio/Treasure", "Audio/GemFall"
	};

	//游戏数据按钮
	private UIButton UIBtn_detailRule;

	// 预加载资源
	private WWW www_Boom;
	/// <summary>
	/// Kept after its bundle is unloaded with Unload(false), which leaves already loaded assets
	/// alive; GetBoomObj instantiates from it.
	/// </summary>
	private GameObject boomPrefab;
	/// <summary>
	/// This bundle stays loaded after preloading because CreateSystemObj instantiates its main
	/// asset for every new announcement row; OnDestroy unloads it.
	/// </summary>
	private WWW www_Sysitem;
	private Object systemPrefab;
	// 单次得分小图片
	private WWW www_ScoreItem;
	private Object scorePrefab;

	/// <summary>
	/// Removes the extra AudioListener and resets the shared GameStation state before Init builds
	/// the board.
	/// </summary>
	void  Start ()
	{
		DestroyAudioListener ();
		GameStation_Instance = GameStation_12000100.Instance;
		GameStation_Instance.Reset ();

		Init ();
	}

	/// <summary>
	/// Cache behind the Instance property. OnDestroy nulls it, so a later lookup searches the scene
	/// again instead of returning a destroyed object.
	/// </summary>
	private static GameUIManager_12000100 myInstance;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
        // The detail-rule button is found by hierarchy path, not assigned in the editor. If the
        // path is missing, FindChild yields null, GetComponent throws, and Init stops before any
        // other setup.
        UIBtn_detailRule = this.transform.FindChild("UIStretch/Group/Game_Group/GameInstruction_Team/Label_XXSM").GetComponent<UIButton>();
        // EventDelegate.Set replaces the button's handler list rather than adding to it, so
        // running Init again binds nothing twice. The rule button and the detail-rule link share
        // OnBtnGameRulePress.
        EventDelegate.Set(UIBtn_GameSet.onClick, this.OnBtnGameSetPress);
        EventDelegate.Set(UIBtn_GameExit.onClick, this.OnBtnGameExitPress);
        EventDelegate.Set(UIBtn_GamePay.onClick, this.OnBtnGamePayPress);
        EventDelegate.Set(UIBtn_Auto.onClick, this.OnBtnAutoPress);
        EventDelegate.Set(UIBtn_CancelAuto.onClick, this.OnBtnCancelAutoPress);
        EventDelegate.Set(UIBtn_GameRule.onClick, this.OnBtnGameRulePress);
        EventDelegate.Set(UIBtn_detailRule.onClick, this.OnBtnGameRulePress);
        EventDelegate.Set(UIBtn_GameConfirm.onClick, this.OnBtnGameConfirmPress);
        EventDelegate.Set(UIBtn_GameExplain.onClick, this.OnBtnGameExplainPress);
        EventDelegate.Set(UIBtn_GameScore.onClick, this.OnBtnGameScorePress);
        EventDelegate.Set(UIBtn_StartTreasure.onClick, this.OnBtnStartTreasure);
        EventDelegate.Set(UIBtn_BetAdd.onClick, this.OnBtnBetAddPress);
        EventDelegate.Set(UIBtn_BetSubtract.onClick, this.OnBtnBetSubtractPress);
        EventDelegate.Set(UIBtn_BetNumAdd.onClick, this.OnBtnBetNumAddPress);
        EventDelegate.Set(UIBtn_BetNumSubtract.onClick, this.OnBtnBetNumSubtractPress);
        // The bet is recalculated only when a drag ends, not on every value change while dragging.
        Slider_DS.onDragFinished = OnSliderValueChange;
        // Builds and initialises the start dialog before any round data exists, passing false as
        // its reset flag.
        ShowGameStartDlg(false);
        // listGem holds the scene's gem objects in row-major order, six per row, and their
        // positions become the cell centres in Vec_Position. Example: index 13 gives m 1 and n 2,
        // so it defines row 2, column 1. The code below reads rows 0 to 6, so at least 42 gems are
        // needed; PlayGame uses rows 0 to 5 as board cells and row 6 as a buffer holding each
        // column's next gem.
        for (int i = 0; i < listGem.Count; i++)
        {
            int m = i % 6;
            int n = i / 6;
            // 初始化数组
            Vec_Position[n, m] = listGem[i].transform.position;
            // Every gem gets a GemManager (added if the prefab lacks one) and starts from its
            // reset state before it serves the pool.
            GemManager script = listGem[i].GetComponent<GemManager>();
            if (null == script)
            {
                script = listGem[i].AddComponent<GemManager>();
            }
            script.ResetStatus();
        }
        // 生成位置
        float height = Vec_Position[1, 0].y - Vec_Position[0, 0].y - 0.11f;
        for (int i = 0; i < 6; i++)
        {
            Vec_Position[7, i] = new Vector3(Vec_Position[6, i].x, Vec_Position[6, i].y + height, Vec_Position[6, i].z);
        }
        // The editor sizes of the three well sprites are saved here so that ResetData and
        // GameStation can restore them after ClearWell has shrunk them.
        Well_Left_height = UISprite_Well_Left.height;
        Well_Right_height = UISprite_Well_Right.height;
        Well_Bottom_width = UISprite_Well_Bottom.width;
        // 系数初始化
        int mls = 0;
        // Keys run 1 to 16 in this order and must match GetGemType. Keys 1 to 5 are level 1 gems,
        // 6 to 10 level 2, 11 to 15 level 3, and 16 is the drill, which has no sprite prefix. The
        // first argument is later passed to GemManager.Init as the frame rate.
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(12, "白玉", "JadeWhite_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "绿玉", "JadeGreen_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "墨玉", "JadeBlack_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "玛瑙", "JadeRed_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "琥珀", "Amber_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "祖母绿", "Emerald_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(12, "猫眼石", "Cateye_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "紫水晶", "Amethyst_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(12, "翡翠", "Jadite_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(0, "珍珠", "Pearl_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(30, "红宝石", "Ruby_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "绿宝石", "Emerald2_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(18, "黄宝石", "Topaz_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(16, "蓝宝石", "Sapphire_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(14, "钻石", "Diamond_");
        mapGemInfo[++mls] = new GameDefine_12000100.GemInfo(20, "钻头", string.Empty);
        // 初始化分数表：3种关卡＊11种组合方式＊5种图片类型
        InitScoreTable();
        // 重新初始化积分
        nLabel_New = 0;
        Label_New.text = "0";
        nLabel_All = 0;
        Label_All.text = "0";
        bAutoGame = false;
        // One bet slot is selected before ReStartGame, so UpdateBetZS lights a single slot until
        // the server sends the real bet.
        nBetZS = 1;
        ReStartGame(false);
        PlayBackgroundMusic();
        // Asset loading starts last. Listening for game data only begins after InitAssets has
        // loaded the explosion and score-item bundles that PlayGame instantiates from.
        StartCoroutine(InitAssets());
    }

    /// <summary>
    /// Loads the four bundles one after another, since each yield waits for the nested coroutine to
    /// end. A loader that logs an error still lets the chain go on to the next bundle and to
    /// starting data listening.
    /// </summary>
    private IEnumerator InitAssets()
    {
        yield return StartCoroutine(_preLoadBoom());
        yield return StartCoroutine(_preLoadScoreItem());
        yield return StartCoroutine(_preLoadSysitem());
        yield return StartCoroutine(_preLoadAudio());
        GameManager_12000100.Instance.GameBase_HideGameLoadingScene();
        GameManager_12000100.Instance.GameBase_StartListenData();
    }

    public void RefreshMoney()
    {
        NetWServer.Instance.WServerSocket.SendData((int)HNMessageMain.MSG_MAIN_ROOM_GAME, 72, 0);
    }

    //销毁场景中自动加的AudioListener组件
    void DestroyAudioListener()
    {
        // Assumes a child named Camera exists; without it, GetComponent throws on the null
        // transform.
        Transform camTransform = transform.FindChild("Camera");
        if (camTransform.GetComponent<AudioListener>() != null)
        {
            AudioListener al = camTransform.GetComponent<AudioListener>();
            Destroy(al);
        }
    }
    /// <summary>
    /// Puts the board back to level 1 with full wells and no clear count, zeroes the round winnings
    /// and the data timeout, and hides the round score. The total in nLabel_All is kept and only
    /// redrawn, and the bet labels are refreshed from the current bet values.
    /// </summary>
    public void ResetData()
    {
        Well_Clear_Time = 0;

        UISprite_Well_Left.height = Well_Left_height;
        UISprite_Well_Left.gameObject.SetActive(true);

        UISprite_Well_Right.height = Well_Right_height;
        UISprite_Well_Right.gameObject.SetActive(true);

        UISprite_Well_Bottom.width = Well_Bottom_width;
        UISprite_Well_Bottom.gameObject.SetActive(true);

        bGameStatus = false;
        iCurGameLevel = 1;

        Label_All.text = nLabel_All.ToString();
        nLabel_New = 0;
        Label_New.text = nLabel_New.ToString();

        UpdateBetZS();
        UpdateBetDS();

        fGetDataTimeOut = 0;
        nTimeOut = 0;

        UpdateCurGameSore(0, false);
    }
    /// <summary>
    /// Eleven rows per level, indexed by clear count, and five columns for the level's gem types 1
    /// to 5; GetClearGemSocre computes the row. Level L uses rows from 11×(L−1), where the first
    /// row is a clear of L+3 gems and the last a clear of 13+L or more.
    /// </summary>
    public void InitScoreTable()
    {
        // 1
        ScoreTabel[0, 0] = 2;
        // Rows 0 to 10: level 1, clears of 4 to 14 gems.
        ScoreTabel[0, 1] = 4;
        ScoreTabel[0, 2] = 5;
        ScoreTabel[0, 3] = 10;
        ScoreTabel[0, 4] = 20;
        ScoreTabel[1, 0] = 4;
        ScoreTabel[1, 1] = 5;
        ScoreTabel[1, 2] = 10;
        ScoreTabel[1, 3] = 30;
        ScoreTabel[1, 4] = 50;
        ScoreTabel[2, 0] = 5;
        ScoreTabel[2, 1] = 10;
        ScoreTabel[2, 2] = 20;
        ScoreTabel[2, 3] = 50;
        ScoreTabel[2, 4] = 100;
        ScoreTabel[3, 0] = 8;
        ScoreTabel[3, 1] = 20;
        ScoreTabel[3, 2] = 40;
        ScoreTabel[3, 3] = 60;
        ScoreTabel[3, 4] = 500;
        ScoreTabel[4, 0] = 10;
        ScoreTabel[4, 1] = 30;
        ScoreTabel[4, 2] = 80;
        ScoreTabel[4, 3] = 100;
        ScoreTabel[4, 4] = 1000;
        ScoreTabel[5, 0] = 20;
        ScoreTabel[5, 1] = 50;
        ScoreTabel[5, 2] = 160;
        ScoreTabel[5, 3] = 750;
        ScoreTabel[5, 4] = 2000;
        ScoreTabel[6, 0] = 30;
        ScoreTabel[6, 1] = 100;
        ScoreTabel[6, 2] = 500;
        ScoreTabel[6, 3] = 1000;
        ScoreTabel[6, 4] = 5000;
        ScoreTabel[7, 0] = 50;
        ScoreTabel[7, 1] = 250;
        ScoreTabel[7, 2] = 1000;
        ScoreTabel[7, 3] = 10000;
        ScoreTabel[7, 4] = 20000;
        ScoreTabel[8, 0] = 100;
        ScoreTabel[8, 1] = 500;
        ScoreTabel[8, 2] = 2000;
        ScoreTabel[8, 3] = 20000;
        ScoreTabel[8, 4] = 50000;
        ScoreTabel[9, 0] = 200;
        ScoreTabel[9, 1] = 750;
        ScoreTabel[9, 2] = 5000;
        ScoreTabel[9, 3] = 50000;
        ScoreTabel[9, 4] = 60000;
        ScoreTabel[10, 0] = 400;
        ScoreTabel[10, 1] = 800;
        ScoreTabel[10, 2] = 6000;
        ScoreTabel[10, 3] = 60000;
        ScoreTabel[10, 4] = 80000;

        // 2
        ScoreTabel[11, 0] = 2;
        // Rows 11 to 21: level 2, clears of 5 to 15 gems.
        ScoreTabel[11, 1] = 4;
        ScoreTabel[11, 2] = 5;
        ScoreTabel[11, 3] = 10;
        ScoreTabel[11, 4] = 20;
        ScoreTabel[12, 0] = 4;
        ScoreTabel[12, 1] = 5;
        ScoreTabel[12, 2] = 10;
        ScoreTabel[12, 3] = 30;
        ScoreTabel[12, 4] = 50;
        ScoreTabel[13, 0] = 5;
        ScoreTabel[13, 1] = 10;
        ScoreTabel[13, 2] = 20;
        ScoreTabel[13, 3] = 50;
        ScoreTabel[13, 4] = 100;
        ScoreTabel[14, 0] = 8;
        ScoreTabel[14, 1] = 20;
        ScoreTabel[14, 2] = 40;
        ScoreTabel[14, 3] = 60;
        ScoreTabel[14, 4] = 500;
        ScoreTabel[15, 0] = 10;
        ScoreTabel[15, 1] = 30;
        ScoreTabel[15, 2] = 80;
        ScoreTabel[15, 3] = 100;
        ScoreTabel[15, 4] = 1000;
        ScoreTabel[16, 0] = 20;
        ScoreTabel[16, 1] = 50;
        ScoreTabel[16, 2] = 160;
        ScoreTabel[16, 3] = 750;
        ScoreTabel[16, 4] = 2000;
        ScoreTabel[17, 0] = 30;
        ScoreTabel[17, 1] = 100;
        ScoreTabel[17, 2] = 500;
        ScoreTabel[17, 3] = 1000;
        ScoreTabel[17, 4] = 5000;
        ScoreTabel[18, 0] = 50;
        ScoreTabel[18, 1] = 250;
        ScoreTabel[18, 2] = 1000;
        ScoreTabel[18, 3] = 10000;
        ScoreTabel[18, 4] = 20000;
        ScoreTabel[19, 0] = 100;
        ScoreTabel[19, 1] = 500;
        ScoreTabel[19, 2] = 2000;
        ScoreTabel[19, 3] = 20000;
        ScoreTabel[19, 4] = 50000;
        ScoreTabel[20, 0] = 200;
        ScoreTabel[20, 1] = 750;
        ScoreTabel[20, 2] = 5000;
        ScoreTabel[20, 3] = 50000;
        ScoreTabel[20, 4] = 80000;
        ScoreTabel[21, 0] = 450;
        ScoreTabel[21, 1] = 1000;
        ScoreTabel[21, 2] = 7000;
        ScoreTabel[21, 3] = 70000;
        ScoreTabel[21, 4] = 100000;

        // 3
        ScoreTabel[22, 0] = 2;
        // Rows 22 to 32: level 3, clears of 6 to 16 gems.
        ScoreTabel[22, 1] = 4;
        ScoreTabel[22, 2] = 5;
        ScoreTabel[22, 3] = 10;
        ScoreTabel[22, 4] = 20;
        ScoreTabel[23, 0] = 4;
        ScoreTabel[23, 1] = 5;
        ScoreTabel[23, 2] = 10;
        ScoreTabel[23, 3] = 30;
        ScoreTabel[23, 4] = 50;
        ScoreTabel[24, 0] = 5;
        ScoreTabel[24, 1] = 10;
        ScoreTabel[24, 2] = 20;
        ScoreTabel[24, 3] = 50;
        ScoreTabel[24, 4] = 100;
        ScoreTabel[25, 0] = 8;
        ScoreTabel[25, 1] = 20;
        ScoreTabel[25, 2] = 40;
        ScoreTabel[25, 3] = 60;
        ScoreTabel[25, 4] = 500;
        ScoreTabel[26, 0] = 10;
        ScoreTabel[26, 1] = 30;
        ScoreTabel[26, 2] = 80;
        ScoreTabel[26, 3] = 100;
        ScoreTabel[26, 4] = 1000;
        ScoreTabel[27, 0] = 20;
        ScoreTabel[27, 1] = 50;
        ScoreTabel[27, 2] = 160;
        ScoreTabel[27, 3] = 750;
        ScoreTabel[27, 4] = 2000;
        ScoreTabel[28, 0] = 30;
        ScoreTabel[28, 1] = 100;
        ScoreTabel[28, 2] = 500;
        ScoreTabel[28, 3] = 1000;
        ScoreTabel[28, 4] = 5000;
        ScoreTabel[29, 0] = 50;
        ScoreTabel[29, 1] = 250;
        ScoreTabel[29, 2] = 1000;
        ScoreTabel[29, 3] = 10000;
        ScoreTabel[29, 4] = 20000;
        ScoreTabel[30, 0] = 100;
        ScoreTabel[30, 1] = 500;
        ScoreTabel[30, 2] = 2000;
        ScoreTabel[30, 3] = 20000;
        ScoreTabel[30, 4] = 50000;
        ScoreTabel[31, 0] = 200;
        ScoreTabel[31, 1] = 750;
        ScoreTabel[31, 2] = 5000;
        ScoreTabel[31, 3] = 50000;
        ScoreTabel[31, 4] = 100000;
        ScoreTabel[32, 0] = 500;
        ScoreTabel[32, 1] = 1200;
        ScoreTabel[32, 2] = 8000;
        ScoreTabel[32, 3] = 80000;
        ScoreTabel[32, 4] = 100000;
    }

    public void ShowOrHideJoinGameLoading(bool isShow)
    {
        if (isShow)
        {
            if (null == this.GameLoading)
            {
            }
        }
        else
        {
            // Hiding destroys the loading object through the game manager and nulls the field, so
            // later hide calls do nothing.
            if (null != this.GameLoading)
            {
                GameManager_12000100.Instance.DestroyGameObject(this.GameLoading);
                this.GameLoading = null;
            }
        }
    }

    /// <summary>
    /// With isClose false, a stored volume of zero is replaced by 0.5, so reopened music is audible
    /// even when zero was saved. With isClose true, the stored value is used as it is.
    /// </summary>
    public void ResetBgMusicVolume(bool isClose)
    {
        if (isClose)
        {
            Audio_GameBG.volume = PlayerPrefs.GetFloat(GameSet.Key_BGMusicVolume);
        }
        else
        {
            float fVolume = PlayerPrefs.GetFloat(GameSet.Key_BGMusicVolume);
            Audio_GameBG.volume =  fVolume == 0 ? 0.5f : fVolume;
        }
    }

    /// <summary>
    /// Only sources playing right now are changed. Idle sources get their volume from the
    /// IsMusicOpen flag when PlayGameSound next assigns them a clip.
    /// </summary>
    public void ResetMusicVolume(bool isClose)
    {
        for (int i = 0; i < Audio_Game.Length; i++)
        {
            if (Audio_Game[i].isPlaying)
            {
                if (isClose)
                {
                    Audio_Game[i].volume = 0;
                }
                else
                {
                    float fVolume = PlayerPrefs.GetFloat(GameSet.Key_GameMusicVolume);
                    if (fVolume == 0)
                    {
                        fVolume = 0.5f;
                    }
                    Audio_Game[i].volume = fVolume;
                }
            }
        }
    }

    public void PlayBackgroundMusic()
    {
        // The clip arrives through a callback. Volume is set to full or zero from the GameStation
        // flag rather than from the saved volume preference, and the clip loops.
        CommonManager.CreateAudioClipImmediate(true, "/Audio/BG.u3d", delegate (Object go) {
            AudioClip clip = go as AudioClip;
            Audio_GameBG.clip = clip;
            if (GameStation_12000100.Instance.IsBgMusicOpen)
            {
                Audio_GameBG.volume = 1;
            }
            else
            {
                Audio_GameBG.volume = 0;
            }
            Audio_GameBG.loop = true;
            Audio_GameBG.Play();
        });
    }

    /// <summary>
    /// The key must be one of the pathAudios entries that _preLoadAudio registers; a call made
    /// before preloading has finished logs an error and plays nothing.
    /// </summary>
    public void PlayGameSound(string audioPath)
    {
        AudioClip clip = null;
        if (dicAudioSrc.ContainsKey(audioPath))
        {
            clip = dicAudioSrc[audioPath].assetBundle.mainAsset as AudioClip;
            if (null == clip)
            {
                Debug.LogError(audioPath + " error!");
                return;
            }
            // Non-looping effects take the first idle source; if none is idle, the loop ends
            // without playing.
            for (int i = 0; i < Audio_Game.Length; i++)
            {
                if (!Audio_Game[i].isPlaying)
                {
                    Audio_Game[i].clip = clip;
                    if (GameStation_12000100.Instance.IsMusicOpen)
                    {
                        Audio_Game[i].volume = 1;
                    }
                    else
                    {
                        Audio_Game[i].volume = 0;
                    }
                    Audio_Game[i].loop = false;
                    Audio_Game[i].Play();
                    break;
                }
            }
        }
        else
        {
            Debug.LogError("play music effect error url:" + audioPath);
        }
    }
    // 获得游戏图片数组各个关卡起始位置
	public void GetGemArrayRange(ref GameDefine_12000100.GemArrayRange Range, int GameLevel)
	{
		// Inclusive board bounds per level: level 1 is rows 0–3 by columns 1–4 (4×4), level 2 rows
		// 0–4 by columns 1–5 (5×5), level 3 rows 0–5 by columns 0–5 (6×6). For each level the
		// width is 3+level, which GetArrayPosition and GetNewGem rely on. Any other level leaves
		// Range unchanged.
		if (GameLevel == 1)
		{
			Range.nRowBegin = 0;
			Range.nRowEnd = 3;
			Range.nColBegin = 1;
			Range.nColEnd = 4;
		}
		else if (GameLevel == 2)
		{
			Range.nRowBegin = 0;
			Range.nRowEnd = 4;
			Range.nColBegin = 1;
			Range.nColEnd = 5;
		}
		else if (GameLevel == 3)
		{
            Range.nRowBegin = 0;
            Range.nRowEnd = 5;
            Range.nColBegin = 0;
            Range.nColEnd = 5;
        }
	}
	// 计算数组下标
	public void GetArrayPosition(int nIndex, ref Vector2 Position, int GameLevel)
	{
		// Converts a server cell index, counted row by row over 3+level columns, into column x and
		// row y of Obj_GemArray. Levels 1 and 2 start at column 1, hence the shift. Example: level
		// 2, index 7 gives x = 7 % 5 = 2, shifted to 3, and y 1.
		Position.x = nIndex % (3 + GameLevel);
		Position.y = nIndex / (3 + GameLevel);
		if (GameLevel <= 2)
		{
			// 添加1
			Position.x++;
		}
	}
	// 获得新的宝石
	public GameObject GetNewGem(ref byte[] bStone, int nCloNum, int GameLevel)
	{
		// bStone holds one queue per column, interleaved with a stride of 3+level. Element nCloNum
		// is the next gem for that column, followed by nCloNum+stride, nCloNum+2×stride and so on.
		// The head is read and zeroed here, and the swap loop below moves that zero to the
		// column's end so the next call reads the next gem.
		int nGemType = bStone[nCloNum];
		if (nGemType == 0)
		{
			Debug.LogError("类型错误！");
			nGemType = 1;
		}
		bStone[nCloNum] = 0;
		// 往下移动
		int nLineNum = 3 + GameLevel;
		// Example: level 1 (stride 4), with column 0 holding 3, 5, 2 at indices 0, 4, 8. The call
		// returns type 3 and leaves 5, 2, 0 at those indices.
		int nSearchIndex = nCloNum + nLineNum;
		while (nSearchIndex < bStone.Length)
		{
			int t = bStone[nSearchIndex - nLineNum];
			bStone[nSearchIndex - nLineNum] = bStone[nSearchIndex];
			bStone[nSearchIndex] = (byte)t;
			nSearchIndex += nLineNum;
		}
		// Server types become mapGemInfo keys here. Anything outside 1 to 16 after mapping is
		// logged and drawn as type 1.
		nGemType = GetGemType(nGemType, GameLevel);
		if (nGemType < 1 || nGemType > 16)
		{
			Debug.LogError("nGemType: " + nGemType + " GameLevel:" + GameLevel + " bStone[nCloNum]: " + bStone[nCloNum]);
			nGemType = 1;
		}
		GameObject Obj = null;
		// Gems are taken from the end of the listGem pool. The drill uses Altas_Gem[3], and every
		// other type uses the level's atlas Altas_Gem[level−1].
		if (listGem.Count > 0)
		{
			Obj = listGem[listGem.Count - 1];
			listGem.RemoveAt(listGem.Count - 1);
			GameDefine_12000100.GemInfo Info = mapGemInfo[nGemType];
			// 设定
			GemManager script = Obj.GetComponent<GemManager>();
			if (null == script)
			{
				script = Obj.AddComponent<GemManager>();
			}
			UIAtlas Ustlas = nGemType < 16 ? Altas_Gem[GameLevel - 1] : Altas_Gem[3];
			script.Init(Info.nFrameRate, Info.strGemPrefix, Ustlas);
			return Obj;
		}
		Debug.LogError("没有宝石了！");
		// Fallback when the pool is empty: a prefab for the type is loaded. Obj is whatever the
		// callback assigned before CreateAssetBundleImmediate returned, or null if it had not run.
		// Example: type 7 gives a path ending in Diamond_07.u3d.
		string rPath = nGemType == 16 ? "/Prefab/Bit.u3d" : "/Prefab/Diamond_" + nGemType.ToString("00") + ".u3d";
		CommonManager.CreateAssetBundleImmediate(true, rPath, (go) => {
			Obj = go;
			Obj.transform.parent = Diamond_Team.transform;
			Obj.transform.localScale = Vector3.one;
		});
		return Obj;
	}

    
    /// <summary>
    /// Clears the singleton and resumes outer music, then releases the preloaded bundles. The boom
    /// bundle was already unloaded with false, so only its WWW is disposed. The score, announcement
    /// and audio bundles are unloaded with true, which also destroys assets loaded from them.
    /// UnloadUnusedAssets and a garbage collection follow.
    /// </summary>
    void OnDestroy()
    {
        myInstance = null;
        boomPrefab = null;
        GameStation_Instance.ResumeMusic();
        www_Boom.Dispose();
        www_ScoreItem.assetBundle.Unload(true);
        www_Sysitem.assetBundle.Unload(true);
        foreach(var item in dicAudioSrc)
        {
            item.Value.assetBundle.Unload(true);
        }
        dicAudioSrc.Clear();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// The bundle is unloaded with false right after the prefab is read, which keeps the prefab
    /// usable. On a load error, boomPrefab stays null.
    /// </summary>
    IEnumerator _preLoadBoom()
    {
        string path = CommonManager.GetAssetBundleFilePath(12000100, true, "/Prefab/Game/Boom.u3d");
        www_Boom = new WWW(path);
        yield return www_Boom;
        if (www_Boom.error != null)
        {
            Debug.LogError("load error url:" + path);
            yield break;
        }
        boomPrefab = www_Boom.assetBundle.mainAsset as GameObject;
        www_Boom.assetBundle.Unload(false);
    }

    /// <summary>
    /// Explosion objects are pooled. The first one whose sprite animation has stopped is moved and
    /// replayed; otherwise a new one is made under Diamond_Team and added. The pool grows to the
    /// largest number of explosions playing at once and nothing here removes entries.
    /// </summary>
    public GameObject GetBoomObj(Vector3 vPos)
	{
		GameObject Obj_boom = null;
		for (int i = 0; i < List_Boom.Count; i++)
		{
			if (!List_Boom[i].GetComponent<UISpriteAnimation>().isPlaying)
			{
				Obj_boom = List_Boom[i];
				Obj_boom.transform.position = vPos;
				break;
			}
		}
		if (null == Obj_boom)
		{
			Obj_boom = Instantiate(boomPrefab) as GameObject;
			Obj_boom.transform.parent = Diamond_Team.transform;
			Obj_boom.transform.position = vPos;
            Obj_boom.transform.localScale = Vector3.one;
			List_Boom.Add(Obj_boom);
		}
		Obj_boom.SetActive(true);
		UISpriteAnimation script = Obj_boom.GetComponent<UISpriteAnimation>();
		if (null != script)
		{
			script.loop = false;
			script.ResetToBeginning();
			script.Play();
		}

		return Obj_boom;
	}
	/// <summary>
	/// Picks the level's well animation and places it by the number of earlier clears. Example:
	/// level 1 with Well_Clear_Time 2 sits 80 below Pos_Well_Right. Level 3 with Well_Clear_Time 5
	/// uses Well_Bottom_2 and sits 130 less in x than Pos_Well_Bottom, since the bottom well cycles
	/// through four prefabs. Each prefab is loaded once and cached in mapWell by name.
	/// </summary>
	public GameObject GetWellObj(int GameLevel)
	{
		GameObject Obj_well = null;
		Vector3 vPostion = Vector3.zero;
		string strWellName = string.Empty;
		if (GameLevel == 1)
		{
			strWellName = "Well_Right";
			vPostion = new Vector3(Pos_Well_Right.x, Pos_Well_Right.y - 40 * Well_Clear_Time, Pos_Well_Right.z);
		}
		else if (GameLevel == 2)
		{
			strWellName = "Well_Left";
			vPostion = new Vector3(Pos_Well_Left.x, Pos_Well_Left.y - 40 * Well_Clear_Time, Pos_Well_Left.z);
		}
		else
		{
			strWellName = "Well_Bottom_" + (Well_Clear_Time % 4 + 1);
			vPostion = new Vector3(Pos_Well_Bottom.x - 26 * Well_Clear_Time, Pos_Well_Bottom.y, Pos_Well_Bottom.z);
		}
		mapWell.TryGetValue(strWellName, out Obj_well);
		if (null == Obj_well)
		{
			CommonManager.CreateAssetBundleImmediate(true, "/Prefab/Game/" + strWellName + ".u3d", delegate (GameObject go) { Obj_well = go; Obj_well.transform.parent = Game_Team.transform; });
			mapWell[strWellName] = Obj_well;
		}
		Obj_well.transform.localPosition = vPostion;
        Obj_well.transform.localScale = Vector3.one;
		Obj_well.SetActive(true);
		// Cached objects are reused for later clears, so their animations are rewound and played
		// forward each time.
		UISpriteAnimation script = Obj_well.GetComponentInChildren<UISpriteAnimation>();
		if (null != script)
		{
			script.loop = false;
			script.ResetToBeginning();
		}
		TweenPosition script1 = Obj_well.GetComponentInChildren<TweenPosition>();
		if (null != script1)
		{
			script1.ResetToBeginning();
			script1.PlayForward();
		}
		// Incremented after placement, so the first clear uses the base position. GameStation sets
		// it to the server's count, and ResetData and UpdateGameLevel zero it.
		Well_Clear_Time++;
		return Obj_well;
    }

    /// <summary>
    /// The bundle is not unloaded here, because CreateSystemObj needs its main asset for every new
    /// row.
    /// </summary>
    IEnumerator _preLoadSysitem()
    {
        string path = CommonManager.GetAssetBundleFilePath(12000100, true, "/Prefab/Game/SystemItem.u3d");
        www_Sysitem = new WWW(path);
        yield return www_Sysitem;
        if (www_Sysitem.error != null)
        {
            Debug.LogError("load error url:" + path);
        }
    }
    /// <summary>
    /// Announcement rows are created until there are 20; after that no row is made and null is
    /// returned. The texts then shift one row along the list and the newest message goes into row
    /// 0, so once 20 rows exist the oldest text is dropped.
    /// </summary>
    public GameObject CreateSystemObj(string strMsg)
	{
       
        GameObject Obj_System = null;
		if (listSystemIterm.Count < 20)
		{
			Obj_System = Instantiate(www_Sysitem.assetBundle.mainAsset) as GameObject;
			Obj_System.transform.parent = System_Table.transform;
			Obj_System.transform.position = Vector3.zero;
			Obj_System.transform.localScale = Vector3.one;
			listSystemIterm.Add(Obj_System);
			System_Table.GetComponent<UIGrid>().repositionNow = true;
			System_Table.GetComponent<UIGrid>().Reposition();
		}
		// 公告上移
		string strRecord = string.Empty;
		int num = listSystemIterm.Count - 1;
		// Copying from the end means each text is read before it is overwritten. Example with
		// three rows: row 2 takes row 1's text, row 1 takes row 0's, then row 0 gets strMsg.
		for (int i = 0; i < listSystemIterm.Count - 1; i++)
		{
			listSystemIterm[num - i].transform.FindChild("Label_System").GetComponent<UILabel>().text = listSystemIterm[num - i - 1].transform.FindChild("Label_System").GetComponent<UILabel>().text;
        }
		listSystemIterm[0].transform.FindChild("Label_System").GetComponent<UILabel>().text = strMsg;
        return Obj_System;
	}

    // 清除物体后井下降到特定位置

    public void ClearWell(int GameLevel, int nClearNum = 1)
	{
		// Each clear shrinks the level's well sprite by the same step GetWellObj uses for the
		// animation: 40 in height for levels 1 and 2, 26 in width for level 3. Once 7 or less
		// remains, the sprite is zeroed and hidden. Example: a height of 167 after four clears is
		// 7, so it hides.
		if (GameLevel == 1) // 右边
		{
			UISprite_Well_Right.height -= nClearNum * 40;
			if (UISprite_Well_Right.height <= 7)
			{
				UISprite_Well_Right.height = 0;
				UISprite_Well_Right.gameObject.SetActive(false);
			}
		}
		else if (GameLevel == 2) // 左边
		{
			UISprite_Well_Left.height -= nClearNum * 40;
			if (UISprite_Well_Left.height <= 7)
			{
				UISprite_Well_Left.height = 0;
				UISprite_Well_Left.gameObject.SetActive(false);
			}
		}
		else  // 下边宽
		{
			UISprite_Well_Bottom.width -= nClearNum * 26;
			if (UISprite_Well_Bottom.width <= 7)
			{
				UISprite_Well_Bottom.width = 0;
				UISprite_Well_Bottom.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Nothing checks this load for errors; GetUserScoreObj reads this bundle's main asset
	/// directly.
	/// </summary>
	IEnumerator _preLoadScoreItem()
	{
        string path = CommonManager.GetAssetBundleFilePath(12000100, true, "/Prefab/Game/ScoreGet_Item.u3d");
        www_ScoreItem = new WWW(path);
        yield return www_ScoreItem;
    }

	// 获得小得分图片

	public UIUserScore GetUserScoreObj(string strSpriteName, string strNum, string strScore)
	{
		// Takes the oldest free item from List_Score or instantiates a new one under
		// Right_Scroll_View. The item is not tracked until UpdateUserScorePos adds it to
		// List_User_Score.
		UIUserScore script = null;
		if (List_Score.Count > 0)
		{
			script = List_Score[0];
			List_Score.RemoveAt(0);
		}
		if (null == script)
		{
			GameObject Obj = null;
			Obj = Instantiate(www_ScoreItem.assetBundle.mainAsset) as GameObject;
			Obj.transform.parent = Right_Scroll_View.transform;
			Obj.transform.localScale = Vector3.one;
			Obj.SetActive(true);
			script = Obj.GetComponent<UIUserScore>();
		}
		script.Init(strSpriteName, strNum, strScore);
		return script;
	}
	// 回收obj
	public void DeleteUserScore(UIUserScore sore)
	{
		// Only items in List_User_Score are released. Up to 16 are kept in the free list for
		// reuse, with deletable set back to false; any more are destroyed.
		for (int i = 0; i < List_User_Score.Count; i++)
		{
			if (sore == List_User_Score[i])
			{
				if (List_Score.Count > 15)
				{
                    Destroy(sore.gameObject);
				}
				else
				{
					sore.SetCanDelete(false);
					List_Score.Add(sore);
				}
				List_User_Score.RemoveAt(i);
				break;
			}
		}
	}
	// 从list里面抽出删除的数据,更新obj位置
	public void UpdateUserScorePos(List<UIUserScore> listNewScore)
	{
		// The visible column has five slots below Position_End, spaced Distance apart, with slot i
		// at Position_End.y − i×Distance. New items start five slots further down and rise to
		// their slot. When more than five are tracked, the oldest newnum−5 go to one slot above
		// Position_End and are marked deletable, and the rest are packed into slots 0 to 4.
		Vector3 vPostion = Vector3.zero;
		Vector3 vCurPostion = Vector3.zero;
		// 隐藏的位置
		Vector3 vHidePostion = Vector3.zero;
		int num = List_User_Score.Count;
		List_User_Score.AddRange(listNewScore);
		int newnum = List_User_Score.Count;
		// Everything fits, so only the new items move in and the old ones stay where they are.
		if (newnum <= 5)
		{
			for (int i = num; i < newnum; i++)
			{
				vPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - (5 + (i - num)) * Distance, Position_End.z);
				vCurPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - i * Distance, Position_End.z);
				List_User_Score[i].UpdateObjPos(vPostion, vCurPostion);
			}
		}
		else
		{
			// Fewer than five were showing, so each item also gets a third target: the slot it
			// ends in after trimming. Example: num 3 plus four new gives newnum 7; items 0 and 1
			// leave through the top, item 2 ends in slot 0 and item 6 in slot 4.
			if (num < 5)
			{
				for (int i = 0; i < newnum; i++)
				{
					if (i < num)
					{
						vPostion = List_User_Score[i].transform.position;
						vCurPostion = List_User_Score[i].transform.position;
					}
					else
					{
						vPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - (5 + (i - num)) * Distance, Position_End.z);
						vCurPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - i * Distance, Position_End.z);
					}
					if (i < newnum - 5)
					{
						vHidePostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y + Distance, Position_End.z);
						List_User_Score[i].SetCanDelete(true);
					}
					else
					{
						vHidePostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - (i - (newnum - 5)) * Distance, Position_End.z);
					}
					List_User_Score[i].UpdateObjPos(vPostion, vCurPostion, vHidePostion);
				}
			}
			else
			{
				// Five or more were showing. Existing items move from where they are, and new ones
				// move from their raw slot i straight to their trimmed slot, without the entry
				// offset.
				for (int i = 0; i < newnum; i++)
				{
					if (i < num)
					{
						vPostion = List_User_Score[i].transform.position;
					}
					else
					{
						vPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - i * Distance, Position_End.z);
					}
					if (i < newnum - 5)
					{
						vCurPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y + Distance, Position_End.z);
						List_User_Score[i].SetCanDelete(true);
					}
					else
					{
						vCurPostion = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y - (i - (newnum - 5)) * Distance, Position_End.z);
					}

					List_User_Score[i].UpdateObjPos(vPostion, vCurPostion);
				}
			}
		}
	}
	// 清在得分上移
	public void ClearUserScore()
	{
		// Sends every tracked score item above the column and marks it deletable; List_User_Score
		// itself is not emptied here.
		Vector3 vpos = Vector3.zero;
		Vector3 vcurpos = Vector3.zero;
		for (int i = 0; i < List_User_Score.Count; i++)
		{
			vcurpos = List_User_Score[i].transform.position;
			vpos = Right_Scroll_View.transform.TransformPoint(Position_End.x, Position_End.y + Distance, Position_End.z);
			List_User_Score[i].SetCanDelete(true);
			List_User_Score[i].UpdateObjPos(vcurpos, vpos);
		}
	}

    // 清除移动的宝石
    public void ClearGemObj(int GameLevel)
	{
		// Returns every gem to the pool, then shows the well sprites the level uses: all three on
		// level 1, left and bottom on level 2, bottom only on level 3. GameStation applies the
		// same pattern.
		ClearAllGem();
		if (GameLevel == 1) // 右边
		{
			UISprite_Well_Left.gameObject.SetActive(true);
			UISprite_Well_Right.gameObject.SetActive(true);
			UISprite_Well_Bottom.gameObject.SetActive(true);
		}
		else if (GameLevel == 2) // 左边
		{
			UISprite_Well_Right.gameObject.SetActive(false);
			UISprite_Well_Left.gameObject.SetActive(true);
			UISprite_Well_Bottom.gameObject.SetActive(true);
		}
		else if (GameLevel == 3) // 下边
		{
			UISprite_Well_Right.gameObject.SetActive(false);
			UISprite_Well_Left.gameObject.SetActive(false);
			UISprite_Well_Bottom.gameObject.SetActive(true);
		}
	}
	public void Update()
	{
		// Nothing is parsed while a round is playing or the treasure panel is up, so packets stay
		// queued until both are over.
		if (bGameStatus || Search_Team.activeInHierarchy)
		{
			return;
		}
		// 解析协议
		if (listGameData.Count > 0)
		{
			// The flag is set first, so later frames skip parsing while PlayGame runs; the error
			// path below clears it again.
			bGameStatus = true;
			byte[] bGameData = listGameData[0];
			// A packet is a Game_PlayInfo header followed by fixed-size Game_StoneClearInfo
			// records, with sizes as DataParse reports them.
			int nDataSize = DataParse.GetStructLength<GameDefine_12000100.Game_PlayInfo>();
			byte[] bMainData = new byte[nDataSize];
			System.Array.Copy(bGameData, bMainData, nDataSize);
			PlayInfo = DataParse.BytesToStruct<GameDefine_12000100.Game_PlayInfo>(bMainData);
			UpdateProgressive(PlayInfo.nPond);
			int nOtherDataSize = DataParse.GetStructLength<GameDefine_12000100.Game_StoneClearInfo>();
			byte[] bOtherData = new byte[nOtherDataSize];
			// ncount is how many whole records fit after the header. Example: with a 40-byte
			// header and 20-byte records, a 100-byte packet holds 3 records, so a header claiming
			// uClearNum 4 is rejected.
			int ncount = (bGameData.Length - nDataSize) / nOtherDataSize;
			if (PlayInfo.uClearNum > ncount)
			{
				// A short packet is dropped, the server gets a note-data message, auto mode asks
				// for the next round, and the busy flag is released.
				Debug.LogError("@数据包错误！");
				listGameData.RemoveAt(0);
				GameManager_12000100.Instance.SendGameData((int)HNMessageMain.MSG_MAIN_ROOM_GAME, (int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_NOTE_DATA);
				if (bAutoGame)
				{
					GetGameData();
				}
				bGameStatus = false;
				return;
			}
			// listPlayInfo is reused every round and cleared only here. This point is reached only
			// while bGameStatus is false, and PlayGame keeps it true until it ends.
			listPlayInfo.Clear();
			for (int i = 0; i < PlayInfo.uClearNum; i++)
			{
				System.Array.Copy(bGameData, nDataSize + i * nOtherDataSize, bOtherData, 0, nOtherDataSize);
				GameDefine_12000100.Game_StoneClearInfo Info = DataParse.BytesToStruct<GameDefine_12000100.Game_StoneClearInfo>(bOtherData);
				listPlayInfo.Add(Info);
			}
			listGameData.RemoveAt(0);
			StartCoroutine(PlayGame(PlayInfo, listPlayInfo));
		}
		else if (bAutoGame)
		{
			// Timeout counting pauses while the exit dialog is open.
			if (IsExistEixtDlg())
			{
				return;
			}
			fGetDataTimeOut += Time.deltaTime;
			// After ten seconds without data, the round is requested again. The queue is empty
			// here, so GetGameData also zeroes the timer and this repeats every ten seconds; on
			// every third timeout an extra note-data message goes out first.
			if (fGetDataTimeOut > 10)
			{
				if (++nTimeOut > 2)
				{
					nTimeOut = 0;
					GameManager_12000100.Instance.SendGameData((int)HNMessageMain.MSG_MAIN_ROOM_GAME, (int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_NOTE_DATA);
				}
				GetGameData();
				ShowNoteMsg(true, "温馨提示，您的网络有点慢哟!");
				Debug.LogError("get data time out!");
			}
		}

	}

	/// <summary>
	/// Called per received round; each arrival resets the timeout and its counter.
	/// </summary>
	public void UpdateGameData(byte[] GameData)
	{
		listGameData.Add(GameData);
		fGetDataTimeOut = 0;
		nTimeOut = 0;
	}
	// 更新奖励信息
	public void UpdateRewardInfo(byte[] mainData)
	{
		// Switches to the treasure phase: the board is cleared and any queued rounds are
		// discarded. A negative reward index restarts the game. Otherwise, bCanSend 1 fills the
		// prize labels and shows Search_Team, which also stops Update from parsing. Auto mode
		// starts the treasure at once; manual mode waits for the start-treasure button.
		ClearAllGem();
		if (listGameData.Count > 0)
		{
			Debug.LogError("游戏数据不为零： " + listGameData.Count);
			listGameData.Clear();
		}
		RewardConfig = DataParse.BytesToStruct<GameDefine_12000100.RewardInfo>(mainData);
		if (RewardConfig.iRewardIndex < 0)
		{
			Debug.LogError("###########收到的游戏获奖索引有问题，直接重新开始游戏,iRewardIndex：" + RewardConfig.iRewardIndex);
			RewardConfig.iRewardIndex = 0;
			ReStartGame(!bAutoGame);
			return;
		}
		int nRewardLength = RewardConfig.iRewardVal.Length;
		if (RewardConfig.bCanSend == 1)
		{
			// Prize labels beyond the server's value array show 0.
			for (int i = 0; i < Label_JBP.Length; i++)
			{
				if (i < nRewardLength)
				{
					Label_JBP[i].text = RewardConfig.iRewardVal[i].ToString();
				}
				else
				{
					Label_JBP[i].text = "0";
				}
			}
			for (int i = 0; i < Label_ZJ.Length; i++)
			{
				Label_ZJ[i].transform.FindChild("Label_ZJ").GetComponent<UILabel>().text = string.Empty;
				Label_ZJ[i].SetActive(false);
			}
			Game_Team.SetActive(false);
			Search_Team.SetActive(true);
			if (bAutoGame)
			{
				UIBtn_StartTreasure.gameObject.SetActive(false);
				//计时开始出其他奖励
				StartCoroutine(OnStartTreasure());
			}
			else
			{
				UIBtn_StartTreasure.gameObject.SetActive(true);
				Search_Team.animation.Stop();
			}
		}
		else
		{
			// Any bCanSend other than 1 goes straight back to the start; the start dialog is told
			// to reset only in manual mode.
			ReStartGame(!bAutoGame);
		}
	}

	private bool IsExistEixtDlg()
	{
		if (null != Exit_Group && Exit_Group.activeInHierarchy)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// OnBtnCancelAutoPress toggles the mode, so it is only called while auto is on.
	/// </summary>
	public void NoteUserMomeyNotEnough()
	{
		if (bAutoGame)
		{
			OnBtnCancelAutoPress();
		}
		ShowNoteMsg(true, "您身上的钱不够");
	}
	/// <summary>
	/// The tween's finish callback is HideOtherUserReward, which re-enters with false and only
	/// hides the object. ShowNoteMsg and ShowCongratulate work the same way.
	/// </summary>
	public void ShowOtherUserReward(bool bShow, string str)
	{
		Obj_Another.SetActive(bShow);
		if (!bShow)
		{
			return;
		}
		UILabel NameLable = Obj_Another.GetComponentInChildren<UILabel>();
		if (null != NameLable)
		{
			NameLable.text = str;
		}
		TweenAlpha script_TweenAlpha = Obj_Another.GetComponent<TweenAlpha>();
		script_TweenAlpha.SetOnFinished(this.HideOtherUserReward);
		script_TweenAlpha.ResetToBeginning();
		script_TweenAlpha.PlayForward();
	}
	public void HideOtherUserReward()
	{
		ShowOtherUserReward(false, string.Empty);
	}
	public void ShowNoteMsg(bool bShow, string str)
	{
		Obj_Note.SetActive(bShow);
		if (!bShow)
		{
			return;
		}
		UILabel NameLable = Obj_Note.GetComponentInChildren<UILabel>();
		if (null != NameLable)
		{
			NameLable.text = str;
		}
		TweenAlpha script_TweenAlpha = Obj_Note.GetComponent<TweenAlpha>();
		script_TweenAlpha.SetOnFinished(this.HideNodeMsg);
		script_TweenAlpha.ResetToBeginning();
		script_TweenAlpha.PlayForward();
	}
	public void HideNodeMsg()
	{
		ShowNoteMsg(false, string.Empty);
	}

	public void ShowCongratulate(bool bShow, string str)
	{
		Obj_Congratulate.SetActive(bShow);
		if (!bShow)
		{
			return;
		}
		TweenPosition script_TweenPosition = Obj_Congratulate.GetComponent<TweenPosition>();
		script_TweenPosition.SetOnFinished(this.HideCongratulate);
		UILabel label = Obj_Congratulate.GetComponentInChildren<UILabel>();
		if (null != label)
		{
			label.text = str;
		}
		script_TweenPosition.ResetToBeginning();
		script_TweenPosition.PlayForward();
		Obj_Congratulate.animation.Play();
	}
	public void HideCongratulate()
	{
		ShowCongratulate(false, string.Empty);
	}
	/// <summary>
	/// The bet display is redrawn only when the server's bet differs from the local one; Label_New
	/// is not redrawn here.
	/// </summary>
	public void OnUpdateGameData(GameDefine_12000100.GameUpdateInfo GameInfo)
	{
		if (nBetDs != GameInfo.uCurSelBeiLv || nBetZS != GameInfo.uCurSelNum)
		{
			nBetDs = GameInfo.uCurSelBeiLv;
			nBetZS = GameInfo.uCurSelNum;
			UpdateBetZS();
			UpdateBetDS();
		}
		nLabel_All = GameInfo.uUserMoney;
		nLabel_New = GameInfo.uGameCurWinPoint;
		Label_All.text = nLabel_All.ToString();
	}
	/// <summary>
	/// Cancels any pending OnGameEnd, such as the 12-second one that ReStartGame schedules in auto
	/// mode, so it does not run twice. In auto mode the start dialog is confirmed two seconds
	/// later.
	/// </summary>
	public void OnGameEnd()
	{
		CancelInvoke("OnGameEnd");
		if (Search_Team.activeInHierarchy)
		{
			ReStartGame(!bAutoGame);
		}
		ShowGameStartDlg();
		if (bAutoGame)
		{
			Invoke("OnStartGroupConfirmPress", 2);
		}
	}
	/// <summary>
	/// Presses the start dialog's confirm if it is open, then asks for round data; GetGameData
	/// sends nothing while a round is already queued.
	/// </summary>
	public void OnStartGroupConfirmPress()
	{
		if (null != Start_Group && Start_Group.activeInHierarchy)
		{
			Start_Group.transform.GetComponentInParent<UIGameStart>().OnBtnGameConfirmPress();
		}
		GetGameData();
	}
	// 以下函数供外部调用
	public bool IsAutoGame
	{
		get { return bAutoGame; }
	}
	/// <summary>
	/// bSet is passed on to the start dialog as its reset flag. In auto mode, OnGameEnd is
	/// scheduled 12 seconds later, which shows the start dialog and continues the loop.
	/// </summary>
	public void ReStartGame(bool bSet)
	{
		ResetData();
		UpdateGameLevel();
		Search_Team.animation.Stop();
		Search_Team.SetActive(false);
		Game_Team.SetActive(true);
		ShowGameStartDlg(bSet);
		if (bAutoGame)
		{
			Invoke("OnGameEnd", 12);
		}
	}
	/// <summary>
	/// The mission sprite name is built from the level number, so a sprite must exist for each of
	/// levels 1 to 3.
	/// </summary>
	public void UpdateGameLevel()
	{
		Well_Clear_Time = 0;
		ClearGemObj(iCurGameLevel);
		string strPath = "UI_Game_Mission_" + iCurGameLevel;
		UISprite_Mission.spriteName = strPath;
	}
	public int GetGemType(int nServerType, int nGameLevel)
	{
		// Example: server type 2 on level 3 gives 2 + 2×5 = 12, a level 3 key in mapGemInfo. Any
		// type from ST_CONTROLWND upward becomes GT_ZHUANTOU.
		if (nServerType >= (int)GameDefine_12000100.SpecialType.ST_CONTROLWND) // 转换钻头
		{
			return (int)GameDefine_12000100.GemType.GT_ZHUANTOU;
		}
		return nServerType + (nGameLevel - 1) * 5;
	}
	public void GetGameData()
	{
		// A request is sent only while nothing is queued, and the timer restarts with it.
		if (listGameData.Count <= 0)
		{
			fGetDataTimeOut = 0;
			GameManager_12000100.Instance.SendGameData((int)HNMessageMain.MSG_MAIN_ROOM_GAME,
				(int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_GET_DATA);
		}
	}
	public void OnExit_GroupClose()
	{
		if (bAutoGame)
		{
			GetGameData();
		}
	}

	/// <summary>
	/// The total may go below zero, but the round winnings are held at zero or more. Example:
	/// winnings of 30 and a charge of −50 give 0.
	/// </summary>
	public void UpdateUserMoney(int nMoney)
	{
		nLabel_All += nMoney;
		Label_All.text = nLabel_All.ToString();
		nLabel_New += nMoney;
		nLabel_New = nLabel_New < 0 ? 0 : nLabel_New;
		Label_New.text = nLabel_New.ToString();
	}
	public void UpdateCurGameSore(int nCurAddScore, bool bShow)
	{
		Label_Score.text = nCurAddScore.ToString();
		Label_Score.gameObject.SetActive(bShow);
	}
	/// <summary>
	/// Also covers buffer row 6. Each gem is reset before it goes back to the pool, so GetNewGem
	/// can hand it out again.
	/// </summary>
	public void ClearAllGem()
	{
		for (int i = 0; i < Obj_GemArray.GetLength(0); i++)
		{
			for (int j = 0; j < Obj_GemArray.GetLength(1); j++)
			{
				if (null != Obj_GemArray[i, j])
				{
					Obj_GemArray[i, j].GetComponent<GemManager>().ResetStatus();
					listGem.Add(Obj_GemArray[i, j]);
					Obj_GemArray[i, j] = null;
				}
			}
		}
	}
	/// <summary>
	/// The break only leaves the inner loop; the result stays right because bResult is never set
	/// back to false.
	/// </summary>
	public bool IsExistGem()
	{
		bool bResult = false;
		for (int i = 0; i < Obj_GemArray.GetLength(0); i++)
		{
			for (int j = 0; j < Obj_GemArray.GetLength(1); j++)
			{
				if (null != Obj_GemArray[i, j])
				{
					bResult = true;
					break;
				}
			}
		}
		return bResult;
	}
	/// <summary>
	/// Gems drawn behind the bottom well sprite are lifted to 100 depth steps above it before
	/// UpdateForceEx is applied.
	/// </summary>
	public void GemAddForce()
	{
		for (int i = 0; i < Obj_GemArray.GetLength(0); i++)
		{
			for (int j = 0; j < Obj_GemArray.GetLength(1); j++)
			{
				if (null != Obj_GemArray[i, j])
				{
					if (Obj_GemArray[i, j].GetComponent<UISprite>().depth < UISprite_Well_Bottom.depth)
					{
						Obj_GemArray[i, j].GetComponent<UISprite>().depth = UISprite_Well_Bottom.depth + 100;
					}
					Obj_GemArray[i, j].GetComponent<GemManager>().UpdateForceEx();
				}
			}
		}
	}
	// 清除物体
	public int GetClearGemSocre(int nClearNum, int nGemType, int nGameLevel)
	{
		// Example: level 2 with seven gems of server type 3 gives row 11 + (7 − 5) = 13 and column
		// 2, which holds 20. Counts above 13+level are capped, so 20 gems on level 1 read row 10.
		int nTempCleaNum = nClearNum > 13 + nGameLevel ? 13 + nGameLevel : nClearNum;
		// 当前组数表内存起始位置：11*（nGameLevel-1）＋（nTempCleaNum - （nGameLevel+3））
		int nCurGroup = (nGameLevel - 1) * 11 + (nTempCleaNum - (nGameLevel + 3));
		// 方向表数组下标
		int nCurGemType = nGemType - 1;
		// 单只积分
		return ScoreTabel[nCurGroup, nCurGemType];
	}
	// 播放游戏
	public IEnumerator PlayGame(GameDefine_12000100.Game_PlayInfo PlayInfo, List<GameDefine_12000100.Game_StoneClearInfo> listClear)
	{
		// 马上扣分
		UpdateUserMoney(-nBetDs * nBetZS);
		// The stake nBetDs × nBetZS has just been taken before any animation. Example: 100 per
		// slot with 3 slots charges 300.
		int nCurAddScore = 0;
		// Level codes of 20 or more map to 1, 2, 3 by subtracting 19. A value outside 0 to 3 keeps
		// the current level.
		int nGameLevel = PlayInfo.iGameGuan;
		if (nGameLevel >= 20)
		{
			nGameLevel -= 19;
		}
		if (nGameLevel < 0 || nGameLevel > 3)
		{
			nGameLevel = iCurGameLevel;
		}
		// A level change redraws the mission and well sprites before the board is filled.
		if (iCurGameLevel != nGameLevel)
		{
			iCurGameLevel = nGameLevel;
			UpdateGameLevel();
		}
		ClearAllGem();
		// 获得本轮游戏数组起始位置、行列数：RowBegin + nRowEnd + nColBegin + nColEnd
		GetGemArrayRange(ref Range, nGameLevel);
		// 游戏当前行的最大起始列下标
		int nGemIndex = Range.nColEnd - Range.nColBegin;
		// Fills the board row by row from nRowBegin, then makes one extra pass at nRowEnd+1 that
		// fills buffer row 6 of Obj_GemArray with each column's next gem. Every gem starts at
		// spawn row 7; board gems come 0.05 seconds apart and buffer gems without a wait.
		for (int i = Range.nRowBegin; i <= Range.nRowEnd + 1; i++)
		{
			// 计算没帧动画
			for (int j = 0; j <= nGemIndex; j++)
			{
				// ListIndex is empty at this point, so Insert at j appends; the list ends up as
				// the level's column indices in order.
				ListIndex.Insert(j, Range.nColBegin + j);
			}
			while (ListIndex.Count > 0)
			{
				// 替换数组下标
				int nIndex = Random.Range(0, ListIndex.Count);
				// 来自位置列
				int nClearIndex = ListIndex[nIndex];
                // nClearIndex − nColBegin is the column's offset into bStone's interleaved queues,
                // so each column draws from its own queue.
                if (i == Range.nRowEnd + 1)
                {
					// 生成宝石
					Obj_GemArray[6, nClearIndex] = GetNewGem(ref PlayInfo.bStone, nClearIndex - Range.nColBegin, nGameLevel);
					Obj_GemArray[6, nClearIndex].GetComponent<GemManager>().UpdateObjPos(Vec_Position[7, nClearIndex], Vec_Position[6, nClearIndex], true);
				}
				else
				{
					// 生成宝石
					Obj_GemArray[i, nClearIndex] = GetNewGem(ref PlayInfo.bStone, nClearIndex - Range.nColBegin, nGameLevel);
					Obj_GemArray[i, nClearIndex].GetComponent<GemManager>().UpdateObjPos(Vec_Position[7, nClearIndex], Vec_Position[i, nClearIndex], true);
					yield return new WaitForSeconds(0.05f);
				}
				ListIndex.RemoveAt(nIndex);
			}
		}
		yield return new WaitForSeconds(0.4f);
		//动画开始播放
		for (int i = 0; i < listClear.Count; i++)
		{
			// A single clear of the drill type only removes that gem, plays the explosion and digs
			// the well one step; it adds no score.
			if (listClear[i].bClearNum == 1 && listClear[i].bStoneType == (int)GameDefine_12000100.SpecialType.ST_CONTROLWND) // 特殊物体
			{
				Vector2 PositionIndex = Vector2.zero;
				GetArrayPosition(listClear[i].bClearIndex[0], ref PositionIndex, nGameLevel);
				// 销毁宝石
				if (null != Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x])
				{
					Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x].GetComponent<GemManager>().ResetStatus();
					listGem.Add(Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x]);
					Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x] = null;
				}
				// 播放爆炸动画	
				GetBoomObj(Vec_Position[(int)PositionIndex.y, (int)PositionIndex.x]);
				PlayGameSound("Audio/bomb");
				GetWellObj(nGameLevel);
				ClearWell(nGameLevel);
			}
			else
			{
				for (int j = 0; j < listClear[i].bClearNum; j++)
				{
					Vector2 PositionIndex = Vector2.zero;
					GetArrayPosition(listClear[i].bClearIndex[j], ref PositionIndex, nGameLevel);
					if (null != Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x])
					{
						Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x].GetComponent<GemManager>().ResetStatus();
						listGem.Add(Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x]);
						Obj_GemArray[(int)PositionIndex.y, (int)PositionIndex.x] = null;
					}
					// 播放爆炸动画	
					GetBoomObj(Vec_Position[(int)PositionIndex.y, (int)PositionIndex.x]);
					PlayGameSound("Audio/bomb");
				}
				int nType = GetGemType(listClear[i].bStoneType, nGameLevel);
				if (nType < 0 && nType > 15)
				{
					Debug.LogError("nType: " + nType + " StoneType: " + listClear[i].bStoneType + " GameLevel: " + nGameLevel);
					nType = 1;
				}
				// Scoring uses the raw server type. Example: a table value of 20 with nBetDs 100
				// and nBetZS 3 shows 200 on each score item and adds 600. Integer division drops
				// fractions, so a table value of 5 with a bet of 1 shows 0.
				int nCurScore = GetClearGemSocre(listClear[i].bClearNum, listClear[i].bStoneType, nGameLevel);
				// 显示获得的点数
				string strScore = (nCurScore * nBetDs / 10).ToString();
				int nScore = (nCurScore * nBetDs * nBetZS / 10);
				nCurAddScore += nScore;
				// 右边公告系统
				GameDefine_12000100.GemInfo GemData = mapGemInfo[nType];
				string strSystem = "恭喜您连续获得" + listClear[i].bClearNum + "颗" + GemData.strGemName + "，中了[b][ff00ff]" + nScore + "[/b][-]点数。";
				CreateSystemObj(strSystem);
				// 小得分图片信息
				string SpriteName = GemData.strGemPrefix + "01";
				string strNum = "*" + listClear[i].bClearNum + "获得";
				// One score item per bet slot, all showing the same per-slot points.
				for (int n = 0; n < nBetZS; n++)
				{
					UIUserScore Score = GetUserScoreObj(SpriteName, strNum, strScore);
					listNewScore.Add(Score);
				}
				UpdateUserScorePos(listNewScore);
				listNewScore.Clear();
			}
			// After each clear's animation, a following record with the same bIndex is played
			// before any refill, so the clears of one step go off together.
			yield return new WaitForSeconds(1.1f);
			// 同时消除
			if (i + 1 < listClear.Count && listClear[i].bIndex == listClear[i + 1].bIndex)
			{
				continue;
			}
			// 更新物体	
			for (int j = Range.nRowBegin; j <= Range.nRowEnd + 1; j++)
			{
				// Refill works through board rows from nRowBegin. An empty cell takes the nearest
				// gem from a higher row in its column, or failing that the buffer gem, which is
				// then replaced from the column's queue. The last pass refills any empty buffer
				// cells in place.
				if (j == Range.nRowEnd + 1)
				{
					for (int k = Range.nColBegin; k <= Range.nColEnd; k++)
					{
						if (null == Obj_GemArray[6, k])
						{
							// 生成宝石
							Obj_GemArray[6, k] = GetNewGem(ref PlayInfo.bStone, k - Range.nColBegin, nGameLevel);
							Obj_GemArray[6, k].GetComponent<GemManager>().UpdateObjPos(Vec_Position[6, k], Vec_Position[6, k], false);
						}
					}
				}
				else
				{
					ListIndex.Clear();
					nGemIndex = Range.nColEnd - Range.nColBegin;
					// 计算帧动画
					for (int k = 0; k <= nGemIndex; k++)
					{
						ListIndex.Insert(k, Range.nColBegin + k);
					}
					while (ListIndex.Count > 0)
					{
						// 替换数组下标
						int nIndex = Random.Range(0, ListIndex.Count);
						int nUpdate = ListIndex[nIndex];
						if (null == Obj_GemArray[j, nUpdate])
						{
							for (int m = j + 1; m <= Range.nRowEnd; m++)
							{
								if (null != Obj_GemArray[m, nUpdate])
								{
									// 设置位置
									Obj_GemArray[j, nUpdate] = Obj_GemArray[m, nUpdate];
									Obj_GemArray[m, nUpdate] = null;
									Obj_GemArray[j, nUpdate].GetComponent<GemManager>().UpdateObjPos(Vec_Position[m, nUpdate], Vec_Position[j, nUpdate],true);
									yield return new WaitForSeconds(0.02f);
									break;
								}
							}
							// 底部生成
							if (null == Obj_GemArray[j, nUpdate])
							{
                                if (null == Obj_GemArray[6, nUpdate])
                                {
									Obj_GemArray[6, nUpdate] = GetNewGem(ref PlayInfo.bStone, nUpdate - Range.nColBegin, nGameLevel);
									Obj_GemArray[6, nUpdate].GetComponent<GemManager>().UpdateObjPos(Vec_Position[7, nUpdate], Vec_Position[7, nUpdate], false);

								}
								Obj_GemArray[j, nUpdate] = Obj_GemArray[6, nUpdate];
								Obj_GemArray[j, nUpdate].GetComponent<GemManager>().UpdateObjPos(Vec_Position[7, nUpdate], Vec_Position[j, nUpdate], true);
								Obj_GemArray[6, nUpdate] = null;
								yield return new WaitForSeconds(0.02f);
								Obj_GemArray[6, nUpdate] = GetNewGem(ref PlayInfo.bStone, nUpdate - Range.nColBegin, nGameLevel);
								Obj_GemArray[6, nUpdate].GetComponent<GemManager>().UpdateObjPos(Vec_Position[6, nUpdate], Vec_Position[6, nUpdate], false);
							}
						}
						ListIndex.RemoveAt(nIndex);
					}
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
		// The round's winnings are shown and credited only after every step has played. The
		// note-data message below is sent after every round, manual or auto.
		UpdateCurGameSore(nCurAddScore, true);
		// 马上加分
		UpdateUserMoney(nCurAddScore);
		// 刷新客户端
		if (IsExistEixtDlg())
		{
			// An open exit dialog is given the new totals.
			Exit_Group.GetComponent<UIExit_Group>().Init(nLabel_All, nLabel_New);
		}
		// 发送请求服务器
		GameManager_12000100.Instance.SendGameData((int)HNMessageMain.MSG_MAIN_ROOM_GAME, (int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_NOTE_DATA);
		// 处理剩余物体
		if (bAutoGame)
		{
			// Auto mode clears the board itself after short pauses, waits five more seconds if the
			// prize banner is showing, and asks for the next round unless the exit dialog is open.
			yield return new WaitForSeconds(0.8f);
			GemAddForce();
			ClearUserScore();
			UpdateCurGameSore(0, false);
			bool bEixst = IsExistGem();
			if(bEixst)
            {
				PlayGameSound("Audio/GemSpreadOut");
				yield return new WaitForSeconds(1.2f);
				ClearAllGem();
			}
			// 中奖动画显示
			if (Obj_Congratulate.activeInHierarchy)
			{
				yield return new WaitForSeconds(5f);
			}
			// 如果退出来了，直接退出继续请求下一个数据包
			if (!IsExistEixtDlg())
			{
				GetGameData();
			}
		}
		// Releasing the flag lets Update parse the next queued round.
		bGameStatus = false;
	}
	/// <summary>
	/// Starts a manual or first auto round; callers set bGameStatus before starting it. Leftover
	/// gems and score items are cleared and the request goes out, but the flag is released only 1.2
	/// seconds later, so the reply waits in the queue until then.
	/// </summary>
	public IEnumerator OnBtnGameConfirmPress2()
	{
		bool bEixst = IsExistGem();
		GemAddForce();
		UpdateCurGameSore(0, false);
		ClearUserScore();
		if (bEixst)
		{
			PlayGameSound("Audio/GemSpreadOut");
		}
		yield return new WaitForSeconds(1.2f);
		if (bEixst)
		{
			ClearAllGem();
		}
		GetGameData();
		bGameStatus = false;
	}

	/// <summary>
	/// The five effect bundles load in sequence and stay referenced in dicAudioSrc, keyed by the
	/// pathAudios strings, until OnDestroy unloads them. Load errors are not checked here.
	/// </summary>
	IEnumerator _preLoadAudio()
	{
        string path = CommonManager.GetAssetBundleFilePath(12000100, true, "/Audio/bomb.u3d");
        WWW www = new WWW(path);
        yield return www;
        dicAudioSrc[pathAudios[0]] = www;
		www = new WWW(CommonManager.GetAssetBundleFilePath(12000100, true, "/" + pathAudios[1] +  ".u3d"));
		yield return www;
		dicAudioSrc[pathAudios[1]] = www;
        www = new WWW(CommonManager.GetAssetBundleFilePath(12000100, true, "/" + pathAudios[2] + ".u3d"));
        yield return www;
        dicAudioSrc[pathAudios[2]] = www;
        www = new WWW(CommonManager.GetAssetBundleFilePath(12000100, true, "/" + pathAudios[3] + ".u3d"));
        yield return www;
        dicAudioSrc[pathAudios[3]] = www;
        www = new WWW(CommonManager.GetAssetBundleFilePath(12000100, true, "/" + pathAudios[4] + ".u3d"));
        yield return www;
        dicAudioSrc[pathAudios[4]] = www;
    }

    // 游戏数据
    public void GameStation(GameDefine_12000100.GameStation_2 GameStart)
	{
		// 当前房间底分
		iRoomBase = GameStart.iRoomBase;
		// A room base of zero or less becomes 100, since the bet steps, the bet limit and the
		// slider divisor are all multiples of it.
		if (iRoomBase <= 0)
		{
			iRoomBase = 100;
		}
		// 游戏倍数
		nBetDs = GameStart.uCurSelBeiLv;
		// 游戏组数
		nBetZS = GameStart.uCurSelNum;
		UpdateBetZS();
		UpdateBetDS();
		// 当前游戏关卡
		iCurGameLevel = GameStart.uGameGuan;
		// Level codes of 20 or more map to 1–3 by subtracting 19, as in PlayGame.
		if (iCurGameLevel >= 20)
		{
			iCurGameLevel -= 19;
		}
		if (iCurGameLevel == 1)
		{
			UISprite_Well_Left.gameObject.SetActive(true);
			UISprite_Well_Right.gameObject.SetActive(true);
			UISprite_Well_Bottom.gameObject.SetActive(true);
		}
		else if (iCurGameLevel == 2)
		{
			UISprite_Well_Right.gameObject.SetActive(false);
			UISprite_Well_Left.gameObject.SetActive(true);
			UISprite_Well_Bottom.gameObject.SetActive(true);
		}
		else if (iCurGameLevel == 3)
		{
			UISprite_Well_Right.gameObject.SetActive(false);
			UISprite_Well_Left.gameObject.SetActive(false);
			UISprite_Well_Bottom.gameObject.SetActive(true);
		}
		// The server's clear count restores both the animation offset and the sprite size.
		// Example: level 1 with three clears puts the next well animation 120 lower, and ClearWell
		// takes 120 off the right well's full height.
		Well_Clear_Time = GameStart.uCurZuanCount;
		string strPath = "UI_Game_Mission_" + iCurGameLevel;
		UISprite_Mission.spriteName = strPath;
		// 设置进度条
		UISprite_Well_Left.height = Well_Left_height;
		UISprite_Well_Right.height = Well_Right_height;
		UISprite_Well_Bottom.width = Well_Bottom_width;
		ClearWell(iCurGameLevel, GameStart.uCurZuanCount);
		// 设置奖池
		UpdateProgressive(GameStart.uGameRewardCount);
		// 更新积分
		nLabel_All = GameStart.iUserMoney;
		Label_All.text = nLabel_All.ToString();
		nLabel_New = GameStart.uGameCurWinPoint;
		Label_New.text = nLabel_New.ToString();
		// 充值最小值
		if (null != Lable_Instruction)
		{
			// Two fixed substrings of the editor's instruction text are replaced with the room
			// base and the server's minimum amount; text that lacks them is left unchanged.
			string strTemp = Lable_Instruction.text;
			strTemp = strTemp.Replace("10点", iRoomBase.ToString() + "点");
			Lable_Instruction.text = strTemp.Replace(">=10000", ">=" + GameStart.uDuoBaoMinMony.ToString());
		}
		PoPo.SetActive(false);
		ShowGameStartDlg(true);
    }

	public void NoteUserRewardInfo(GameDefine_12000100.MSG_LHDB_NoteUserReward stReward, string strNickName, int iUserID)
	{
		// szName is a fixed char array, so trailing NUL padding and spaces are trimmed before
		// display.
		string strNote = new string(stReward.szName);
		// 截取字符串
		strNote = strNote.Trim('\0').Trim();
		// 系统公告
		string strSystem = "恭喜[FF00FF]" + strNote + "[-],获得[b][FF00FF]" + stReward.uRewardPoint + "[/b][-]点数大奖！";
		CreateSystemObj(strSystem);
		Debug.LogError(strSystem);
		// 横幅
		if (iUserID == stReward.uUserID)
		{
			// Only a prize for this user is credited, with a banner and sound; a prize for anyone
			// else gets the fading message. The prize pool label is updated either way.
			nLabel_All += stReward.uRewardPoint;
			Label_All.text = nLabel_All.ToString();
			ShowCongratulate(true, stReward.uRewardPoint.ToString());
			PlayGameSound("Audio/Reward");
		}
		else
		{
			strSystem = "恭喜" + strNote + "获得" + stReward.uRewardPoint + "点数大奖！";
			ShowOtherUserReward(true, strSystem);
		}
		UpdateProgressive(stReward.uLuckRewardCount);
	}
	public void UpdateProgressive(int iProgressive)
	{
		Label_Cumulative.text = iProgressive.ToString();
	}
	/// <summary>
	/// The first nBetZS bet sprites show the lit image and the rest the unlit one.
	/// </summary>
	public void UpdateBetZS()
	{
		for (int i = 0; i < UISprite_Bet.Length; i++)
		{
			UISprite_Bet[i].spriteName = (i < nBetZS) ? "UI_Game_Bit_1" : "UI_Game_Bit_0";
		}
		Label_ZS.text = nBetZS.ToString();
	}
	/// <summary>
	/// Slots within nBetZS show the per-slot bet. The slider runs from 0 up to the maximum bet of
	/// 20 room bases. Example: room base 100 and bet 500 give 0.25.
	/// </summary>
	public void UpdateBetDS()
	{
		for (int i = 0; i < Label_Bet.Length; i++)
		{
			Label_Bet[i].text = (i < nBetZS) ? nBetDs.ToString() : "0";
		}
		Label_DS.text = nBetDs.ToString();
		Slider_DS.value = (float)nBetDs / (float)(iRoomBase * 20);
	}
	/// <summary>
	/// RewardType 3 adds a random suffix a or b, types 2 and 4 add a, b or c, and other types add
	/// none; Random.Range with ints excludes its upper bound. The treasure sound plays one second
	/// before the timed length ends, or at the end for clips of one second or less. Timing reads
	/// Search_Team.animation.clip.
	/// </summary>
	public IEnumerator PlayUserWinReward(int RewardType)
	{
		string animationName = "Zhongjiang_0" + RewardType;
		if (RewardType == 3)
		{
			char data = 'a';
			int nRandom = Random.Range(0, 2);
			data = (char)(data + (ushort)nRandom);
			animationName += data.ToString();
		}
		else if (RewardType == 2 || RewardType == 4)
		{
			char data = 'a';
			int nRandom = (ushort)Random.Range(0, 3);
			data = (char)(data + (ushort)nRandom);
			animationName += data.ToString();
		}
		Search_Team.animation.Play(animationName);
		if (Search_Team.animation.clip.length > 1)
		{
			yield return new WaitForSeconds(Search_Team.animation.clip.length - 1);
			PlayGameSound("Audio/Treasure");
			yield return new WaitForSeconds(1);
		}
		else
		{
			yield return new WaitForSeconds(Search_Team.animation.clip.length);
			PlayGameSound("Audio/Treasure");
		}
	}

	// 自动重新开始游戏
	public void AutoRestartGame()
	{
		// Asks the server to clear the well, and presses continue on the result dialog if the
		// treasure panel is still showing.
		GameManager_12000100.Instance.SendGameData((int)HNMessageMain.MSG_MAIN_ROOM_GAME, (int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_WELL_CLEAR);
		if (Search_Team.activeInHierarchy && null != Total_Group)
		{
			Total_Group.GetComponent<UITotal_Group>().OnBtnContinuePress();
		}
	}
	// 开始游戏
	IEnumerator OnStartTreasure()
	{
		// An out-of-range reward index is replaced by 0, and that same index picks both the reward
		// label and the value. The win animation finishes before the label appears. Light1 must
		// have a TweenAlpha; Light2's is optional.
		UIBtn_StartTreasure.gameObject.SetActive(false);

		// 播放界面闪动
		int iRewardIndex = RewardConfig.iRewardIndex;
		if (iRewardIndex < 0 || iRewardIndex >= Label_ZJ.Length)
		{
			Debug.LogError("#####iRewardIndex: " + iRewardIndex);
			iRewardIndex = 0;
		}
		yield return StartCoroutine(PlayUserWinReward(iRewardIndex + 1));
		// 播放界面选择动画
		GameObject Obj_reward = Label_ZJ[iRewardIndex];
		Obj_reward.SetActive(true);

		// 播放钻石获得动画
		int iRewardVal = RewardConfig.iRewardVal[iRewardIndex];
		string strSystem = "恭喜您在探宝中，获得[b][ff00ff]" + iRewardVal + "[/b][-]点数。";
		CreateSystemObj(strSystem);
		GameObject reward = Obj_reward.transform.FindChild("Label_ZJ").gameObject;
		reward.GetComponent<UILabel>().text = "中奖" + iRewardVal;

		TweenAlpha Obj_reward_Alpha = reward.GetComponent<TweenAlpha>();
		Obj_reward_Alpha.enabled = true;
		Obj_reward_Alpha.ResetToBeginning();
		Obj_reward_Alpha.PlayForward();

		TweenPosition Obj_reward_Position = reward.GetComponent<TweenPosition>();
		Obj_reward_Position.enabled = true;
		Obj_reward_Position.ResetToBeginning();
		Obj_reward_Position.PlayForward();

		GameObject Light1 = Obj_reward.transform.FindChild("Light1").gameObject;
		TweenAlpha Obj_Light1_Alpha = Light1.GetComponent<TweenAlpha>();
		Obj_Light1_Alpha.enabled = true;
		Obj_Light1_Alpha.ResetToBeginning();
		Obj_Light1_Alpha.PlayForward();

		GameObject Light2 = Obj_reward.transform.FindChild("Light2").gameObject;
		TweenAlpha Obj_Light2_Alpha = Light2.GetComponent<TweenAlpha>();
		if (null != Obj_Light2_Alpha)
		{
			Obj_Light2_Alpha.enabled = true;
			Obj_Light2_Alpha.ResetToBeginning();
			Obj_Light2_Alpha.PlayForward();
		}

		// 马上加分
		nLabel_All += iRewardVal;
		// The prize is credited locally at once. Auto mode restarts two seconds later, while
		// manual mode sends the well-clear request now.
		Label_All.text = nLabel_All.ToString();
		ShowTotalGroupDlg(nLabel_All, iRewardVal);
		// 重新开始游戏
		if (bAutoGame)
		{
			Invoke("AutoRestartGame", 2);
        }
		else
		{
			GameManager_12000100.Instance.SendGameData((int)HNMessageMain.MSG_MAIN_ROOM_GAME, 
				(int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_WELL_CLEAR);
		}
	}
    private GameManager_12000100 m_GameManager
    {
        get { return GameManager_12000100.Instance; }
    }

    // 设置请求消息 消息

    private void SendSetGameDataInfo()
	{
		// Sends the current per-slot bet and slot count; each local bet change calls this right
		// after redrawing.
		GameDefine_12000100.SetGameDataInfo SendSetGameData;
        SendSetGameData = new GameDefine_12000100.SetGameDataInfo();
        SendSetGameData.GamePoint = nBetDs;
		SendSetGameData.GameNum = nBetZS;
		GameManager_12000100.Instance.SendGameData<GameDefine_12000100.SetGameDataInfo>(SendSetGameData,
			(int)HNMessageMain.MSG_MAIN_ROOM_GAME,
			(int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_SET_BEILV);
    }
    // 游戏退出请求消息

    public void SendExitGameMsg(byte chGameState)
	{
		// The state is kept so that QuitGame, five seconds later, can send the same quit request
		// again before leaving.
		GameDefine_12000100.KeepStateExit keepStateExit;
        keepStateExit = new GameDefine_12000100.KeepStateExit();
        keepStateExit.bState = chGameState;
		mExitGameState = chGameState;
		GameManager_12000100.Instance.SendGameData<GameDefine_12000100.KeepStateExit>(keepStateExit,
				(int)HNMessageMain.MSG_MAIN_ROOM_GAME,
				(int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_QUIT_REQUEST);
        NetWServer.Instance.FlashUserInfo();
        Invoke("QuitGame", 5f);
	}
	// 游戏退出请求消息

	public void QuitGame()
	{
		GameDefine_12000100.KeepStateExit keepStateExit;
        keepStateExit = new GameDefine_12000100.KeepStateExit();
        keepStateExit.bState = mExitGameState;
		GameManager_12000100.Instance.SendGameData<GameDefine_12000100.KeepStateExit>(keepStateExit,
				(int)HNMessageMain.MSG_MAIN_ROOM_GAME,
				(int)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_QUIT_REQUEST);
		m_GameManager.QuitGame();
	}
	// 显示游戏开始界面
	public void ShowGameStartDlg(bool bReSet = true)
	{
		// SecondPanel shows one dialog at a time: a different current dialog is destroyed first.
		if (Start_Group != CurrentShowObj && null != CurrentShowObj)
		{
			DestroyObject(CurrentShowObj);
		}
		// Built once from its bundle; every call re-initialises it with the total, the room base
		// and the reset flag.
		if (null == Start_Group)
		{
			CommonManager.CreateAssetBundleImmediate(true,
													"/Prefab/Game/Start_Group.u3d",
													(GameObject go) =>
													{
														go.transform.parent = SecondPanel.transform;
														go.transform.position = Vector3.zero;
														go.transform.localScale = Vector3.one;
														Start_Group = go;
														CurrentShowObj = Start_Group;
													});
			
		}
		Start_Group.GetComponent<UIGameStart>().Init( nLabel_All, iRoomBase, bReSet);
		Start_Group.SetActive(true);
	}

	// 显示退出游戏界面

	public void ShowExitGameDlg()
	{
		// A different current dialog is destroyed first. The exit dialog is built only when it
		// does not exist yet, asynchronously, with raycasts blocked until its callback has run.
		if (Exit_Group != CurrentShowObj && null != CurrentShowObj)
		{
			DestroyObject(CurrentShowObj);
		}
		if (null == Exit_Group)
		{
            UICamera.ignoreRaycast = true;
            CreateAssetBundleAsync(true, "/Prefab/Game/Exit_Group.u3d", delegate (AssetBundle ab) {
                Exit_Group = Instantiate(ab.mainAsset) as GameObject;
                Exit_Group.transform.parent = SecondPanel.transform;
                Exit_Group.transform.position = Vector3.zero;
                Exit_Group.transform.localScale = Vector3.one;
                ab.Unload(false);
                Exit_Group.GetComponent<UIExit_Group>().Init(nLabel_All, nLabel_New);
                Exit_Group.SetActive(true);
                CurrentShowObj = Exit_Group;
                UICamera.ignoreRaycast = false;
            });
        }
    }

  /// <summary>
  /// 异步加载官网游戏所有预制体的AssetBundle资源
  /// </summary>
    public void CreateAssetBundleAsync(bool isCommon, string relativePath,  System.Action<AssetBundle> ac = null)
    {
        // The bytes come from CommonManager.UnPackFileEx for the current room. If none come back,
        // input is unblocked and the callback is never called.
        var byts = CommonManager.UnPackFileEx(NetWServer.Instance.CurrentRoomInfo.uNameID, isCommon, relativePath);
        UICamera.ignoreRaycast = true;
        if (byts.Length <= 0)
        {
            Debug.LogError("UnPackFileEx is error===========");
            UICamera.ignoreRaycast = false;
            return;
        }
        BodySend bodySend = new BodySend(byts, ac);
        // Started by name so that the BodySend object can carry both the bytes and the callback as
        // the single argument.
        StartCoroutine("CreateAbAsync", bodySend);
    }

    private IEnumerator CreateAbAsync(BodySend send)
    {
        // CreateFromMemory returns a request that the yield waits on. The callback receives the
        // bundle and must unload it, as the dialog callbacks do with Unload(false).
        var requestAb = AssetBundle.CreateFromMemory(send.byts);
        yield return requestAb;
        if (send.ac != null)
        {
            send.ac(requestAb.assetBundle);
        }
    }

    // 显示游戏结束界面
    
    public void ShowTotalGroupDlg(int nAll, int nReward)
	{
		// Unlike the start dialog, this one is re-initialised with the total and the prize and
		// made current on every call.
		if (Total_Group != CurrentShowObj && null != CurrentShowObj)
		{
            DestroyObject(CurrentShowObj);
		}
		if (null == Total_Group)
		{
            CommonManager.CreateAssetBundleImmediate(true, 
				"/Prefab/Game/Total_Group.u3d",
				(GameObject go) => {
					Total_Group = go;
					Total_Group.transform.parent = SecondPanel.transform;
					Total_Group.transform.position = Vector3.zero;
					Total_Group.transform.localScale = Vector3.one;
				});
		}
		Total_Group.GetComponent<UITotal_Group>().Init(nAll, nReward);
		Total_Group.SetActive(true);
		Debug.LogError("ShowTotalGroupDlg");
        Debug.LogError(Total_Group);
        CurrentShowObj = Total_Group;
	}
	// 显示游戏规则界面
	public void ShowGameruleGroupDlg()
	{
		if (Game_rule != CurrentShowObj && null != CurrentShowObj)
		{
			DestroyObject(CurrentShowObj);
		}
		if (null == Game_rule)
		{
            UICamera.ignoreRaycast = true;
            Debug.LogError("来了几次了？================");
            CreateAssetBundleAsync(true, "/Prefab/Game/Rule_Group.u3d", delegate (AssetBundle ab)
            {
                Game_rule = Instantiate(ab.mainAsset) as GameObject;
                Game_rule.transform.parent = SecondPanel.transform;
                Game_rule.transform.position = Vector3.zero;
                Game_rule.transform.localScale = Vector3.one;
                Game_rule.SetActive(false);
                ab.Unload(false);
                Game_rule.GetComponent<UIGameRule>().Reset();
                // The rule panel gets the room base and the maximum bet of 20 room bases.
                Game_rule.GetComponent<UIGameRule>().UpdateRule(iRoomBase, iRoomBase * 20);
                // Game_rule was deactivated above, so this toggle shows it.
                Game_rule.SetActive(!Game_rule.activeInHierarchy);
                CurrentShowObj = Game_rule;
                UICamera.ignoreRaycast = false;
            });
        }

    }
	
	/// <summary>
	/// Game_set is nulled after showing, so each call builds a new panel that never becomes
	/// CurrentShowObj; ShowBankUI works the same way.
	/// </summary>
	public void ShowGemesetDlg()
	{
		if (Game_set != CurrentShowObj && null != CurrentShowObj)
		{
			DestroyObject(CurrentShowObj);
		}
		if (null == Game_set)
		{
            UICamera.ignoreRaycast = true;
            CreateAssetBundleAsync(true, "/Prefab/Game/Set_group.u3d", delegate (AssetBundle ab) {
                Game_set = Instantiate(ab.mainAsset) as GameObject;
                Game_set.transform.parent = SecondPanel.transform;
                Game_set.transform.position = Vector3.zero;
                Game_set.transform.localScale = Vector3.one;
                Game_set.SetActive(false);
                ab.Unload(false);
                Game_set.SetActive(!Game_set.activeInHierarchy);
                Game_set = null;
                UICamera.ignoreRaycast = false;
            });
        }
    }
    public void ShowBankUI()
    {
        if (Game_set != CurrentShowObj && null != CurrentShowObj)
        {
            DestroyObject(CurrentShowObj);
        }
            UICamera.ignoreRaycast = true;
            CreateAssetBundleAsync(true, "/Prefab/Game/Bank_group.u3d", delegate (AssetBundle ab) {
                var go = Instantiate(ab.mainAsset) as GameObject;
                go.transform.parent = SecondPanel.transform;
                go.transform.position = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(false);
                ab.Unload(false);
                go.SetActive(!go.activeInHierarchy);
                UICamera.ignoreRaycast = false;
            });

    }
    //窗口响应代码
    /// <summary>
    /// 设置界面点击设置按钮
    /// </summary>
    private void OnBtnGameSetPress()
	{
        Debug.Log("设置按钮点击响应了===============================");
		// Same guard as the other panels: the room base must be known, no round may be running,
		// auto must be off and the treasure panel hidden.
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
            Debug.Log("连环夺宝设置按钮被return了：bGameStatus：" + bGameStatus + " iRoomBase"+ iRoomBase);
            return;
		}
		ShowGemesetDlg();
	}
	private void OnBtnGameExitPress()
	{
		ShowExitGameDlg();
		// Opening the exit dialog switches auto mode off outright rather than toggling it.
		bAutoGame = false;
		UIBtn_Auto.gameObject.SetActive(!bAutoGame);
		UIBtn_CancelAuto.gameObject.SetActive(bAutoGame);
	}
	private void OnBtnGamePayPress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
        ShowBankUI();
	}
	private void OnBtnAutoPress()
	{
		// The timeout starts fresh. The toggle below flips auto mode, so pressing this while auto
		// is on turns it off; when it turns auto on while idle, a round cycle starts at once.
		fGetDataTimeOut = 0;
		nTimeOut = 0;
		OnBtnCancelAutoPress();
		if (bAutoGame && !bGameStatus)
		{
			bGameStatus = true;
			StartCoroutine(OnBtnGameConfirmPress2());
		}
	}

	private void OnBtnCancelAutoPress()
	{
		// Both the auto and the cancel buttons land here, and only one of the two is shown at a
		// time.
		bAutoGame = !bAutoGame;
		UIBtn_Auto.gameObject.SetActive(!bAutoGame);
		UIBtn_CancelAuto.gameObject.SetActive(bAutoGame);
	}
	private void OnBtnGameRulePress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
		ShowGameruleGroupDlg();
	}
	private void OnBtnGameConfirmPress()
	{
		// Manual start only; auto mode starts rounds itself.
		if (bAutoGame || bGameStatus || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
		bGameStatus = true;
		StartCoroutine(OnBtnGameConfirmPress2());
	}
	private void OnBtnGameExplainPress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
	}
	private void OnBtnGameScorePress()
	{
		// Forces the announcement grid to lay out its rows again.
		System_Table.GetComponent<UIGrid>().repositionNow = true;
		System_Table.GetComponent<UIGrid>().Reposition();
	}
	private void OnBtnStartTreasure()
	{
		StartCoroutine(OnStartTreasure());
	}
	private void OnBtnBetAddPress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
		// The bet steps by one room base up to 20 room bases and then wraps. Example with room
		// base 100: 2000 goes back to 100.
		if (nBetDs < iRoomBase * 20)
		{
			nBetDs += iRoomBase;
			UpdateBetDS();
			SendSetGameDataInfo();
		}
		else
		{
			nBetDs = iRoomBase;
			UpdateBetDS();
			SendSetGameDataInfo();
		}
	}
	private void OnBtnBetSubtractPress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
		// Stepping down wraps the other way. Example with room base 100: 100 goes to 2000.
		if (nBetDs > iRoomBase)
		{
			nBetDs -= iRoomBase;
			UpdateBetDS();
			SendSetGameDataInfo();
		}
		else
		{
			nBetDs = iRoomBase * 20;
			UpdateBetDS();
			SendSetGameDataInfo();
		}
	}
	private void OnBtnBetNumAddPress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
		// The slot count runs 1 to 5 and wraps both ways. The per-slot bet labels are redrawn too,
		// because which slots show the bet depends on the count.
		if (++nBetZS > 5)
		{
			nBetZS = 1;
		}
		UpdateBetZS();
		UpdateBetDS();
		SendSetGameDataInfo();
	}
	private void OnBtnBetNumSubtractPress()
	{
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			return;
		}
		if (--nBetZS <= 0)
		{
			nBetZS = 5;
		}
		UpdateBetZS();
		UpdateBetDS();
		SendSetGameDataInfo();
	}

	public void OnSliderValueChange()
	{
		// While input is blocked, the slider snaps back to the current bet.
		if (iRoomBase <= 0 || bGameStatus || bAutoGame || Search_Team.gameObject.activeInHierarchy)
		{
			Slider_DS.value = (float)nBetDs / (float)(iRoomBase * 20);
			return;
		}
		// The slider value is floored to whole room bases. Example: value 0.37 with room base 100
		// gives 7 × 100 = 700 and the slider snaps to 0.35. A value under 0.05 gives 0, which
		// becomes one room base.
		nBetDs = (int)(Slider_DS.value * 20) * iRoomBase;
		if (nBetDs <= 0)
		{
			nBetDs = iRoomBase;
		}
		for (int i = 0; i < Label_Bet.Length; i++)
		{
			Label_Bet[i].text = (i < nBetZS) ? nBetDs.ToString() : "0";
		}
		Label_DS.text = nBetDs.ToString();
		Slider_DS.value = (float)nBetDs / (float)(iRoomBase * 20);
		SendSetGameDataInfo();
	}
    // 公开的单例
    public static GameUIManager_12000100 Instance
    {
        get
        {
            // Found lazily with FindObjectOfType; it stays null while no instance is in the scene.
            if (myInstance == null)
            {
                myInstance = (GameUIManager_12000100)FindObjectOfType(typeof(GameUIManager_12000100));
            }
            return myInstance;
        }
    }

    /// <summary>
    /// Carries the bundle bytes and the callback as the one argument that StartCoroutine by name
    /// accepts.
    /// </summary>
    public class BodySend
    {
        public byte[] byts;
        public System.Action<AssetBundle> ac;
        public BodySend(byte[] bs, System.Action<AssetBundle> a)
        {
            byts = bs;
            ac = a;
        }
    }
}
