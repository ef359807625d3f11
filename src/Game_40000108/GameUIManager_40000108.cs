/*
 * Runs the client side of a six-seat fish-shooting table. Awake builds the seats, and Start loads
 * fish, particle and sound bundles; only when InitAsset has finished does it ask
 * GameManager_40000108 to start listening for game data. Each frame Update reads keys and mouse,
 * turns the own cannon, fires through IsPlayShotGun and sends shoot and lock messages. Server hit
 * results arrive in HandleHitFish, which plays death effects, flies coins to the winning seat and
 * destroys fish. FishList is the shared registry of live fish: CreateFish adds to it and
 * DestroyFish removes from it. Pop-up panels share CurrentBoxObj, so opening one replaces another.
 */
using Game_Fish;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000108
{
    /// <summary>
    /// @功能    : 游戏场景UI管理
    /// </summary>
    public class GameUIManager_40000108 : MonoBehaviour
    {
        #region 成员变量

        #region 游戏对象变量

        //所有鱼的列表
        public List<Fish_40000108> FishList = new List<Fish_40000108>();
        //座位预制体
        public GameObject Pre_PlayerGroup_Up, Pre_PlayerGroup_Down;
        //炮台收益增加动画预制体
        public GameObject Pre_MoneyAniDown, Pre_MoneyAniUp;
        //鱼阵提示和退出提示
        public GameObject Obj_YuZhenNote, Obj_ExitNote;
        //海浪
        public GameObject Obj_SceneWave;
        //走马灯背景物体
        public GameObject Obj_ZouMaDeng;
        //退出倒计时文本
        public UILabel UILbl_ExitTime, UILbl_ZouMaDeng;
        //自动射击按钮
        public UIButton UIBtn_AutoShot, UIBtn_CancelAutoShot;
        //锁定鱼的按钮
        public UIButton UIBtn_LoackFish, UIBtn_CancelLockFish;
        //加速按钮
        public UIButton UIBtn_Speed, UIBtn_CancelSpeed;
        //功能倍率按钮
        public UIButton UIBtn_beilv;
        //结算按钮
        public UIButton UIBtn_JieSuan;
        //设置按钮
        public UIButton UIBtn_GameSet;
        //帮助按钮
        public UIButton UIBtn_Help;
        //游戏背景音效
        public AudioSource Audio_GameBG;
        //游戏中的打击音效
        public AudioSource Audio_HitAudio;
        //子弹发射音效
        public AudioSource Audio_ShotAudio;
        //出现大鱼效果音效
        public AudioSource Audio_BigEffect;
        //场景切换时播放的水音效
        public AudioSource Audio_Wave;
        //切换炮台声音
        public AudioSource Audio_Gun;

        //鱼挂了的音效
        public AudioSource[] Audio_DeadFishs;

        //瞄准UI蓝色
        [NonSerialized]
        public Texture Texture_AimBlue;

        //瞄准UI绿色
        [NonSerialized]
        public Texture Texture_AimGreen;

        //6个炮台
        public UIPlayerGroup_40000108[] PlayerGroups;

        //游戏场景UI父节点
        public Transform Parent_GameUI;
        //FirstUI节点
        public Transform Parent_FirstUI;
        /// <summary>
        /// Pop-ups loaded at runtime (settlement, settings, rate table, help, message box) are
        /// parented here and placed at local zero with unit scale.
        /// </summary>
        public Transform Parent_SecondUI;
        //鱼群的父节点
        public Transform Parent_Fish;

        //水波的Trans
        public Transform Trans_WaterWave;
        //decorate slider
        public UISlider BackgroundSlider;
        //Room name lable
        public UILabel UILbl_RoomName;

        //场景切换时间
        private float ChangeSceneTime = 0f;
        //切换子弹时间间隔控制变量
        private float ShotGunIntervalTime = 0f;
        //需要显示定身效果时间
        [HideInInspector]
        public float FishStopTime = 0f;

        //需要实行定身的鱼的ID
        [HideInInspector]
        public uint FishStopID;
        //自己的炮台类
        [HideInInspector]
        public UIPlayerGroup_40000108 MyPlayerGroup;

        //鼠标指向  取得在水平面内的Y分量，鼠标在水平面内的相对于自己炮台的投影点为target
        private Vector3 MouseDiretion;

        //UI摄像机
        public Camera UICamera;
        //鱼的摄像机
        public Camera FishCamera;

        //是否自动射击
        public bool IsAutoShot = false;
        //是否属于射击状态
        public bool IsShotAction = false;

        //震动控制脚本
        public CameraShake ShakeControl;

        //结算脚本
        [HideInInspector]
        public UISettlement UI_Settlement;
        //聊天脚本
        [HideInInspector]
        public UIChat UI_Chat;
        //游戏设置脚本
        [HideInInspector]
        public UIGameSet_40000108 UI_GameSet;
        //帮助脚本
        [HideInInspector]
        public UIHelp_40000108 UI_Help;
        //功能倍率界面
        public UIHelp_40000108 UI_Beilv;
        //当前要销毁的NGUI对象
        private GameObject CurrentBoxObj = null;
        //是否显示鱼阵提示
        [HideInInspector]
        public bool IsYuZhenNote = false;

        //是否长按鼠标左键或空格
        [HideInInspector]
        public bool IsPressMouse = false;

        //多久没射击
        private float ShotTimeOut = 0f;
        //多久没射击退出倒计时
        private float ExitTimeOut = 0f;

        //定身效果
        private GameObject Obj_DingEffect;

        //大三元开始的那条鱼     
        private uint BigFishID = 0;
        //百发百中的那条鱼
        private uint RedFishID = 0;

        //老的和新的鼠标指向点        
        private Vector3 OldMouseVect, NewMouseVect;
        //是否是加速状态(上箭头键)
        private bool IsJiaSuShot;

        //子弹打中鱼音效
        public AudioClip AudioClip_HitCoin;
        //射击音效
        public AudioClip AudioClip_Shot, AudioClip_Shot2;
        //切换炮台声音
        public AudioClip SwitchSilo;

        //大奖声音
        private AudioClip AudioClip_BigEffect;

        //提示框界面
        private UIShowBox UI_ShowBox;

        #endregion

        //速度
        public bool isSpeed = false;
        /// <summary>
        /// Cleared to zero whenever the scene changes; this class never raises it.
        /// </summary>
        [HideInInspector]
        public int WuKon_Num = 0;
        
        /// <summary>
        /// Aspect factor set in Awake relative to a 1440x900 layout: x is the width ratio divided
        /// by the height ratio, and y is always 1. At 1920x1080 the ratios are 1.333 and 1.2,
        /// giving (1.111, 1, 0); at exactly 1440x900 it is (1, 1, 0).
        /// </summary>
        public Vector3 Speed;
        /// <summary>
        /// Only button_right gets a click handler, and it collapses or expands both side panels;
        /// button_left only receives the matching tween in PlayRetractParentAni.
        /// </summary>
        public UIButton button_left;
        public UIButton button_right;
        public GameObject left_btn_parent;
        public GameObject right_btn_parent;
        /// <summary>
        /// Collapsed state of each side panel. Both start false and ClickRightRetractBtn always
        /// flips both together, so they stay equal.
        /// </summary>
        private bool is_retract_left_btn = false;
        private bool is_retract_right_btn = false;
        /// <summary>
        /// Cleared at the start of every Update and set when IsPlayShotGun sends a shot. It is
        /// therefore true only for the rest of a frame in which a bullet went out; TouchFast reads
        /// it.
        /// </summary>
        private bool is_shot_bullet = false;
        
        //背景音乐资源加载
        private WWW AudioAssets;
        /// <summary>
        /// Like AudioAssets above, this download handle doubles as a busy flag. It is non-null only
        /// while DownLoadBackgroundIMG is loading, and a second call during that time returns at
        /// once.
        /// </summary>
        private WWW BGAssets;
        //输入管理
        private FishInputManager input_manager;

        /// <summary>
        /// Set while CreateShowBox is downloading the message box, so overlapping calls do not load
        /// and instantiate it twice.
        /// </summary>
        private bool is_loading_show_box = false;
        /// <summary>
        /// Set while JieSuanLoad is downloading the settlement panel, so a second press does not
        /// load it twice.
        /// </summary>
        private bool is_loading_jiesuan = false;
        #region AOC游戏对象生成
        //加载出所有的鱼资源，免去每次create去load
        private UnityEngine.Object[] Assets_Fish = new UnityEngine.Object[32];
        #endregion
        #region 资源回收利用处理 20150206
        //鱼死亡后加载的物体尽量存储以下，避免频繁的Resources.Load
        private Dictionary<string, UnityEngine.Object> Dic_Assets_FishDead
                                    = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Particle prefabs keyed by name, filled once by InitAsset with seven entries.
        /// GetParticleByName checks for the key first; the direct lookups in HandleHitFish index it
        /// and would throw KeyNotFoundException for a name that was not loaded.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> Dic_Assets_Particle
                                    = new Dictionary<string, UnityEngine.Object>();
        #endregion

        public float TurnGunRate = 3f;

        //背景音乐节目播放标识
        [HideInInspector]
        public bool IsLock = true;
        /// <summary>
        /// Index (0 to 2) of the background track last chosen by PlayBackgroundMusic. It is -1
        /// before the first pick, so any first index counts as new.
        /// </summary>
        private int OldBGAudioIndex = -1;

        #region 过场动画缓存数据
        //需要特定范围值定鱼的集合
        private List<Fish_40000108> DeadRedFishList = new List<Fish_40000108>();
        #endregion

        #region local vars

        /// <summary>
        /// Reads the GameManager_40000108 singleton on every access instead of caching it, so a
        /// replaced manager is picked up at once.
        /// </summary>
        public GameManager_40000108 m_GameManager { get { return GameManager_40000108.Instance; } }
        public bool IsCanLockFish = true;
        /// <summary>
        /// Running counter behind GetFishLayer; only that getter changes it.
        /// </summary>
        int FishLayer = 1;

        #endregion

        #region 每个地图的背景纹理对象
        Dictionary<int, Texture> BgTexture = new Dictionary<int, Texture>();

        /// <summary>
        /// Cache behind Instance; OnDestroy clears it so a later access searches the scene again.
        /// </summary>
        private static GameUIManager_40000108 myInstance;
        private static NGUIButtonEvent.ButtonEvent abd;
        #endregion
        /// <summary>
        /// Hands out a new, higher depth for each fish, so later fish draw above earlier ones. Each
        /// read adds 2. Once the counter is at 2000 or more, it restarts at 30 and reads itself
        /// again for every fish in FishList, giving them fresh depths in list order. A group fish's
        /// first part gets the value and the base fish gets that value minus 3. Starting from 1 the
        /// values are 3, 5, ... 2001, and the next read triggers the renumbering. The nested reads
        /// don't renumber again because the counter is then far below 2000.
        /// </summary>
        public int GetFishLayer
        {
            get
            {
                if (FishLayer >= 2000)//开始重排
                {
                    FishLayer = 30;
                    foreach (var element in FishList)
                    {
                        if (element)
                        {
                            if (element.GroupFish1 != null)//群
                            {
                                int eleft = GetFishLayer;
                                element.GroupFish1.GetComponent<Fish_40000108>().SetFishDepth(eleft);
                                element.SetFishDepth(eleft - 3);
                            }
                            else
                            {
                                element.SetFishDepth(GetFishLayer);
                            }
                        }
                    }
                }
                else
                {
                    FishLayer += 2;
                }
                return FishLayer;
            }
        }

        #endregion
        #region Unity3D方法重写
        /// <summary>
        /// Creates the six seats before any Start runs: indexes 0–2 are the bottom row, 3–5 the top
        /// row, and each seat's Direction equals its index in PlayerGroups. HandleHitFish relies on
        /// this when it treats direction &gt; 2 as a top-row seat and rejects anything outside 0–5.
        /// </summary>
        void Awake()
        {
            // Normalizing keeps only the direction of the two ratios, and the next line divides x
            // by y, so only their quotient survives.
            Speed = new Vector3(Screen.width / 1440f, Screen.height / 900f, 0.0f).normalized;
            Speed = new Vector3(Speed.x / Speed.y, 1.0f, 0.0f);

            //创建炮台
            PlayerGroups = new UIPlayerGroup_40000108[6];
            // Bottom row, placed left to right at x = -380, -30 and 320 under Parent_GameUI,
            // upright.
            for (int i = 0; i < 3; i++)
            {
                float LocalX = 0f;
                if (i == 0)
                {
                    LocalX = -380f;
                }
                else if (i == 1)
                {
                    LocalX = -30f;
                }
                else if (i == 2)
                {
                    LocalX = 320f;
                }


                GameObject Obj_Player = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                Obj_Player.transform.parent = Parent_GameUI;
                Obj_Player.transform.localPosition = new Vector3(LocalX, 0f, 0f);
                Obj_Player.transform.localScale = Vector3.one;
                Obj_Player.transform.localEulerAngles = Vector3.zero;
                Obj_Player.name = "Player_" + i;
                PlayerGroups[i] = Obj_Player.GetComponent<UIPlayerGroup_40000108>();
                PlayerGroups[i].Init();
                PlayerGroups[i].Direction = i;
            }
            // The top row uses the mirrored x order (320, -30, -380) and a 180° z rotation. Seat 3
            // therefore shares x = 320 with seat 2, and the numbering runs round the table: 0, 1,
            // 2 along the bottom, then 3, 4, 5 back along the top.
            for (int i = 0; i < 3; i++)
            {
                float LocalX = 0f;
                if (i == 0)
                {
                    LocalX = 320f;
                }
                else if (i == 1)
                {
                    LocalX = -30f;
                }
                else if (i == 2)
                {
                    LocalX = -380f;
                }

                GameObject Obj_Player = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                Obj_Player.transform.parent = Parent_GameUI;
                Obj_Player.transform.localPosition = new Vector3(LocalX, 0f, 0f);
                Obj_Player.transform.localScale = Vector3.one;
                Obj_Player.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                Obj_Player.name = "Player_" + (i + 3);
                PlayerGroups[i + 3] = Obj_Player.GetComponent<UIPlayerGroup_40000108>();
                PlayerGroups[i + 3].Init();
                PlayerGroups[i + 3].Direction = i + 3;
            }
        }

        /// <summary>
        /// The order matters. Buttons are wired before anything can be clicked, and pools are built
        /// before bullets, nets and coins are spawned. InitAsset runs as a coroutine, and the flow
        /// of game data starts when it ends, not when Start returns.
        /// </summary>
        void Start()
        {
            // Starts with locking enabled. The true branch of OnBtnLockFish never touches
            // MyPlayerGroup, so this works before a seat is assigned.
            OnBtnLockFish_ok();

            InitEvent();

            // Fish never collide with fish and bullets never with bullets, so only bullet–fish
            // contacts reach the physics callbacks.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));

            //默认走马灯隐藏
            Obj_ZouMaDeng.SetActive(false);

            //进度条初始化
            BackgroundSlider.thumb.gameObject.SetActive(false);
            //鱼阵隐藏提醒         
            Obj_YuZhenNote.SetActive(false);
            //退出提示隐藏
            Obj_ExitNote.SetActive(false);

            //播放背景音乐
            StartCoroutine(PlayBackgroundMusic());
            //开始加载鱼预制体
            StartCoroutine(InitAsset());//main
            //初始化池
            GamePoolManager_40000108.Instance.InitAsset();
            // Bullet, net, coin and money-number pools are prepared here; HandleHitFish,
            // PlayDeadAnimation and CreateMoneyGameObjectList spawn from them during play.
            GamePoolManager_40000108.Instance.InitBulletPool();
            GamePoolManager_40000108.Instance.InitNetPool();
            GamePoolManager_40000108.Instance.InitMoneyGoldPool();
            GamePoolManager_40000108.Instance.InitMoneyNumPool();
            //是否打开游戏的时候打开帮助信息
            if (GameSet.IsOpenHelpOnStart)
            {
                // A help panel opened this early also turns auto-shot off once it has loaded.
                OnBtnHelp();
            }

            //waterwave check
            if (GameSet.QualityLevel == 0)
            {
                // At the lowest quality level the animated sea-wave object is switched off.
                Obj_SceneWave.SetActive(false);
            }
            // Input events, the first-run guide and combo sounds are set up last, after the pools
            // exist.
            OptimizeInit();
        }

        /// <summary>
        /// Picks one of three background tracks, making up to five random draws to avoid repeating
        /// the previous one. Random.Range(0, 3) yields 0, 1 or 2. If all five draws equal the old
        /// index, OldBGAudioIndex stays unchanged and the same track plays again.
        /// InvokeChangeSceneEnd calls this again, so each scene change rerolls the music.
        /// </summary>
        public IEnumerator PlayBackgroundMusic()
        {
            float bgvolume = 0;
            bgvolume = GameSet.BGMusicVolume;//背景音乐
            //播放背景音乐(不连续播放同一个地图的)
            for (int i = 0; i < 5; i++)
            {
                int index = UnityEngine.Random.Range(0, 3);
                if (index != OldBGAudioIndex)
                {
                    OldBGAudioIndex = index;
                    break;
                }
            }
            // Like every bundle path in this class, it depends on the current room's uNameID; with
            // index 1 the file is /Audio/BackGround/BG1.u3d.
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/BG" + OldBGAudioIndex + ".u3d"));
            yield return assets;

            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio_GameBG.clip = audioClip;
            Audio_GameBG.volume = bgvolume;
            Audio_GameBG.Play();

            // Unload(false) frees the bundle data but keeps the loaded clip, which is now playing.
            assets.assetBundle.Unload(false);
        }

        /// <summary>
        /// 加载所有鱼资源
        /// </summary>
        private IEnumerator InitAsset()
        {
            Debug.Log("开始初始化鱼 111111");
            // Fills Assets_Fish so that a fish kind number can be used directly as an index in
            // CreateFish. Slots 1–25 and 27 receive prefabs, while slots 0, 26 and 28–31 stay
            // null. Bundles load one at a time, and each is unloaded with false so the loaded
            // prefabs stay usable.
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishA.u3d"));
            yield return assets;

            UnityEngine.Object loadedAsset;
            // Kinds 1 to 16 use two-digit names, so kind 7 loads Fish_07 into slot 7.
            for (int i = 1; i <= 16; i++)
            {
                Assets_Fish[i] = loadedAsset = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
                // Yielding a plain object makes Unity resume the coroutine on the next frame,
                // which spreads these loads over several frames.
                yield return loadedAsset;
            }
            // Slots 24 and 25 come from the same bundle but load without a frame break.
            Assets_Fish[24] = assets.assetBundle.Load("Fish_24");
            Assets_Fish[25] = assets.assetBundle.Load("Fish_25");

            assets.assetBundle.Unload(false);


            // The second bundle provides kinds 17, 21, 22, 23 and 27; the third provides 18–20.
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishB.u3d"));
            yield return assets;
            Assets_Fish[17] = loadedAsset = assets.assetBundle.Load("Fish_17");
            yield return loadedAsset;
            Assets_Fish[21] = loadedAsset = assets.assetBundle.Load("Fish_21");
            yield return loadedAsset;
            Assets_Fish[22] = loadedAsset = assets.assetBundle.Load("Fish_22");
            yield return loadedAsset;
            Assets_Fish[23] = loadedAsset = assets.assetBundle.Load("Fish_23");
            yield return loadedAsset;
            Assets_Fish[27] = loadedAsset = assets.assetBundle.Load("Fish_27");
            yield return loadedAsset;
            assets.assetBundle.Unload(false);

            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishC.u3d"));
            yield return assets;
            Assets_Fish[18] = loadedAsset = assets.assetBundle.Load("Fish_18");
            yield return loadedAsset;
            Assets_Fish[19] = loadedAsset = assets.assetBundle.Load("Fish_19");
            yield return loadedAsset;
            Assets_Fish[20] = loadedAsset = assets.assetBundle.Load("Fish_20");
            yield return loadedAsset;
            assets.assetBundle.Unload(false);
            // The big-win sound is kept in AudioClip_BigEffect for ShowMoneyRewardEffect.
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/BigEffect.u3d"));
            yield return assets;
            AudioClip_BigEffect = assets.assetBundle.mainAsset as AudioClip;
            assets.assetBundle.Unload(false);

            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Particles.u3d"));
            yield return assets;
            List<string> particleNameList = new List<string>();
            particleNameList.Add("Particle_Boom");
            particleNameList.Add("Particle_Gem");
            particleNameList.Add("Particle_Hainabaichuan");
            particleNameList.Add("Particle_Sword");
            particleNameList.Add("Particle_Sword_old");
            particleNameList.Add("Particle_Tooth");
            particleNameList.Add("Particle_Upgrade_Prefab");
            // Dictionary.Add throws on a repeated key, so this loop may run only once per manager;
            // Start is its only caller.
            for (int i = 0; i < particleNameList.Count; i++)
            {
                UnityEngine.Object obj_Particle = null;
                obj_Particle = loadedAsset = assets.assetBundle.Load(particleNameList[i], typeof(GameObject));
                yield return loadedAsset;
                Dic_Assets_Particle.Add(particleNameList[i], obj_Particle);
            }
            assets.assetBundle.Unload(false);
            Debug.Log("初始化资源完成!!!!");
            // Game data listening is started only here, after every prefab, clip and particle
            // above has been loaded.
            GameManager_40000108.Instance.GameBase_StartListenData();
        }
        #endregion

        /// <summary>
        /// Each feature uses two buttons, only one of them visible, and clicking the visible one
        /// calls the handler for the other state. For example, UIBtn_AutoShot is shown while
        /// auto-shot is on, so its click calls OnBtnCancelAutoShot. The same pairing holds for
        /// locking and speed.
        /// </summary>
        private void InitEvent()
        {
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            EventDelegate.Set(UIBtn_LoackFish.onClick, OnBtnCanSelLockFish);
            EventDelegate.Set(UIBtn_CancelLockFish.onClick, OnBtnLockFish_ok);
            EventDelegate.Set(UIBtn_Speed.onClick, OnBtnCancelSpeed);
            EventDelegate.Set(UIBtn_CancelSpeed.onClick, OnBtnSpeed);
            EventDelegate.Set(UIBtn_beilv.onClick, OnBtnBeilv);
            EventDelegate.Set(UIBtn_Help.onClick, OnBtnHelp);
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
        }

        /// <summary>
        /// 接受输入命令
        /// </summary>
        void Update()
        {
            // Per-frame driver. It first counts down the timers that run regardless of seat. Then,
            // once the own seat exists and configuration has arrived, it handles exit, lock, fire,
            // idle-exit and cannon-level input in that order. is_shot_bullet is cleared first so
            // it reflects only a shot sent during this frame.
            is_shot_bullet = false;
            // ChangeSence sets 4 seconds, and the slider drains 0.25 per second, so its value goes
            // from 1 to 0 in exactly that time. When the countdown passes zero, the thumb tween
            // replays from its start and InvokeChangeSceneEnd runs one second later.
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                BackgroundSlider.value -= 0.25f * Time.deltaTime;
                if (ChangeSceneTime <= 0)
                {
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
                    Invoke("InvokeChangeSceneEnd", 1f);
                }
            }

            // Only counted down here; InvokeChangeSceneEnd zeroes it.
            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }
            // Releasing either mouse button ends a press started through SetIsPressMouse.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                IsPressMouse = false;
            }

            // The manager's PaoDianLeftTime is decremented each frame while positive, so it can
            // end slightly below zero.
            if (m_GameManager.PaoDianLeftTime > 0f)
            {
                m_GameManager.PaoDianLeftTime -= Time.deltaTime;
            }
            if (ShotGunIntervalTime > 0f)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }

            // Player input is ignored until a seat has been assigned and configuration data has
            // arrived, since firing, idle timers and cannon levels all read ConfigData.
            if (MyPlayerGroup != null)
            {
                if (m_GameManager.HasReceiveConfigData)
                {
                    //Game Exit
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        // Escape releases any lock first and then toggles the settlement panel, so
                        // a second Escape closes it again.
                        if (MyPlayerGroup.FollowTargetFish != null)
                        {
                            Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                        }
                        this.OnBtnJieSuan();
                    }
                    //Lock Fish & Change Lock Fish
                    if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && UI_Chat == null)
                    {
                        // W or Up locks a big fish (kinds 14–20). It picks the first such fish, in
                        // FishList order, whose ID is greater than the last one locked this way,
                        // and wraps to the first big fish when none is greater. With IDs [5, 9,
                        // 12] and BigFishID 9 it locks 12; pressed again with 12 stored, it wraps
                        // to 5. Nothing is sent when no big fish exists.
                        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                        {
                            List<Fish_40000108> BigFishList = new List<Fish_40000108>();
                            for (int i = 0; i < FishList.Count; i++)
                            {
                                if (FishList[i].FishData.btFishKind >= 14 && FishList[i].FishData.btFishKind <= 20)
                                {
                                    BigFishList.Add(FishList[i]);
                                }
                            }
                            bool hasBetter = false;
                            for (int i = 0; i < BigFishList.Count; i++)
                            {
                                if (BigFishList[i].FishData.dwFishID > BigFishID)
                                {
                                    hasBetter = true;
                                    BigFishID = BigFishList[i].FishData.dwFishID;
                                    Send_LockFish(true, BigFishList[i].FishData.dwFishID, BigFishList[i]);
                                    break;
                                }
                            }
                            if (!hasBetter && BigFishList.Count > 0)
                            {
                                BigFishID = BigFishList[0].FishData.dwFishID;
                                Send_LockFish(true, BigFishList[0].FishData.dwFishID, BigFishList[0]);
                            }
                        }
                        else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                        {
                            // S or Down does the same for kind 21, tracking RedFishID separately
                            // from BigFishID.
                            List<Fish_40000108> RedFishList = new List<Fish_40000108>();
                            for (int i = 0; i < FishList.Count; i++)
                            {
                                if (FishList[i].FishData.btFishKind == 21)
                                {
                                    RedFishList.Add(FishList[i]);
                                }
                            }
                            bool hasBigger = false;
                            for (int i = 0; i < RedFishList.Count; i++)
                            {
                                if (RedFishList[i].FishData.dwFishID > RedFishID)
                                {
                                    hasBigger = true;
                                    RedFishID = RedFishList[i].FishData.dwFishID;
                                    Send_LockFish(true, RedFishList[i].FishData.dwFishID, RedFishList[i]);
                                    break;
                                }
                            }
                            if (!hasBigger && RedFishList.Count > 0)
                            {
                                RedFishID = RedFishList[0].FishData.dwFishID;
                                Send_LockFish(true, RedFishList[0].FishData.dwFishID, RedFishList[0]);
                            }
                        }
                    }

                    if (UI_Chat == null)
                    {
                        // Locks made with these keys last only while the key is held. Releasing
                        // any of them unlocks the current target, even one locked by other means.
                        if (
                            Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) ||
                            Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                        {
                            if (MyPlayerGroup.FollowTargetFish != null)
                            {
                                Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                            }
                        }
                    }
                    //IsShotAction
                    IsShotAction = (UI_Chat == null && Input.GetKey(KeyCode.Space)) || IsPressMouse || IsAutoShot;

                    //Check Exit Time Out                   
                    ShotTimeOut += Time.deltaTime;
                    // IsShotAction is true for Space (when chat is closed), a held press, or
                    // auto-shot. Any frame with it set resets the idle timer. If the exit
                    // countdown was running, it also hides the exit note and stops the countdown.
                    if (IsShotAction)
                    {
                        ShotTimeOut = 0f;
                        if (ExitTimeOut > 0f)
                        {
                            Obj_ExitNote.SetActive(false);

                        }

                        ExitTimeOut = 0f;
                    }

                    // After iClientNotOperateTipTimes idle seconds the exit note appears and a
                    // second timer runs; the label shows iClientExitTimes minus the whole seconds
                    // elapsed. With iClientExitTimes = 10, after 3.7 s it shows 7. At 10 s the
                    // game quits and the rest of Update is skipped.
                    if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                    {
                        if (ExitTimeOut <= 0f)
                        {
                            ExitTimeOut = 0f;
                            Obj_ExitNote.SetActive(true);
                        }
                        ExitTimeOut += Time.deltaTime;
                        int LeftSecond = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                        if (LeftSecond <= 0)
                        {
                            m_GameManager.GameBase_QuitGame();
                            return;
                        }
                        UILbl_ExitTime.text = LeftSecond.ToString();
                    }

                    // Aiming runs before firing, so a shot in this frame uses the angle just set.
                    RotationGun();

                    if (IsShotAction)
                    {
                        IsPlayShotGun();
                    }
                    // Scroll down, comma, minus or PageDown lowers the cannon level; scroll up,
                    // period, equals or PageUp raises it. Both wrap around, and the if/else lets
                    // one frame change at most one step.
                    if (UI_Chat == null)
                    {
                        //普通的上下换炮
                        if (Input.GetAxis("Mouse ScrollWheel") < 0 ||
                            Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))
                        {
                            ChangGunCode(true);
                        }
                        else if (Input.GetAxis("Mouse ScrollWheel") > 0 ||
                            Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))
                        {
                            ChangGunCode(false);
                        }
                    }

                    //最大炮火
                    if (Input.GetKeyDown(KeyCode.Home))
                    {
                        // Home jumps to the highest level and End to level 0, without the switch
                        // sound that ChangGunCode plays. The second argument is true for a level
                        // whose nCannonShowNumList entry is 2. HandleHitFish uses the same test to
                        // choose between Trans_Net_2 and Trans_Net_3.
                        m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                        MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
                            m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                    }
                    //最小状态
                    else if (Input.GetKeyDown(KeyCode.End))
                    {
                        m_GameManager.MyGunLevel = (byte)0;
                        MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
                            m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                    }
                }
            }
        }

        /// <summary>
        /// 根据鼠标点击坐标转动炮台
        /// </summary>
        public void RotationGun()
        {
            // Turns the own cannon by arrow keys or mouse. It does nothing while the pointer is
            // over an object tagged paozuo (raycast from the UI camera within 100 units) or while
            // a fish is locked.
            Ray Ray_ = UICamera.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit Hit;
            if (Physics.Raycast(Ray_, out Hit, 100f) && Hit.transform.tag == "paozuo")
            {
                return;
            }

            if (MyPlayerGroup.FollowTargetFish == null)
            {
                // Arrow keys turn the cannon 40° per second. Unity reports the z angle in 0–360,
                // and a step is applied only if the result stays in 0–90 or 270–360; the -5 and
                // 365 margins let a step cross 0 in either direction. From 89.5°, a 0.67° step at
                // 60 fps would reach 90.17° and is refused, so the cannon stops just short of 90°.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    float a = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    a += Time.deltaTime * 40;
                    if ((a >= -5 && a <= 90.0f) || (a >= 270f && a <= 365f))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0f, 0f, a);
                    }
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    float a = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    a -= Time.deltaTime * 40;
                    if ((a >= -5 && a <= 90.0f) || (a >= 270f && a <= 365f))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0f, 0f, a);
                    }

                }
                else
                {
                    // Mouse aiming runs only when the pointer is inside the window and has moved
                    // since the last frame, so a resting mouse does not overwrite a keyboard turn.
                    NewMouseVect = Input.mousePosition;
                    if (NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width && NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height
                        && !NewMouseVect.Equals(OldMouseVect))
                    {
                        OldMouseVect = NewMouseVect;

                        Vector3 MouseTargetPos = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0f);
                        MouseDiretion = (MouseTargetPos - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, MouseTargetPos.z)).normalized;

                        // Vector3.Angle gives the unsigned angle to the right vector, 0 to 180,
                        // and subtracting 90 makes straight up zero. A target straight above the
                        // cannon gives 90 - 90 = 0°, one to the left 180 - 90 = 90°, and one to
                        // the right -90°.
                        float angle = Vector3.Angle(MouseDiretion, Vector3.right);
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0f, angle - 90f);
                    }
                }
            }
        }

        /// <summary>
        /// 炮火等级改变
        /// </summary>
        public void ChangGunCode(bool UpOrDown)
        {
            // Plays the switch sound, steps the level down (true) or up (false) with wraparound,
            // and tells the seat the new cannon value. With nCannonLevelValSize 5, down from 0
            // gives 4 and up from 4 gives 0. The level lives in GameManager_40000108.MyGunLevel,
            // which IsPlayShotGun also reads.
            PlayerChangGunCodeAudio();
            if (UpOrDown)
            {
                if (m_GameManager.MyGunLevel > 0)
                {
                    m_GameManager.MyGunLevel -= 1;
                }
                else
                {
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                }
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
                            m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
            }
            else
            {
                if (m_GameManager.MyGunLevel < m_GameManager.ConfigData.nCannonLevelValSize - 1)
                {
                    m_GameManager.MyGunLevel += 1;
                }
                else
                {
                    m_GameManager.MyGunLevel = 0;
                }
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
                            m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
            }
        }

        private void PlayerChangGunCodeAudio()
        {
            Audio_Gun.volume = GameSet.GameMusicVolume;
            Audio_Gun.PlayOneShot(SwitchSilo);
        }

        /// <summary>
        /// 播放射击动画
        /// </summary>
        public void IsPlayShotGun()
        {
            // Fires at most once per interval, and never during settlement or while the
            // fish-formation note is up. Update counts ShotGunIntervalTime down before this runs.
            if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan
                && !IsYuZhenNote
                && ShotGunIntervalTime <= 0f)
            {
                // When IsEnoughMoneyOnStart is false, firing is refused with a message box and
                // auto-shot is stopped. When it is true but the balance is below the current
                // cannon value, or the seat already has nBulletCountInSereen bullets, the frame
                // simply passes and the next frame tries again.
                if (m_GameManager.IsEnoughMoneyOnStart)
                {
                    if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel]
                        && MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                    {
                        // Bullet IDs run from 1 to 60001: once above 60000 the counter is zeroed
                        // and then incremented, so the ID after 60001 is 1.
                        if (GameManager_40000108.Instance.BulletIDControl > 60000)
                        {
                            GameManager_40000108.Instance.BulletIDControl = 0;
                        }
                        GameManager_40000108.Instance.BulletIDControl++;                       
                        // PowerFlag 1 selects the alternate shot sound.
                        if (MyPlayerGroup.PowerFlag == 1)
                        {
                            #region Audio Control

                            Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                            Audio_ShotAudio.PlayOneShot(AudioClip_Shot2);
                            #endregion
                        }
                        else
                        {
                            #region Audio Control

                            Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                            Audio_ShotAudio.PlayOneShot(AudioClip_Shot);
                            #endregion
                        }
                        // The bullet is spawned locally first, with the same ID, value and z angle
                        // that the message below carries.
                        MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2, GameManager_40000108.Instance.BulletIDControl,
                            m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
                            MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0);

                        // Sets the next-shot delay: 0.095 s with D held or speed mode on,
                        // otherwise 0.17 s, which is roughly 10.5 and 5.9 shots per second. With
                        // chat open the D key is ignored, and even speed mode falls back to 0.17
                        // s.
                        if (UI_Chat == null)
                        {
                            if (Input.GetKey(KeyCode.D) || isSpeed)
                            {
                                ShotGunIntervalTime = 0.095f;
                            }
                            else
                            {
                                ShotGunIntervalTime = 0.17f;
                            }
                        }
                        else
                        {
                            ShotGunIntervalTime = 0.17f;
                        }
                        CMD_C_UserShoot UserShootMsg = new CMD_C_UserShoot();
                        UserShootMsg.byCannonLevelIndex = m_GameManager.MyGunLevel;
                        UserShootMsg.dwBulletID = GameManager_40000108.Instance.BulletIDControl;

                        // The angle is sent in tenths of a degree, rounded into a short: 45.37°
                        // becomes 454, and the 0–360 range maps to 0–3600.
                        UserShootMsg.fAngle = (short)Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10f);
                        is_shot_bullet = true;
                        m_GameManager.SendGameData<CMD_C_UserShoot>(UserShootMsg, (int)GameMsgMainEnum.MSG_MAIN_GAME, (int)GameMsgSubEnum.MSG_GAME_User_Shoot);
                    }
                }
                else
                {
                    // The message quotes iClientLessMoneyTip as the minimum balance needed to
                    // shoot.
                    ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                    SetIsAutoShot(false);
                }
            }
        }

        /// <summary>
        /// 发送锁鱼
        /// </summary>
        public void Send_LockFish(bool isLock, uint fishID, Fish_40000108 lockFish)
        {
            // Updates the local lock target first (null when unlocking), then tells the server.
            // Locking also resets the fast-touch state of the input manager, which Start creates
            // through OptimizeInit.
            MyPlayerGroup.SetLockFish(lockFish);
            CMD_C_LockFish LockFishMsg = new CMD_C_LockFish();
            LockFishMsg.btLock = (byte)(isLock ? 1 : 0);
            LockFishMsg.dwFishID = fishID;
            if (isLock)
            {
                input_manager.ResetFastTouch();
            }
            m_GameManager.SendGameData<CMD_C_LockFish>(LockFishMsg, (int)GameMsgMainEnum.MSG_MAIN_GAME, (int)GameMsgSubEnum.MSG_GAME_Lock_Fish);
        }


        /// <summary>
        /// MSG_S_HitFish处理
        /// </summary>
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            // Applies one hit result from the server. It finds the seat, plays hit sounds for the
            // own seat, and looks the fish up in FishList by ID. Depending on the kind, it plays
            // the death with a chosen delay, plays special effects, or starts a follow-up kill. It
            // then credits the seat, shakes for shaking fish, handles the extra fish of kinds 99
            // and 23, flies coins, and shows a net when the fish is not on this client. Finally it
            // shows the score animation and, for big kinds, the reward effect; destroyTime starts
            // at 2 and several steps rewrite it.
            Fish_40000108 FishItem = null;

            int direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            // A chair that maps to no seat drops the whole message, with no money shown.
            if (direction < 0 || direction > 5)
            {
                return;
            }
            // Only hits by this client's own seat make sounds, and only when game volume is above
            // zero; kinds 10 and up also load a death sound.
            if (GameSet.GameMusicVolume > 0f && hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
            {
                Audio_HitAudio.volume = GameSet.GameMusicVolume;
                Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);

                StartCoroutine(GetFishAudioPathByFishKind(hitFishMsg.btFishKind));
            }
            Vector3 targetPos = PlayerGroups[direction].Trans_Center.position;

            List<MoneyPoint> moneyPointList = new List<MoneyPoint>();

            float destroyTime = 2;

            int movedDetectnum = UnityEngine.Random.Range(0, 2);
            for (int i = 0, len = FishList.Count; i < len; ++i)
            {
                if (FishList[i] == null)//有时在播放定身动画时客户端没收到一两条鱼的隐身消息而导致视觉上的主客户端继续显示问题
                    continue;

                if (FishList[i].FishData.dwFishID == hitFishMsg.dwFishID)
                {
                    FishItem = FishList[i];
                    switch (hitFishMsg.btFishKind)
                    {
                        case 23:
                            #region 定海神针
                            // Kind 23 takes its coin multiple from the configured base multiple
                            // (table index kind − 1) instead of dividing the score by the cannon
                            // value, while the number shown is still iFishScore.
                            int beilv_ = m_GameManager.ConfigData.fishTypeBaseMul[FishItem.FishData.btFishKind - 1].nBaseMultiple;

                            destroyTime = 2;
                            PlayDeadAnimation(FishItem, targetPos, hitFishMsg.iFishScore, beilv_, moneyPointList, ref destroyTime);
                            // A gem particle plays at the fish and is destroyed after 5 seconds.
                            GameObject prefishgemgobj = Instantiate(Dic_Assets_Particle["Particle_Gem"]) as GameObject;
                            prefishgemgobj.transform.parent = Parent_FirstUI;
                            prefishgemgobj.transform.position = FishItem.gameObject.transform.position;
                            prefishgemgobj.transform.localScale = Vector3.one;
                            Destroy(prefishgemgobj, 5f);

                            bool isyellothun = false;
                            // Also kills every fish of kind FishKindGroup1. destroyTime is still 2
                            // here because PlayDeadAnimation keeps a positive value, so they use
                            // 1.9 s.
                            DestroyRedFishs(hitFishMsg, targetPos, FishItem.GetFishLocalPosition(), moneyPointList, movedDetectnum, destroyTime - 0.1f, isyellothun);
                            #endregion
                            break;
                        case 24:
                        case 25:
                        case 26:
                            #region 全金屏特殊鱼                                
                            // Kinds 24–26 use score ÷ cannon value as the multiple, for example
                            // 3000 ÷ 100 = 30, and are removed after 2.5 s with a gem effect.
                            destroyTime = 2.5f;
                            int beilv__ = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
                            PlayDeadAnimation(FishItem, targetPos, hitFishMsg.iFishScore, beilv__, moneyPointList, ref destroyTime);

                            CMD_S_FishTrace prefishtemp_ = new CMD_S_FishTrace();
                            prefishtemp_.btFishKind = hitFishMsg.FishKindGroup1;
                            GameObject prefish_gameObj_ = Instantiate(Dic_Assets_Particle["Particle_Gem"]) as GameObject;
                            prefish_gameObj_.transform.parent = Parent_FirstUI;
                            prefish_gameObj_.transform.position = FishItem.gameObject.transform.position;
                            prefish_gameObj_.transform.localScale = Vector3.one;
                            Destroy(prefish_gameObj_, 5f);
                            #endregion
                            break;
                        case 27:
                            #region 大四喜
                            // Kind 27 dies almost at once (0.2 s). After the same 0.2 s,
                            // DaSiHaiDan shows a dead-looking fish of kind FishKindGroup1 in its
                            // place.
                            destroyTime = 0.2f;
                            int beilv___ = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
                            PlayDeadAnimation(FishItem, targetPos, hitFishMsg.iFishScore, beilv___, moneyPointList, ref destroyTime);
                            CMD_S_FishTrace specFishTemp = new CMD_S_FishTrace();
                            specFishTemp.btFishKind = hitFishMsg.FishKindGroup1;
                            StartCoroutine(DaSiHaiDan(specFishTemp, FishItem.GetFishLocalPosition(), destroyTime));
                            #endregion
                            break;
                        case 21://定身红鱼
                        case 22://百发百中
                            #region 鱼本身死者  
                            // Kinds 21 and 22 show nothing themselves here. The client collects
                            // nearby fish, reports them to the server, and returns early, skipping
                            // money, shake, coins, net and score animation. Kind 21 takes fish of
                            // kind 10 or lower within 500 units; kind 22 takes fish of kind 15 or
                            // lower within 650 units. Kind 21 fish are never included.
                            int AroundKey = 10;
                            float fangaoDis = 500;
                            if (hitFishMsg.btFishKind == 22)
                            {
                                fangaoDis = 650f;
                                AroundKey = 15;
                            }
                            List<uint> AroundFishIDList = new List<uint>();//百发百中的话需要要杀死一定范围的鱼,定身的话只需要隐身一定范围内的包括自身就可以了
                            CMD_C_PartBombKilledList SendSyncDisappearMsg = new CMD_C_PartBombKilledList();
                            SendSyncDisappearMsg.dwBombFishID = FishItem.FishData.dwFishID;
                            foreach (Fish_40000108 item in FishList)
                            {
                                if (item && item.FishData.btFishKind != 21 && item.FishData.btFishKind <= AroundKey &&
                             Vector3.Distance(item.transform.localPosition, FishItem.transform.localPosition) < fangaoDis)
                                {
                                    AroundFishIDList.Add(item.FishData.dwFishID);
                                }
                            }
                            // Message layout: the struct bytes followed by 4 bytes per fish ID in
                            // machine byte order (BitConverter). Three IDs add 12 bytes, and
                            // nListCount is then 3.
                            SendSyncDisappearMsg.nListCount = (System.Int16)AroundFishIDList.Count;
                            //转换成数组发送
                            byte[] FishIDList = new byte[AroundFishIDList.Count * 4];
                            int indexTemp = 0;
                            foreach (uint element in AroundFishIDList)
                            {
                                byte[] dataArray = BitConverter.GetBytes(element);
                                Array.Copy(dataArray, 0, FishIDList, indexTemp * 4, 4);
                                indexTemp++;
                            }
                            byte[] buffer = DataParse.StructToBytes(SendSyncDisappearMsg);
                            byte[] sendBuffer = new byte[buffer.Length + FishIDList.Length];
                            //拼接成发送需要的字节数组
                            Array.Copy(buffer, 0, sendBuffer, 0, buffer.Length);
                            Array.Copy(FishIDList, 0, sendBuffer, buffer.Length, FishIDList.Length);
                            m_GameManager.SendGameData(sendBuffer, (int)GameMsgMainEnum.MSG_MAIN_GAME, (int)GameMsgSubEnum.MSG_GAME_Finish_Fish);
                            return;
                            #endregion
                        case 99://大三元
                            #region 剑阵死亡
                            // Kind 99 removes the main fish after 1 s and plays a sword effect, or
                            // a gem effect when FishKindGroup1 is 22; its other fish are handled
                            // further down.
                            destroyTime = 1f;
                            int beilv____ = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
                            PlayDeadAnimation(FishItem, targetPos, hitFishMsg.iFishScore, beilv____, moneyPointList, ref destroyTime);

                            string prefish_track = "Particle_Sword";
                            if (hitFishMsg.FishKindGroup1 == 22)
                            {
                                prefish_track = "Particle_Gem";
                            }

                            GameObject prefish_gameObj = Instantiate(Dic_Assets_Particle[prefish_track]) as GameObject;
                            prefish_gameObj.transform.parent = Parent_FirstUI;
                            prefish_gameObj.transform.position = FishItem.gameObject.transform.position;
                            prefish_gameObj.transform.localScale = Vector3.one;
                            Destroy(prefish_gameObj, 5f);
                            #endregion
                            break;
                        default:
                            // Ordinary fish keep destroyTime 2, and kinds 18–20 get 2.5. The
                            // multiple is score ÷ cannon value at the level used for the shot.
                            if (hitFishMsg.btFishKind == 18 || hitFishMsg.btFishKind == 19 || hitFishMsg.btFishKind == 20)
                            {
                                destroyTime = 2.5f;
                            }

                            int beilv = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
                            PlayDeadAnimation(FishItem, targetPos, hitFishMsg.iFishScore, beilv, moneyPointList, ref destroyTime);
                            break;
                    }
                    break;
                }
            }

            // The seat's balance changes only if its object is active; the score animation below
            // runs either way.
            if (PlayerGroups[direction].gameObject.activeInHierarchy)
                PlayerGroups[direction].ChangeMoney(hitFishMsg.iFishScore);

            #region 鱼摇动:
            // Fish flagged IsShake shake the camera; kinds 21 and 22 never get here because of
            // their early return.
            if (FishItem != null && FishItem.IsShake)
            {
                ShakeControl.Shake();
            }
            #endregion

            // Kind 99 also kills each listed sub-fish. If the main fish is not on this client, the
            // screen shakes and sub-fish get 3 s; otherwise they get 2 s. This value also sets the
            // delay of the reward effect at the end.
            if (hitFishMsg.btFishKind == 99)
            {
                #region Three Sizp Yuan
                //Center of net
                Vector3 netCenterPos;
                if (FishItem == null)
                {
                    ShakeControl.Shake();
                    netCenterPos = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);

                    destroyTime = 3f;
                }
                else
                {
                    destroyTime = 2f;
                    netCenterPos = FishItem.GetFishLocalPosition();
                }
                // The list is copied for each sub-fish, so changes to FishList during the loop
                // leave the iteration intact. A matching fish starts waitorforkillfish with a 1 s
                // delay. A sub-fish with no fish on screen instead has the FishByteDataList
                // entries that carry its ID removed, so it never appears.
                foreach (HitSubFishItem item in hitFishItemList)
                {
                    List<Fish_40000108> tempFishList = new List<Fish_40000108>(FishList);
                    bool IsFindValue = false;
                    foreach (Fish_40000108 fishItemTemp in tempFishList)
                    {
                        if (fishItemTemp != null)
                        {
                            if (item.dwFishID == fishItemTemp.FishData.dwFishID)
                            {
                                IsFindValue = true;
                                StartCoroutine(waitorforkillfish(fishItemTemp, targetPos, hitFishMsg.byCannonLevelIndex, destroyTime, 1));

                            }
                        }
                    }
                    if (!IsFindValue)
                    {
                        for (int ts = 0; ts < GameManager_40000108.Instance.FishByteDataList.Count; ++ts)
                        {
                            GameManager_40000108.FishDataS tempFish = GameManager_40000108.Instance.FishByteDataList[ts];
                            if (tempFish.tempMsg.dwFishID == item.dwFishID)
                            {
                                GameManager_40000108.Instance.FishByteDataList.Remove(GameManager_40000108.Instance.FishByteDataList[ts]);
                            }

                        }
                    }
                }
                #endregion
            }
            else if (hitFishMsg.btFishKind == 23 && FishItem == null)
            {
                #region 定海神针
                //Center of net
                Vector3 netCenterPos = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);

                // Kind 23 whose fish is not on this client still kills every fish of kind
                // FishKindGroup1, centred on the capture-net point, with a 2 s delay.
                destroyTime = 2f;
                bool ischangefish = true;
                DestroyRedFishs(hitFishMsg, targetPos, netCenterPos, moneyPointList, movedDetectnum, destroyTime, ischangefish);

                #endregion
            }

            //Money tip delay
            if (moneyPointList.Count > 0)
            {
                // A zero delay is raised to 2 s. Coins fly only when the main fish was found here,
                // even if other fish added points to the list.
                if (destroyTime == 0f)
                {
                    destroyTime = 2f;
                }
                if (FishItem != null)
                {
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, destroyTime - 0.1f, FishItem.FishData.btFishKind));
                }
            }

            #region net:控制Net的创建和显示
            // When the hit fish is not on this client, a net is spawned at the capture point for
            // 0.75 s: Trans_Net_2 for levels whose show number is 2, otherwise Trans_Net_3.
            // FishByteDataList data for that fish ID is dropped.
            if (FishItem == null)
            {
                Transform Obj_Net;
                if (m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] == 2)
                {
                    Obj_Net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_Net_2);
                }
                else
                {
                    Obj_Net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_Net_3);
                }
                Obj_Net.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400f, false);
                Obj_Net.localScale = Vector3.one;
                GamePoolManager_40000108.Instance.NetSpawnPool.Despawn(Obj_Net, 0.75F);
                for (int i = 0; i < GameManager_40000108.Instance.FishByteDataList.Count; i++)
                {
                    GameManager_40000108.FishDataS tempFish = GameManager_40000108.Instance.FishByteDataList[i];
                    if (tempFish.tempMsg.dwFishID == hitFishMsg.dwFishID)
                    {
                        GameManager_40000108.Instance.FishByteDataList.Remove(GameManager_40000108.Instance.FishByteDataList[i]);
                    }
                }
            }
            #endregion

            // Score ÷ cannon value again, for example 3000 ÷ 100 = 30, passed with a flag that is
            // true for the top-row seats 3–5.
            int moneyNum = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
            PlayerGroups[direction].AddMoneyAnimation(hitFishMsg.iFishScore, moneyNum, (direction > 2));

            // Kinds 17 and above, except 27, get the full-screen reward effect after destroyTime.
            if (hitFishMsg.btFishKind >= 17 && hitFishMsg.btFishKind != 27)
            {
                StartCoroutine(ShowMoneyRewardEffect(direction, hitFishMsg.iFishScore, destroyTime));
            }

        }

        /// <summary>
        /// 播放鱼死亡的动画
        /// </summary>
        private IEnumerator waitorforkillfish(Fish_40000108 fish_List, Vector3 targetPos, byte byCannonLevelIndex, float fishDeadTime, float timeswait)
        {
            // Kills one sub-fish after timeswait seconds. Its money is computed locally as the
            // base multiple of its kind × the cannon value at the shot's level, for example 20 ×
            // 100 = 2000. Coins start after the delay that PlayDeadAnimation leaves in
            // fishDeadTime.
            yield return new WaitForSeconds(timeswait);

            int fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[fish_List.FishData.btFishKind - 1].nBaseMultiple;
            int totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[byCannonLevelIndex];
            List<MoneyPoint> moneyPointList_ = new List<MoneyPoint>();
            PlayDeadAnimation(fish_List, targetPos, totalMoney, fishBeiLv, moneyPointList_, ref fishDeadTime);
            float fishDeadTime_ = fishDeadTime;
            StartCoroutine(CreateMoneyGameObjectList(moneyPointList_, fishDeadTime_, fish_List.FishData.btFishKind));
        }
        /// <summary>
        /// 全屏奖励的特效
        /// </summary>        
        private IEnumerator ShowMoneyRewardEffect(int direction, int iFishScore, float times)
        {
            // Waits until the fish's death delay has passed before playing the big-win sound and
            // effect.
            yield return new WaitForSeconds(times);
            #region Audio Control

            Audio_BigEffect.volume = GameSet.GameMusicVolume;
            Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);

            #endregion
            PlayerGroups[direction].ShowMoneyRewardEffect(iFishScore, false);
        }

        /// <summary>
        /// 播放大四海胆的动画
        /// </summary>
        private IEnumerator DaSiHaiDan(CMD_S_FishTrace newFishData, Vector3 Vect, float waitimer)
        {
            // After waitimer seconds, builds a display-only fish of newFishData's kind at Vect. It
            // is neither moved nor added to FishList, shows its dead sprite, and is destroyed
            // after 2.5 s.
            yield return new WaitForSeconds(waitimer);
            List<FishPoint> Fish_Poin = new List<FishPoint>();

            Fish_Poin.Add(new FishPoint() { MovePoint = Vect });

            GameObject FishGone = CreateFish(newFishData, Fish_Poin, 215, false, false);

            Fish_40000108 FishGone_fish = FishGone.GetComponent<Fish_40000108>();
            if (FishGone_fish)
            {
                FishGone_fish.UISprite_Fishs[0].enabled = false;
                FishGone_fish.UISprite_FishDead.gameObject.SetActive(true);
            }
            Destroy(FishGone, 2.5f);
        }
        /// <summary>
        /// 播放鱼死亡的声音
        /// </summary>
        /// <param name="fishKind"></param>
        public IEnumerator GetFishAudioPathByFishKind(byte fishKind)
        {
            // Loads and plays a death sound for kinds 10 and above, chosen at random from Fish0 to
            // Fish11 (Random.Range(0, 12) excludes 12). The AudioAssets field works as a lock:
            // while another call is loading, this one polls every 0.1 s and starts its own
            // download only after the other has cleared the field.
            string deadFishAudioPath = string.Empty;
            if (fishKind >= 10)
            {
                deadFishAudioPath = "Fish" + UnityEngine.Random.Range(0, 12);
            }
            if (!string.IsNullOrEmpty(deadFishAudioPath))
            {
                if (AudioAssets != null)
                {
                    while (true)
                    {
                        yield return new WaitForSeconds(0.1f);
                        if (AudioAssets == null)
                        {
                            break;
                        }
                    }
                }

                AudioClip audioClip_Fish = null;
                AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Dead/" + deadFishAudioPath + ".u3d"));
                yield return AudioAssets;

                audioClip_Fish = AudioAssets.assetBundle.mainAsset as AudioClip;
                AudioAssets.assetBundle.Unload(false);
                AudioAssets = null;
                if (audioClip_Fish != null)
                {
                    // The clip plays on the first idle source in Audio_DeadFishs; if all of them
                    // are busy, the sound is dropped.
                    for (int i = 0; i < Audio_DeadFishs.Length; i++)
                    {
                        if (!Audio_DeadFishs[i].isPlaying)
                        {
                            if (audioClip_Fish)
                            {
                                Audio_DeadFishs[i].volume = GameSet.GameMusicVolume;
                                Audio_DeadFishs[i].PlayOneShot(audioClip_Fish);
                            }
                            break;
                        }
                    }

                }

            }
        }

        #region 特殊鱼

        /// <summary>
        /// 播放三元
        /// </summary>
        private void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 targetPos, Vector3 fishLocalPos,
            List<MoneyPoint> moneyPointList, int effectType, float effectTime, bool isYellowThunder)
        {
            // Kills every fish whose kind equals the hit's FishKindGroup1. Visible fish play a
            // death with money of base multiple × cannon value at the shot's level (for example 8
            // × 50 = 400) and use effectTime as the delay. Hidden fish are destroyed at once. A
            // copy of FishList is iterated because DestroyFish removes from the list.
            List<Fish_40000108> tempFishList = new List<Fish_40000108>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                Fish_40000108 tempFish = tempFishList[i];
                if (tempFish.FishData.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    // Disabling the Fish_40000108 component stops its per-frame callbacks at once,
                    // before the death plays.
                    tempFish.enabled = false;
                    if (tempFish.IsCanSeen)
                    {
                        int totalMoney = 0;
                        int fishBeiLv = 0;
                        fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;

                        totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        PlayDeadAnimation(tempFish, targetPos, totalMoney, fishBeiLv, moneyPointList, ref effectTime);
                    }
                    else
                    {
                        DestroyFish(tempFish, 0f);
                    }
                }

            }
            // Matching data in FishByteDataList is removed too; i-- keeps the next entry from
            // being skipped after a removal.
            for (int i = 0; i < GameManager_40000108.Instance.FishByteDataList.Count; i++)
            {
                GameManager_40000108.FishDataS tempFish = GameManager_40000108.Instance.FishByteDataList[i];
                if (tempFish.tempMsg.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    GameManager_40000108.Instance.FishByteDataList.Remove(GameManager_40000108.Instance.FishByteDataList[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// 杀死一定范围的鱼
        /// </summary>
        private IEnumerator DestroyBombFishs(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList,
            Vector3 targetPos, Vector3 fishLocalPos,
            List<MoneyPoint> moneyPointList, int effectType, float effectTime)
        {
            yield return new WaitForSeconds(0.02f);

            GameObject swordObj = Instantiate(Dic_Assets_Particle["Particle_Tooth"]) as GameObject;
            swordObj.transform.parent = Parent_FirstUI;
            swordObj.transform.position = Vector3.zero;
            swordObj.transform.localScale = Vector3.one;
            Destroy(swordObj, 5f);

            //播放超出范围的鱼死亡动画
            List<Fish_40000108> tempFishList = new List<Fish_40000108>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                Fish_40000108 tempFish = tempFishList[i];
                if (tempFish.IsCanSeen)
                {
                    bool hasValue = false;
                    int tempBeilv = 0;
                    for (int j = 0; j < hitFishItemList.Count; j++)
                    {
                        if (hitFishItemList[j].dwFishID == tempFish.FishData.dwFishID)
                        {
                            hasValue = true;
                            tempBeilv = (int)(hitFishItemList[j].iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);

                            if (tempFish.FishData.btFishKind == 22)
                            {
                                CMD_S_FishTrace specFishTemp = new CMD_S_FishTrace();
                                specFishTemp.btFishKind = tempFish.FishData.FishKindGroup1;
                                StartCoroutine(DaSiHaiDan(specFishTemp, tempFish.GetFishLocalPosition(), 0.2f));

                                float timerHD = 0.2f;
                                PlayDeadAnimation(tempFish, targetPos, hitFishItemList[j].iFishScore, tempBeilv, moneyPointList, ref timerHD);
                            }
                            else
                            {
                                PlayDeadAnimation(tempFish, targetPos, hitFishItemList[j].iFishScore, tempBeilv, moneyPointList, ref effectTime);
                            }
                        }
                    }
                    if (!hasValue)
                    {
                        int totalMoney = 0;
                        int fishBeiLv = 0;
                        if (tempFish.FishData.btFishKind == 21 || tempFish.FishData.btFishKind == 22)
                        {
                            fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.FishKindGroup1 - 1].nBaseMultiple;
                            totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }
                        else
                        {
                            fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
                            totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }
                        if (tempFish.FishData.btFishKind == 22)
                        {
                            CMD_S_FishTrace specFishTemp = new CMD_S_FishTrace();
                            specFishTemp.btFishKind = tempFish.FishData.FishKindGroup1;
                            StartCoroutine(DaSiHaiDan(specFishTemp, tempFish.GetFishLocalPosition(), 0.2f));
                            float timerHD = 0.2f;
                            PlayDeadAnimation(tempFish, targetPos, totalMoney, fishBeiLv, moneyPointList, ref timerHD);
                        }
                        else
                        {
                            PlayDeadAnimation(tempFish, targetPos, totalMoney, fishBeiLv, moneyPointList, ref effectTime);
                        }

                    }
                }
                else
                {
                    //隐身了的没有死掉的鱼
                    DestroyFish(tempFish, 0f);
                }
            }
            m_GameManager.FishByteDataList.Clear();
            m_GameManager.SpecailFishByteDataList.Clear();
            FishList.Clear();

            WuKon_Num = 0;
        }
        #endregion

        /// <summary>
        /// 添加死亡鱼的表现形式
        /// </summary>
        /// <param name="fishItem"></param>
        private void AddFishDeadAnimation(Fish_40000108 fishItem, bool isGroupFish)
        {
            //Add Dead Animation
            if (fishItem.UISprite_FishDead != null)
            {
                // Only fish that have a dead sprite change: their living sprites are hidden and
                // the dead sprite is shown.
                foreach (UISprite item in fishItem.UISprite_Fishs)
                {
                    if (item)
                    {
                        item.enabled = false;
                    }
                }
                fishItem.UISprite_FishDead.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 鱼死亡处理
        /// </summary>
        private void PlayDeadAnimation(Fish_40000108 fishItem, Vector3 targetPos, int totalMoney,
            int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
        {
            // Plays one fish's death. It raises the fish to depth 2350, above the range
            // GetFishLayer hands out, and its group parts to 2380. It shows a money number if
            // totalMoney > 0, adds a coin point if beiLv > 0, and schedules destruction. A
            // destroyed or null fish is skipped.
            if (!fishItem || !fishItem.transform) return;
            //死亡层级增加
            fishItem.SetFishDepth(2350);
            //Add Dead Animation
            AddFishDeadAnimation(fishItem, false);

            if (!fishItem.transform.parent.Equals(Parent_Fish))
                fishItem.transform.parent = Parent_Fish;

            // Group parts are enabled only for the depth change and disabled again, then switched
            // to their dead sprite. GroupFish2s starts at 1 because CreateFish leaves slot 0
            // empty.
            if (fishItem.GroupFish1 != null)
            {
                Fish_40000108 fishGroup1_Fish = fishItem.GroupFish1.GetComponent<Fish_40000108>();
                fishGroup1_Fish.enabled = true;
                fishGroup1_Fish.SetFishDepth(2380);
                fishGroup1_Fish.enabled = false;

                AddFishDeadAnimation(fishGroup1_Fish, true);

                for (int i = 1; i < fishItem.GroupFish2s.Length; i++)
                {
                    if (fishItem.GroupFish2s[i])
                    {
                        Fish_40000108 fishGroup1_Fish2 = fishItem.GroupFish2s[i].GetComponent<Fish_40000108>();
                        if (fishGroup1_Fish2)
                        {
                            fishGroup1_Fish2.enabled = true;
                            fishGroup1_Fish2.SetFishDepth(2380);
                            fishGroup1_Fish2.enabled = false;

                            AddFishDeadAnimation(fishGroup1_Fish2, true);
                        }
                    }
                }
            }

            // The fish's own animation clip is queued to play after whatever is already playing.
            if (fishItem.gameObject.animation != null)
            {
                fishItem.gameObject.animation.PlayQueued(fishItem.gameObject.animation.clip.name);
            }


            #region Money Number
            if (totalMoney > 0)
            {
                Transform Trans_MoneyNum = GamePoolManager_40000108.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_MoneyNum);

                Vector3 localPos = fishItem.GetFishLocalPosition();
                Trans_MoneyNum.localPosition = new Vector3(localPos.x, localPos.y, -1100f);
                // The money number's scale grows with kind: up to 6 is 0.45, up to 10 is 0.6, up
                // to 14 is 0.8, and larger kinds are 1. It sits at z -1100 in front of the fish
                // and returns to the pool when its clip ends.
                if (fishItem.FishData.btFishKind <= 6)
                {
                    Trans_MoneyNum.localScale = Vector3.one * 0.45f;
                }
                else if (fishItem.FishData.btFishKind <= 10)
                {
                    Trans_MoneyNum.localScale = Vector3.one * 0.6f;
                }
                else if (fishItem.FishData.btFishKind <= 14)
                {
                    Trans_MoneyNum.localScale = Vector3.one * 0.8f;
                }
                else
                {
                    Trans_MoneyNum.localScale = Vector3.one;
                }

                Trans_MoneyNum.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();
                Trans_MoneyNum.animation.PlayQueued(Trans_MoneyNum.animation.clip.name);
                GamePoolManager_40000108.Instance.GoldNumSpawnPool.Despawn(Trans_MoneyNum, Trans_MoneyNum.animation.clip.length);
            }
            #endregion
            #region MoneyPoint

            // The coin point records where coins start and which seat they fly to;
            // CreateMoneyGameObjectList uses beiLv to decide how many coins.
            if (beiLv > 0)
            {
                MoneyPoint moneyPoint = new MoneyPoint();
                moneyPoint.FishPos = fishItem.GetFishLocalPosition();
                moneyPoint.TargetPos = targetPos;
                moneyPoint.FishBeilv = beiLv;
                moneyPointList.Add(moneyPoint);
            }
            #endregion

            // A positive destroyTime from the caller is used as is. Otherwise the delay becomes
            // the animation clip length plus 0.3 s, or 1.5 s without animation, and is written
            // back through ref so the caller can time its coins by it: a 1.2 s clip gives 1.5 s.
            if (destroyTime > 0f)
            {
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;
            }
            else
            {
                //非特殊死鱼：
                if (fishItem.gameObject.animation != null)
                {
                    destroyTime = fishItem.gameObject.animation.clip.length + 0.3f;
                }
                else
                {
                    destroyTime = 1.5f;
                }
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;

            }




        }

        /// <summary>
        /// 鱼死亡
        /// </summary>
        /// <param name="fishItem"></param>
        public void DestroyFish(Fish_40000108 fishItem, float time)
        {
            // Marks the fish dead and still, removes it from FishList, and unlocks it if it was
            // this seat's lock target. With time 0 it is destroyed at the end of the frame,
            // otherwise after time seconds. Until then it stays visible but is no longer found by
            // searches over FishList.
            fishItem.IsCanMove = false;

            fishItem.FishStopID = 0;
            fishItem.IsDead = true;

            FishList.Remove(fishItem);

            if (fishItem.Equals(Instance.MyPlayerGroup.FollowTargetFish))
                Instance.Send_LockFish(false, fishItem.FishData.dwFishID, null);


            if (time > 0f)
            {
                Destroy(fishItem.gameObject, time);                
            }
            else
            {
                Destroy(fishItem.gameObject);
            }

        }

        /// <summary>
        /// create the golds flying back to player's moneyvessel
        /// </summary>
        private IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime, int FishID)
        {
            // After waitTime, spawns coins for each point and sends them toward the seat; FishID
            // receives the fish kind. Below 10, the multiple itself is the coin count, using small
            // coins. At 10 and above, a per-kind count of large coins is used, with 12 for kinds
            // not listed; kind 23 keeps its multiple as the count.
            yield return new WaitForSeconds(waitTime);

            for (int i = 0; i < moneyPointList.Count; i++)
            {
                MoneyPoint moneyPoint = moneyPointList[i];

                //Effective Count
                int moneyNum = moneyPoint.FishBeilv;
                if (moneyNum >= 10)
                {
                    moneyNum = 3;
                    switch (FishID)
                    {
                        case 10://虾
                            moneyNum = 2;
                            break;
                        case 11://青蛙王子
                        case 12://蝌蚪
                            moneyNum = 3;
                            break;
                        case 13://小鲨鱼
                            moneyNum = 4;
                            break;
                        case 14://珊瑚
                        case 15://章鱼
                            moneyNum = 5;
                            break;
                        case 16://围剿鱼
                            moneyNum = 6;
                            break;
                        case 17://黄金三元
                            moneyNum = 7;
                            break;
                        case 19://陷阱鱼
                        case 20://万箭穿心
                        case 26://新年对话框
                            moneyNum = 11;
                            break;
                        case 23://定海神针
                            moneyNum = moneyPoint.FishBeilv;
                            break;
                        case 24://年年有鱼
                            moneyNum = 9;
                            break;
                        case 18://镇海神针
                        case 25://五福临门
                            moneyNum = 10;
                            break;
                        default:
                            moneyNum = 12;//带电鱼
                            break;
                    }
                }

                // Coins are spread along (1, 0.3, 1) around the fish and centred by subtracting
                // half the row length. Four small coins at 50 spacing sit at -100, -50, 0 and 50;
                // three large ones at 70 spacing sit at -105, -35 and 35.
                Vector3 newDirect = new Vector3(1f, 0.3f, 1f);
                for (int j = 0; j < moneyNum; j++)
                {

                    int distance = 0;
                    Transform moneyTrans;
                    if (moneyPoint.FishBeilv >= 10)
                    {
                        moneyTrans = GamePoolManager_40000108.Instance.Money5Assets;
                        distance = 70 * j - moneyNum * 70 / 2;
                    }
                    else
                    {
                        moneyTrans = GamePoolManager_40000108.Instance.Money1Assets;
                        distance = 50 * j - moneyNum * 50 / 2;
                    }

                    Transform moneyGoTrans = GamePoolManager_40000108.Instance.GoldSpawnPool.Spawn(moneyTrans);
                    moneyGoTrans.localScale = Vector3.one;
                    moneyGoTrans.localPosition = (newDirect * distance) + moneyPoint.FishPos;
                    // Each coin flies to the seat's x and y but keeps its own z.
                    moneyGoTrans.GetComponent<MoneyGold_40000108>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));

                }

            }
        }

        /// <summary>
        /// 播放鱼类被网住时出现的粒子效果和死鱼时的泡泡效果动画
        /// </summary>
        private void PlaySplitAnimation(Fish_40000108 fishItem, int effectType)
        {
            GameObject objAni;
            if (effectType == 0)
            {
                objAni = Instantiate(Dic_Assets_Particle["Particle_PopoBlue"]) as GameObject;
            }
            else
            {
                objAni = Instantiate(Dic_Assets_Particle["Particle_PopoGreen"]) as GameObject;
            }
            objAni.transform.parent = Parent_FirstUI;
            objAni.transform.localScale = Vector3.one;
            objAni.transform.position = fishItem.gameObject.transform.position;
            Destroy(objAni, 5f);
        }

        /// <summary>
        /// 播放闪电
        /// </summary>
        private void PlayThunder(Vector3 sourceVect, Vector3 targetVect, int randInt, float effectTime, bool isYellow)
        {
            Vector3 dVect = (targetVect - sourceVect);

            Transform Trans_Thunder;
            if (isYellow)
            {
                Trans_Thunder = GamePoolManager_40000108.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_ThunderYellow);
            }
            else
            {
                if (randInt == 0)
                {
                    Trans_Thunder = GamePoolManager_40000108.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_ThunderBlue);
                }
                else
                {
                    Trans_Thunder = GamePoolManager_40000108.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_ThunderPink);
                }
            }
            Trans_Thunder.localScale = Vector3.one;
            Trans_Thunder.localPosition = sourceVect;
            float angle = Vector3.Angle(dVect, Vector3.right);
            float fixAngle = (targetVect.y > sourceVect.y) ? angle : -angle;
            Trans_Thunder.localEulerAngles = new Vector3(0f, 0f, fixAngle);

            EffectThunder_40000108 effectThunder = Trans_Thunder.GetComponent<EffectThunder_40000108>();
            effectThunder.StartEffect((int)dVect.magnitude, effectTime);
        }
        #region 切换场景
        //场景切换结束
        private void InvokeChangeSceneEnd()
        {
            // Runs one second after the transition bar finishes. It switches the state to fish
            // formation and makes the image loaded by ChangeSence the foreground texture. It also
            // clears the stop effect, destroys every fish (unlocking a locked one), rerolls the
            // music, starts m_GameManager.LoadFishXml and frees unused assets.
            m_GameManager.CurrentGameState = GameState.GameState_FishZhen;
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
            BackgroundSlider.thumb.gameObject.SetActive(false);

            FishStopID = 0;
            FishStopTime = 0f;
            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }
            // A copy is iterated because DestroyFish removes each fish from FishList.
            List<Fish_40000108> fishListTemp = new List<Fish_40000108>(FishList);
            for (int i = 0; i < fishListTemp.Count; i++)
            {
                DestroyFish(fishListTemp[i], 0f);
            }
            FishList.Clear();

            WuKon_Num = 0;
            DeadRedFishList.Clear();

            StartCoroutine(PlayBackgroundMusic());

            StartCoroutine(m_GameManager.LoadFishXml());
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        public IEnumerator ChangeSence(int imgIndex)
        {
            // Starts a scene change, and Update drains the slider over the 4 s set here. The new
            // background goes into the slider's background widget, with the value set to 1 and the
            // thumb tween stopped, so the foreground shrinks to reveal it as the value falls. Then
            // the wave sound plays.
            ChangeSceneTime = 4f;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return assets;
            if (assets != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = assets.assetBundle.mainAsset as Texture;

                BackgroundSlider.thumb.gameObject.SetActive(true);
                BackgroundSlider.value = 1;
                BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
                assets.assetBundle.Unload(false);
            }
            //wave transaudio
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/Wave.u3d"));
            yield return assets;
            if (assets != null)
            {
                AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
                Audio_Wave.volume = GameSet.GameMusicVolume;
                Audio_Wave.PlayOneShot(audioClip);
                assets.assetBundle.Unload(false);
            }
        }

        //Change Scene Background image
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            // Loads a background image by name into the slider's background widget. BGAssets acts
            // as the busy flag: a call during a download returns at once, and the flag is cleared
            // when the download is done.
            if (BGAssets != null)
                yield break;
            BGAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return BGAssets;
            if (BGAssets != null && BGAssets.assetBundle != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = BGAssets.assetBundle.Load("Backgroud_" + imgIndex) as Texture;
                BGAssets.assetBundle.Unload(false);
            }
            BGAssets = null;
        }
        #endregion

        #region 鱼的创建

        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID)
        {
            // Spawns fish in rings for a formation, taking IDs from FishID ring after ring. Each
            // fish's path runs from the centre to a point 10 units out; one ring is
            // built per frame, and a ring with no fish is skipped.
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            FishPoint fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            // nSpead is given in hundredths, so 250 becomes a speed of 2.5.
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = new Vector3(-1, 0f, 0f);

                // Fish are spaced evenly, so 8 per ring gives 45°. The start vector (-1, 0) is
                // rotated counter-clockwise by angle × j; with 4 fish the directions are (-1, 0),
                // (0, -1), (1, 0) and (0, 1).
                float angle = 360f / msg.nFishCountEveryCircle;
                for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                {
                    List<FishPoint> fishPointList = new List<FishPoint>();
                    fishPointList.Add(fishPoint0);
                    float degAngle = angle * j * Mathf.Deg2Rad;
                    float sinDegAngle = Mathf.Sin(degAngle);
                    float cosDegAngle = Mathf.Cos(degAngle);
                    Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                    Vector3 newPoint = newDirect * 10f + centerPoint;
                    FishPoint fishPoint1 = new FishPoint();
                    fishPoint1.MovePoint = newPoint;
                    fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                    fishPointList.Add(fishPoint1);

                    //生成鱼
                    CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                    fishData.dwFishID = FishID[i * msg.nFishCountEveryCircle + j];
                    fishData.btFishKind = msg.btFishKind;
                    fishData.FishKindGroup1 = 0;
                    fishData.FishKindGroup2 = 0;
                    fishData.FishKindGroup3 = 0;
                    fishData.FishKindGroup4 = 0;
                    fishData.nInitCount = 2;
                    CreateFish(fishData, fishPointList, depth, true, true);
                }
                yield return null;
            }
        }

        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            // If the fish named by dwFishID is in DeadRedFishList, waits in 0.1 s steps. The loop
            // condition tests the redFish found before it, so once found, the wait lasts the full
            // 21 steps, about 2.1 s.
            Fish_40000108 redFish = DeadRedFishList.Find((item) =>
            {
                return item.FishData.dwFishID == msg.dwFishID;
            });
            int tempCount = 0;
            while (redFish != null)
            {
                if (tempCount > 20)
                {
                    //超过一定次数后强制不等待
                    break;
                }
                tempCount++;
                yield return new WaitForSeconds(0.1f);
            }
            // Remove does nothing when the fish was not in the list.
            DeadRedFishList.Remove(redFish);

            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            float waitTime = 2f;

            // Pause between rings: 1.2 s for kinds up to 4, 1.5 s for kinds 5–8, and 2 s
            // otherwise.
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }
            #region New add code here

            //如果是百发百中的话需要找到相应的鱼来继续新生成的鱼
            for (int i = 0; i < FishList.Count; i++)
            {
                // If the source fish is still alive here, the rings start from its local position
                // instead of the message's screen point; with several matches the last one wins.
                if (FishList[i].FishData.dwFishID == msg.dwFishID)
                {
                    UnityEngine.Debug.LogError(" 查找到了这条百发百中的鱼！");
                    centerPoint = FishList[i].gameObject.transform.localPosition;
                }
            }
            #endregion
            FishPoint fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                #region Create Fish
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }

                Vector3 beginDirect = new Vector3(-1, 0f, 0f);
                // Rings are created only while the state is fish formation; otherwise the ring is
                // skipped without the pause.
                if (m_GameManager.CurrentGameState == GameState.GameState_FishZhen)
                {
                    float angle = 360f / msg.nFishCountEveryCircle;
                    for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        List<FishPoint> fishPointList = new List<FishPoint>();
                        fishPointList.Add(fishPoint0);
                        //Change To Radians
                        float degAngle = angle * j * Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                        Vector3 newPoint = newDirect * 10f + centerPoint;
                        FishPoint fishPoint1 = new FishPoint();
                        fishPoint1.MovePoint = newPoint;
                        fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                        fishPointList.Add(fishPoint1);

                        //生成鱼
                        CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                        // IDs run on across rings: with start 100 and 8 fish per ring, ring 1,
                        // position 3 gets ID 111. The fish whose ID equals dwRedFishID becomes
                        // kind 21, carrying the ring's kind in FishKindGroup1.
                        fishData.dwFishID = (uint)(msg.dwStartFishID + i * msg.nFishCountEveryCircle + j);
                        if (fishData.dwFishID == msg.dwRedFishID)
                        {
                            fishData.btFishKind = 21;
                            fishData.FishKindGroup1 = msg.btFishKind;
                            fishData.FishKindGroup2 = 0;
                        }
                        else
                        {
                            fishData.btFishKind = msg.btFishKind;
                            fishData.FishKindGroup1 = 0;
                            fishData.FishKindGroup2 = 0;
                        }

                        fishData.nInitCount = 2;
                        CreateFish(fishData, fishPointList, depth, true, true);

                    }
                    yield return new WaitForSeconds(waitTime);
                }
                #endregion
            }
        }


        //先检测一下需要生成鱼的集合为会，为0直接返回 好了
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {
            // Spawns nFishCount fish of one kind on the same path, in a line. Fewer than two
            // points give no direction, so the call is logged and ignored. tempPos points from the
            // second point back to the first, and fish i gets an extra start point i ×
            // nFishDistance behind the first point. With a distance of 80, fish 2 starts 160 units
            // back and then joins the shared path; IDs count up from dwStartFishID.
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            Vector3 tempPos = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
            for (int i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = (uint)(specialTrace.dwStartFishID + i);
                fishData.nInitCount = (short)pointsList.Count;

                List<FishPoint> tempPointList = new List<FishPoint>(pointsList);
                if (i != 0)
                {
                    FishPoint tempPoint = new FishPoint();
                    tempPoint.MovePoint = tempPos * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
                    tempPoint.MoveSpeed = pointsList[0].MoveSpeed;
                    tempPointList.Insert(0, tempPoint);
                }
                CreateFish(fishData, tempPointList, depth, true, true);//特殊鱼调用
            }
        }

        /// <summary>
        /// 根据鱼的种类区分鱼的层级
        /// </summary>
        public int GetFishDepthByFishKind(int fishKind)
        {
            // Depth by kind: up to 7 draws 49–51, 8–16 or 28 draws 47–50, 29 is 40, 26 is 11, and
            // all others draw 12–13. Random.Range excludes the upper bound.
            if (fishKind <= 7)
            {
                return UnityEngine.Random.Range(49, 52);
            }
            else if ((fishKind > 7 && fishKind <= 16) || fishKind == 28)
            {
                return UnityEngine.Random.Range(47, 51);
            }
            if (fishKind == 29)
            {
                return 40;
            }
            else if (fishKind == 26)
            {
                return 11;
            }
            else
            {
                return UnityEngine.Random.Range(12, 14);
            }
        }

        /// <summary>
        /// 鱼阵特殊处理层级关系
        /// </summary>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            // Reverses the order for formations: kind 23 is fixed at 10, and other kinds get 60
            // minus the normal depth, so a kind 3 fish (49–51) lands at 9–11.
            if (fishKind == 23)
                return 10;
            else
                return 60 - GetFishDepthByFishKind(fishKind);
        }
        /// <summary>
        /// 创建以集合形式存储的鱼群
        /// </summary>
        /// <param name="fishData">命令参数</param>
        /// <param name="pointsList">点数组</param>
        /// <param name="depth">深度</param>
        /// <param name="isInitMove">是否立刻启动移动</param>
        /// <param name="isAddToFishList">是否加入鱼列表</param>
        /// <returns>返回命令参数創建的鱼对象</returns>
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList)
        {

            // Fish that join FishList take their depth from GetFishLayer and ignore the depth
            // argument. The counter advances even if the call then returns null because of
            // settlement, missing configuration or a bad kind.
            if (isAddToFishList)
            {
                depth = GetFishLayer;
            }

            //由于创建的时候并不是全在屏幕内生成，在休息时间无法构造鱼...如果不是正常状态不创建鱼等默认状态再处理
            if (m_GameManager.CurrentGameState == GameState.GameState_Jiesuan)
            {
                return null;
            }
            //在收到配置信息前不创建鱼
            if (!m_GameManager.HasReceiveConfigData)
            {
                return null;
            }

            //鱼本身的相关信息
            GameObject FishObj = null;
            // A kind whose slot is empty or beyond the 32 slots makes Instantiate throw. The error
            // is logged and null returned, and nothing is added to FishList.
            try
            {
                FishObj = (GameObject)Instantiate(Assets_Fish[fishData.btFishKind]);
            }
            catch
            {
                Debug.LogError("生成鱼时出错   btFishKind:" + fishData.btFishKind);
                return null;
            }
            // Placed under Parent_Fish at the first path point, on the Fish layer, and named
            // Fish_<kind>_<id>; kind 7 with ID 1503 gives Fish_7_1503.
            FishObj.transform.parent = Parent_Fish;
            FishObj.layer = LayerMask.NameToLayer("Fish");
            FishObj.transform.localPosition = pointsList[0].MovePoint;
            FishObj.transform.localScale = Vector3.one;
            FishObj.name = ("Fish_" + fishData.btFishKind + "_" + fishData.dwFishID).ToString();

            //绘制出鱼
            Fish_40000108 fishItem = FishObj.GetComponent<Fish_40000108>();
            fishItem.FishPointList = pointsList;
            fishItem.FishData = fishData;

            //鱼是否是组合鱼
            bool isGroup = false;

            #region 定海神针
            //四座
            if (fishData.btFishKind == 24 || fishData.btFishKind == 25 || fishData.btFishKind == 26)
            {
                // Kinds 24–26 carry parts: one of kind FishKindGroup1, plus one of kind
                // FishKindGroup2 for each slot of Parent_GroupFish2s from index 1 on.
                // GroupFish2s[0] therefore stays null.
                isGroup = true;
                fishItem.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish1, false, depth);
                fishItem.GroupFish2s = new GameObject[fishItem.Parent_GroupFish2s.Length];
                for (int i = 1; i < fishItem.Parent_GroupFish2s.Length; i++)
                {
                    fishItem.GroupFish2s[i] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[i], false, depth);
                }
            }
            if (fishData.btFishKind == 23)
            {
                // Kind 23 carries a single part of kind FishKindGroup1, offset 25 units left. When
                // the fish is listed, the part takes a second, higher depth from GetFishLayer.
                isGroup = true;
                if (isAddToFishList)
                {
                    depth = GetFishLayer;
                }
                fishItem.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish1, true, depth);
            }

            #endregion
            // Grouped fish draw their base at depth − 3, so parts drawn at depth lie above it.
            if (!isGroup)
            {
                fishItem.SetFishDepth(depth);
            }
            else
            {
                fishItem.SetFishDepth(depth - 3);
            }

            // Movement data is set up only on request; DaSiHaiDan passes false to get a still
            // fish.
            if (isInitMove)
            {
                fishItem.InitMoveData();
            }
            if (isAddToFishList)
            {
                FishList.Add(fishItem);
            }
            return FishObj;
        }


        /// <summary>
        /// 创建组合鱼
        /// </summary>
        /// <param name="isRed"></param>
        private GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
        {
            // Creates one part of a grouped fish under parentTrans. Its collider is turned off so
            // bullets can't hit the part itself. Its Fish_40000108 component is disabled so its
            // per-frame callbacks don't run, and it moves with its parent transform.
            GameObject FishGoup = (GameObject)Instantiate(Assets_Fish[groupKind]);
            FishGoup.transform.parent = parentTrans;
            if (isRed)
            {
                FishGoup.transform.localPosition = new Vector3(-25f, 0f, 0f);
            }
            else
            {
                FishGoup.transform.localPosition = Vector3.zero;
            }
            FishGoup.collider.enabled = false;
            Fish_40000108 fishGroupItem = FishGoup.GetComponent<Fish_40000108>();
            fishGroupItem.SetFishDepth(depth);
            fishGroupItem.GroupFishKind = groupKind;
            fishGroupItem.SetGroupFishScale();
            fishGroupItem.enabled = false;
            return FishGoup;
        }
        #endregion

        #region UI处理

        #region 炮台自动射击命令


        /// <summary>
        /// 根据设置启动自动射击状态
        /// </summary>
        private void SetIsAutoShot(bool isSetAutoShot)
        {
            // Each state shows the button that switches it off: on shows UIBtn_AutoShot, off shows
            // UIBtn_CancelAutoShot.
            if (isSetAutoShot)
            {
                UIBtn_AutoShot.gameObject.SetActive(true);
                UIBtn_CancelAutoShot.gameObject.SetActive(false);
                IsAutoShot = true;
            }
            else
            {
                UIBtn_AutoShot.gameObject.SetActive(false);
                UIBtn_CancelAutoShot.gameObject.SetActive(true);
                IsAutoShot = false;
            }
        }

        /// <summary>
        /// 启动自动射击
        /// </summary>
        private void OnBtnAutoShot()
        {
            //settlement box close

            if (UI_Settlement != null)
            {
                // A tap first dismisses an open settlement panel or pop-up and returns; auto-shot
                // turns on only when none is open. The long-press path goes through here too.
                UI_Settlement.OnBtnClose();
                return;
            }

            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
                return;
            }

            SetIsAutoShot(true);
        }

        /// <summary>
        /// 关闭自动射击
        /// </summary>
        private void OnBtnCancelAutoShot()
        {
            SetIsAutoShot(false);
        }

        #endregion

        #region 结算

        /// <summary>
        /// 点击结算按钮
        /// </summary>
        public void OnBtnJieSuan()
        {
            //settlement box close
            if (UI_Settlement != null)
            {
                // Toggles settlement. An open settlement panel is closed; otherwise any other
                // pop-up is destroyed, a lock is released and the panel is loaded. Escape calls
                // this too.
                UI_Settlement.OnBtnClose();
                return;
            }
            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            //点击结算，如果还在锁定状态，发送解锁信息
            if (MyPlayerGroup.FollowTargetFish != null)
            {
                Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
            }

            StartCoroutine(JieSuanLoad());
        }

        private IEnumerator JieSuanLoad()
        {
            // The panel and UI_Settlement exist before the settlement request is sent, and
            // auto-shot is turned off as well.
            if (is_loading_jiesuan)
            {
                yield break;
            }
            is_loading_jiesuan = true;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_JS.u3d"));
            yield return assets;
            is_loading_jiesuan = false;

            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            assets.assetBundle.Unload(false);
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement>();
            m_GameManager.SendGameData((int)GameMsgMainEnum.MSG_MAIN_GAME, (int)GameMsgSubEnum.MSG_GAME_Settlement);
            SetIsAutoShot(false);
        }
        #endregion

        #region 游戏设置

        /// <summary>
        /// 点击设置按钮
        /// </summary>
        private void OnBtnGameSet()
        {
            //win obj close
            if (UI_GameSet != null)
            {
                // Toggles the settings panel through Loading.Instance.DestroyGameObject; opening
                // it first destroys any other pop-up in CurrentBoxObj.
                Loading.Instance.DestroyGameObject(UI_GameSet.gameObject);
                return;
            }
            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(GameSetLoad());
        }

        private IEnumerator GameSetLoad()
        {
            // Loads the settings prefab into the shared CurrentBoxObj slot and stops auto-shot.
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Set.u3d"));
            yield return assets;

            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_40000108>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }
        #endregion



        #region 锁鱼

        private void OnBtnLockFish_ok()
        {
            OnBtnLockFish(true);
        }
        private void OnBtnCanSelLockFish()
        {
            OnBtnLockFish(false);
        }
        /// <summary>
        /// Shows the button that matches the new state. Turning locking off also releases the
        /// current target, which needs MyPlayerGroup to be set.
        /// </summary>
        public void OnBtnLockFish(bool IsCanLock)
        {
            if (IsCanLock)
            {
                UIBtn_LoackFish.gameObject.SetActive(true);
                UIBtn_CancelLockFish.gameObject.SetActive(false);
                IsCanLockFish = true;
            }
            else
            {
                UIBtn_LoackFish.gameObject.SetActive(false);
                UIBtn_CancelLockFish.gameObject.SetActive(true);
                IsCanLockFish = false;
                if (MyPlayerGroup.FollowTargetFish != null)
                {
                    Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                }
            }
        }
        #endregion

        #region 加速射击
        private void OnBtnSpeed()
        {
            // Speed mode shortens the shot interval in IsPlayShotGun from 0.17 s to 0.095 s; the
            // visible button switches it off again.
            isSpeed = true;
            UIBtn_Speed.gameObject.SetActive(true);
            UIBtn_CancelSpeed.gameObject.SetActive(false);
        }

        private void OnBtnCancelSpeed()
        {
            isSpeed = false;
            UIBtn_Speed.gameObject.SetActive(false);
            UIBtn_CancelSpeed.gameObject.SetActive(true);
        }
        #endregion

        #region 功能倍率
        /// <summary>
        /// 点击功能按钮
        /// </summary>
        private void OnBtnBeilv()
        {
            //win obj close
            if (UI_Beilv != null)
            {
                // Same toggle as settings, for the rate table; it reuses the UIHelp_40000108 type.
                Loading.Instance.DestroyGameObject(UI_Beilv.gameObject);
                return;
            }
            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(BeilvLoad());
        }

        private IEnumerator BeilvLoad()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishBase_Group.u3d"));
            yield return assets;

            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Beilv = CurrentBoxObj.GetComponent<UIHelp_40000108>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }
        #endregion

        #region 帮助

        /// <summary>
        /// 点击帮助按钮
        /// </summary>
        public void OnBtnHelp()
        {
            //win obj close
            if (UI_Help != null)
            {
                // Same toggle for help, also used at start when GameSet.IsOpenHelpOnStart is set.
                Loading.Instance.DestroyGameObject(UI_Help.gameObject);
                return;
            }
            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(HelpLoad());
        }

        private IEnumerator HelpLoad()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Help.u3d"));
            yield return assets;

            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Help = CurrentBoxObj.GetComponent<UIHelp_40000108>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }
        #endregion

        #region 走马灯
        public void InvokeMaqMsg()
        {
            // Shows the next announcement from the shared HallManager queue, then schedules itself
            // again in 10 s, so one call starts a repeating cycle. Entries with iGameID 0 are
            // dropped and the next one is tried at once, and an empty queue hides the banner. A
            // message is removed even if parsing throws.
            if (HallManager.MaqMsgList.Count > 0)
            {
                MSG_MAQ_MSG maqMsg = HallManager.MaqMsgList[0];
                if (maqMsg.iGameID == 0)
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg();
                    return;
                }

                try
                {
                    string originalMsg = CommonManager.ByteArrayToString(maqMsg.szMsgContent);
                    int index = 0;
                    string newMsg = string.Empty;
                    while (true)
                    {
                        // Each <| marker gives, in its next character, a colour index into
                        // HallManager.MaqColors (white when out of range) for the text before it,
                        // which is closed with NGUI's [-]. The five characters starting at the
                        // marker are skipped. For Hi<|2abYou<|0cd the result is colour 2 + Hi +
                        // [-], then colour 0 + You + [-]. A non-digit makes int.Parse throw, and
                        // the catch logs it.
                        int findIndex = originalMsg.IndexOf("<|", index);
                        if (findIndex >= 0)
                        {
                            int colorIndex = int.Parse(originalMsg.Substring(findIndex + 2, 1));
                            string color = string.Empty;
                            if (colorIndex >= 0 && colorIndex < HallManager.MaqColors.Length)
                            {
                                color = HallManager.MaqColors[colorIndex];
                            }
                            else
                            {
                                color = "[ffffff]";
                            }
                            string sendMsg = originalMsg.Substring(index, findIndex - index);

                            newMsg = newMsg + color + sendMsg + "[-]";
                            index = findIndex + 5;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Text without markers is shown unchanged.
                    if (string.IsNullOrEmpty(newMsg))
                    {
                        newMsg = originalMsg;
                    }

                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = newMsg;
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
                HallManager.MaqMsgList.RemoveAt(0);
            }
            else
            {
                Obj_ZouMaDeng.SetActive(false);
            }
            Invoke("InvokeMaqMsg", 10f);
        }
        #endregion
        private void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }

        private void ClickRightRetractBtn()
        {
            // Flips the right panel and then, through ClickLeftRetractBtn, the left one, so both
            // always move together.
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }

        private void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            // The panel needs two TweenPosition components: index 0 collapses it and index 1
            // expands it. The button's rotation and position tweens follow is_retract_right_btn,
            // not _is_retract, so both buttons animate by the right panel's state.
            TweenPosition[] _tween_pos = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                _tween_pos[0].ResetToBeginning();
                _tween_pos[0].Play();
            }
            else
            {
                _tween_pos[1].ResetToBeginning();
                _tween_pos[1].Play();
            }
            if (_btn == null) return;
            TweenRotation _rotation = _btn.GetComponent<TweenRotation>();
            TweenPosition _position = _btn.GetComponent<TweenPosition>();
            if(is_retract_right_btn)
            {
                if (_rotation != null)
                    _rotation.Play();
                if (_position != null)
                    _position.Play();
            }
            else
            {
                if (_rotation != null)
                    _rotation.PlayReverse();
                if (_position != null)
                    _position.PlayReverse();
            }
        }

        #region UI生成优化
        private void OptimizeInit()
        {
            //注册事件输入
            EventRegister(true);
            //是否显示新手引导
            ShowNewbieGuide();
            //预加载连击音效
            StartCoroutine(LoadDoubleHitAudioCilp());
        }
        //鼠标事件的注册
        private void EventRegister(bool _register)
        {
            // Creates the FishInputManager on this object on first use, then adds or removes the
            // four touch handlers.
            if (input_manager == null)
            {
                input_manager = gameObject.AddComponent<FishInputManager>();
            }

            if (_register)
            {
                input_manager.EventTouchMove += MoveMouseChangePao;
                input_manager.EventLongTouch += TouchLongTime;
                input_manager.EventFastTouch += TouchFast;
                input_manager.EventTouchRetract += TouchRetractMove;
            }
            else
            {
                input_manager.EventTouchMove -= MoveMouseChangePao;
                input_manager.EventLongTouch -= TouchLongTime;
                input_manager.EventFastTouch -= TouchFast;
                input_manager.EventTouchRetract -= TouchRetractMove;
            }
        }
        //资源加载完成后初始化 输入管理类
        public void InitInputManager()
        {
            // Passes the own seat, the right collapse button and the UI root to the input manager;
            // MyPlayerGroup must be set before this call.
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject
                    , Parent_GameUI.parent.gameObject);
            }
        }
        //滑动切换炮台
        private void MoveMouseChangePao(bool _is_left)
        {
            // A horizontal swipe clicks the seat's left or right button, just as a tap on it
            // would; it is ignored before a seat exists.
            if (MyPlayerGroup == null) return;
            if (_is_left)
            {
                MyPlayerGroup.leftbutton.OnClick();
            }
            else
            {
                MyPlayerGroup.rightbutton.OnClick();
            }
        }
        //长按
        private void TouchLongTime()
        {
            // A long touch toggles auto-shot. Turning it on goes through OnBtnAutoShot, so a long
            // press while a pop-up is open only closes the pop-up.
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            else
            {
                OnBtnAutoShot();
            }
        }
        //快速
        private void TouchFast(bool _is_fast)
        {
            // While a fish is locked, speed changes from touch are ignored unless a bullet went
            // out in this frame.
            if (MyPlayerGroup.FollowTargetFish != null && !is_shot_bullet) return;
            if (_is_fast)
            {
                OnBtnSpeed();
            }
            else
            {
                OnBtnCancelSpeed();
            }
        }
        //滑动收起回收按钮
        private void TouchRetractMove(bool _is_left)
        {
            // A swipe acts only when its direction flag equals the current collapsed state. With
            // the panels open, _is_left false collapses them; once collapsed, only _is_left true
            // expands them.
            if (is_retract_right_btn == _is_left)
            {
                ClickRightRetractBtn();
            }
        }
        //射击变量控制
        public void SetIsPressMouse(bool _is_press)
        {
            // Set by outside input; Update clears it on any mouse button release.
            IsPressMouse = _is_press;
        }
        #region 新手引导
        private void ShowNewbieGuide()
        {
            // The guide shows once per room: the flag is stored in PlayerPrefs under the room's
            // uNameID followed by _NewGuide, and defaults to 0.
            int is_guide = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (is_guide == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }
        private IEnumerator CreateNewbieGuide()
        {
            // Shows the Tips_01 child under Parent_FirstUI; clicking it sets the flag to 1 and
            // hides the tip.
            Transform _tips = Parent_FirstUI.FindChild("Tips_01");
            _tips.gameObject.SetActive(true);
            UIButton _btn = _tips.GetComponent<UIButton>();
            EventDelegate.Set(_btn.onClick, delegate { HideNewbieGuide(_tips.gameObject); });
            yield return new WaitForEndOfFrame();
        }
        private void HideNewbieGuide(GameObject _go)
        {
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }
        #endregion
        public void DoubleHit(int _count)
        {
            // Plays a combo sound only on the 2nd, 6th and 10th hit: counts 2 and 6 use their own
            // clips, and 10 uses clip 8, the highest loaded. The first idle KillAudio source plays
            // it, or none does when all are busy. The seat is told about every count.
            if (_count == 2 || _count == 6 || _count == 10)
            {
                AudioClip _clip = _count > 8 ? double_hit_clip_dic[8] : double_hit_clip_dic[_count];
                for (int i = 0; i < double_hit_audio_source.Count; ++i)
                {
                    AudioSource _asource = double_hit_audio_source[i];
                    if (!_asource.isPlaying)
                    {
                        Debug.Log("播放声音:" + GameSet.GameMusicVolume);
                        _asource.volume = GameSet.GameMusicVolume;
                        _asource.PlayOneShot(_clip);
                        break;
                    }
                }
            }

            MyPlayerGroup.DoubleHit(_count);            
        }
        //加载打死鱼的声音
        private List<AudioSource> double_hit_audio_source = new List<AudioSource>();
        private Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();
        private IEnumerator LoadDoubleHitAudioCilp()
        {
            // Collects up to four sources from AudioManger/KillAudio1 to 4, skipping missing ones,
            // then loads clips kill2 to kill8 one after another into keys 2 to 8. The local
            // AudioAssets here hides the field, so these loads neither wait on nor block death
            // sounds.
            for (int i = 0; i < 4; i++)
            {
                Transform _tran = transform.FindChild("AudioManger/KillAudio" + (i + 1));
                if (_tran != null)
                {
                    double_hit_audio_source.Add(_tran.GetComponent<AudioSource>());
                }
            }
            for (int i = 2; i <= 8; i++)
            {
                WWW AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/kill" + i + ".u3d"));
                yield return AudioAssets;
                AssetBundle bundle = AudioAssets.assetBundle;
                AudioClip audioClip_kill = bundle.mainAsset as AudioClip;
                double_hit_clip_dic.Add(i, audioClip_kill);
                bundle.Unload(false);
                AudioAssets = null;
            }

        }
        #endregion

        #region 提示弹出错误信息
        public void ShowBoxMsg(string msg)
        {
            // Reuses the message box once it exists; otherwise loads it. A message that arrives
            // while the box is still loading is dropped.
            if (UI_ShowBox == null)
            {
                StartCoroutine(CreateShowBox(msg));
            }
            else
            {
                UI_ShowBox.ShowBoxMsg(msg, delegate { }, false);
            }

        }

        private IEnumerator CreateShowBox(string msg)
        {
            if (is_loading_show_box)//Loading中就跳过
                yield break;
            is_loading_show_box = true;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowMsgBox.u3d"));
            yield return assets;

            // The box takes the shared CurrentBoxObj slot, so opening another panel destroys it.
            // It is moved, with all its children, to the Ngui layer.
            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            NGUITools.SetLayer(CurrentBoxObj, LayerMask.NameToLayer("Ngui"));
            assets.assetBundle.Unload(false);

            UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox>();
            UI_ShowBox.ShowBoxMsg(msg, delegate { }, false);

            is_loading_show_box = false;
        }
        #endregion
        #endregion
        public GameObject GetParticleByName(string _name)
        {
            // Returns the particle prefab for a name, or null if InitAsset did not load it.
            if (Dic_Assets_Particle.ContainsKey(_name))
            {
                return Dic_Assets_Particle[_name] as GameObject;
            }
            return null;
        }
        private void OnDestroy()
        {
            // Clears the static cache so Instance searches again instead of returning a destroyed
            // object.
            myInstance = null;
        }

        public static GameUIManager_40000108 Instance
        {
            get
            {
                // Found with FindObjectOfType on the first access after a reset; returns null when
                // no manager is in the scene.
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000108)) as GameUIManager_40000108;
                }
                return myInstance;
            }
        }
    }
}
