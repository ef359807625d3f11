/*
 * Runs the client side of one fish-shooting table. Awake builds six cannon groups, and Start loads
 * fish, sound and menu assets from asset bundles before it tells the game manager to start
 * listening for data. Each frame, Update runs the scene-change timers, the idle-exit countdown,
 * keyboard fish locking, cannon aiming and firing, and sends shots and locks to the server through
 * m_GameManager.SendGameData. Server catch results enter through HandleHitFish, which picks a
 * death effect by fish kind and uses coroutines to schedule coin flights, energy-gun icons and
 * reward effects. FishList is the shared set of live fish: CreateFish and the formation coroutines
 * add to it and DestroyFish removes from it. All popup menus share the single CurrentBoxObj slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static NGUIButtonEvent;
using Game_Fish;

namespace Game_40000112
{
    /// <summary>
    /// Expected once per scene: Instance finds it with FindObjectOfType on first use, and OnDestroy
    /// clears the cached reference.
    /// </summary>
    public class GameUIManager_40000112 : MonoBehaviour
    {
        /// <summary>
        /// Passed as the game-type argument of every SendGameData call made by this class.
        /// </summary>
        private const int GameTypePlatform = 180;

        public GameObject Pre_PlayerGroup_Up;
        public GameObject Pre_PlayerGroup_Down;
        public GameObject Obj_YuZhenNote;
        public GameObject Obj_ExitNote;
        public GameObject Obj_SceneWave;
        public GameObject Obj_ZouMaDeng;
        public UILabel UILbl_ExitTime;
        public UILabel UILbl_ZouMaDeng;
        /// <summary>
        /// Holds fish that CreateFish registered with isAddToFishList. DestroyFish removes entries,
        /// so loops that may destroy fish while walking it iterate over a copy instead.
        /// </summary>
        public List<Fish_40000112> FishList = new List<Fish_40000112>();
        /// <summary>
        /// Filled by CreateFish only for kind 20 fish with a nonzero id. LiKuiEatFish updates the
        /// label of the entry and DestroyFish drops it.
        /// </summary>
        private Dictionary<uint, Fish_40000112> _liKuiFishDic = new Dictionary<uint, Fish_40000112>(); //吃鱼的id及鱼列表

        public UIButton UIBtn_AutoShot;
        public UIButton UIBtn_CancelAutoShot;
        public UIButton UIBtn_LoackFish;
        public UIButton UIBtn_CancelLockFish;
        public UIButton UIBtn_Speed;
        public UIButton UIBtn_CancelSpeed;
        public UIButton UIBtn_beilv;
        public UIButton UIBtn_JieSuan;
        public UIButton UIBtn_GameSet;
        public UIButton UIBtn_Help;

        public AudioSource Audio_GameBG;
        public AudioSource Audio_HitAudio;
        public AudioSource Audio_ShotAudio;
        public AudioSource Audio_BigEffect;
        public AudioSource Audio_Wave;
        public AudioSource Audio_Gun;
        public AudioSource[] Audio_DeadFishs;
        [HideInInspector]
        public Texture Texture_AimBlue;
        [HideInInspector]
        public Texture Texture_AimGreen;

        public UIToggle UIToggle_QuanPing; //显示全屏鱼

        /// <summary>
        /// Indexed by seat direction 0..5. Entries 0-2 are the bottom row at x -400, 0 and 375;
        /// entries 3-5 are the top row at x 375, 0 and -400, turned 180 degrees.
        /// </summary>
        public UIPlayerGroup_40000112[] PlayerGroups;

        public Transform Parent_GameUI;
        public Transform Parent_FirstUI;
        public Transform Parent_SecondUI;
        public Transform Parent_Fish;
        public Transform Trans_WaterWave;
        public UISlider BackgroundSlider;
        public UILabel UILbl_RoomName;

        /// <summary>
        /// Indexed directly by fish kind. InitAsset fills slots 1..28, and CreateFish catches the
        /// exception raised for an empty or out-of-range slot.
        /// </summary>
        private UnityEngine.Object[] FishAssets = new UnityEngine.Object[32];
        /// <summary>
        /// Set to 4 seconds by ChangeSence and counted down in Update, which drives the background
        /// wipe.
        /// </summary>
        private float ChangeSceneTime = 0f;
        [HideInInspector]
        public bool IsLock = true;

        /// <summary>
        /// Shot cool-down in seconds. IsPlayShotGun sets it to 0.095, 0.17 or 2, and Update counts
        /// it down.
        /// </summary>
        private float ShotGunIntervalTime = 0f;
        [HideInInspector]
        public float FishStopTime = 0f;
        [HideInInspector]
        public uint FishStopID = 0;


        [HideInInspector]
        public UIPlayerGroup_40000112 MyPlayerGroup;

        private Vector3 MouseDiretion;

        public Camera UICamera;
        public Camera FishCamera;
        public float TurnGunRate = 3f;

        public bool IsAutoShot = false;
        public bool IsShotAction = false;

        public CameraShake ShakeControl;

        [HideInInspector]
        public UISettlement_40000112 UI_Settlement;

        [HideInInspector]
        public GameObject UI_Chat;

        [HideInInspector]
        public UIGameSet_40000112 UI_GameSet;
        [HideInInspector]
        public UIHelp_40000112 UI_Help;
        public UIHelp_40000112 UI_Beilv;
        /// <summary>
        /// The one popup currently open: settlement, settings, multiplier table, help or message
        /// box. Opening another destroys it first.
        /// </summary>
        private GameObject CurrentBoxObj;
        /// <summary>
        /// While true, IsPlayShotGun refuses to fire.
        /// </summary>
        [HideInInspector]
        public bool IsYuZhenNote = false;
        [HideInInspector]
        public bool IsPressMouse = false;

        /// <summary>
        /// First condition IsPlayShotGun checks before it fires.
        /// </summary>
        [HideInInspector]
        public bool IsCanShoop = false;

        /// <summary>
        /// Seconds since the last shot action. It is reset whenever IsShotAction is true.
        /// </summary>
        private float ShotTimeOut = 0f;
        /// <summary>
        /// Seconds since the exit warning appeared. Its value turns into the countdown shown in
        /// UILbl_ExitTime.
        /// </summary>
        private float ExitTimeOut = 0f;

        private GameObject Obj_DingEffect;

        /// <summary>
        /// Starts at -1 so the first random pick in PlayBackgroundMusic always counts as new.
        /// </summary>
        private int OldBGAudioIndex = -1;

        /// <summary>
        /// Id of the last fish locked with W or Up. The next press moves on to a fish with a higher
        /// id.
        /// </summary>
        private uint BigFishID = 0;
        /// <summary>
        /// Same cycling memory as BigFishID, used for the kind 21 fish locked with S or Down.
        /// </summary>
        private uint RedFishID = 0;

        /// <summary>
        /// Last mouse position used for aiming. RotationGun recomputes the angle only when the
        /// mouse has moved.
        /// </summary>
        private Vector3 OldMouseVect = Vector3.zero;
        private Vector3 NewMouseVect = Vector3.zero;
        private bool IsJiaSuShot = false;

        private AudioClip AudioClip_HitCoin = null;
        private AudioClip AudioClip_Shot = null;
        private AudioClip AudioClip_Shot2 = null;

        private UIShowBox_40000112 UI_ShowBox;

        /// <summary>
        /// Render depth handed out by GetFishLayer. It starts at 30.
        /// </summary>
        private int FishLayer = 30;
        public bool isSpeed = false;
        [HideInInspector]
        public int WuKon_Num;

        /// <summary>
        /// Dead-fish sound clips keyed by bundle name, such as Fish7, so each bundle downloads
        /// once.
        /// </summary>
        private Dictionary<string, AudioClip> FishAudio = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Background textures keyed by image index and cached by ChangeSence.
        /// </summary>
        private Dictionary<int, Texture> BgTexture = new Dictionary<int, Texture>();
        /// <summary>
        /// CreateCircleFish waits while the red fish of its message is listed here.
        /// InvokeChangeSceneEnd clears it.
        /// </summary>
        private List<Fish_40000112> DeadRedFishList = new List<Fish_40000112>();
        private bool _isPressedAlt = false;
        private bool _isPressedEnter = false;

        public bool IsCanLockFish = true;
        /// <summary>
        /// Up to four AudioSources under AudioManger/KillAudio1..4, found by LoadDoubleHitAudioCilp
        /// and used by DoubleHit.
        /// </summary>
        private List<AudioSource> double_hit_audio_source = new List<AudioSource>();

        /// <summary>
        /// Combo clips keyed 2..8 after LoadDoubleHitAudioCilp finishes.
        /// </summary>
        private Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();

        public int curBgIndex = 0;

        //粒子
        private AssetBundle _particleAB;

        /// <summary>
        /// Private and never assigned here, so PlayRetractParentAni stops after the container tween
        /// for the left side.
        /// </summary>
        private UIButton button_left;
        public UIButton button_right;
        public GameObject left_btn_parent;
        public GameObject right_btn_parent;
        /// <summary>
        /// Current collapsed state of each button container. ClickLeftRetractBtn and
        /// ClickRightRetractBtn toggle it.
        /// </summary>
        private bool is_retract_left_btn;
        private bool is_retract_right_btn;

        /// <summary>
        /// Each read has a side effect: it advances FishLayer by 5 and wraps back to 30 once 2000
        /// is reached. Reads return 35, 40 and so on; the read after 2000 returns 30. CreateFish
        /// for kind 24 reads it twice.
        /// </summary>
        public int GetFishLayer
        {
            get
            {
                if (FishLayer >= 20 * 100)
                {
                    FishLayer = 30;
                }
                else
                {
                    FishLayer = FishLayer + 5;
                }
                return FishLayer;
            }
        }

        public Vector3 Speed;
        void Awake()
        {
            // Speed keeps the screen aspect ratio relative to a 1440x900 reference. Normalising
            // does not change the x/y ratio, so a 1920x1080 screen gives 1.333/1.2, which is about
            // 1.11, and a 1440x900 screen gives 1.
            Speed = new Vector3((float)Screen.width / 1440f, (float)Screen.height / 900f, 0).normalized;
            Speed = new Vector3(Speed.x / Speed.y, 1, 0);
            PlayerGroups = new UIPlayerGroup_40000112[6];

            // Bottom row, seats 0..2. Init and Direction take the seat index that HandleHitFish
            // and CreateEnergyGun later use to index PlayerGroups.
            for (int i = 0; i < 3; ++i)
            {
                float X = 0;
                if (i == 0)
                {
                    X = -400f;
                }
                else if (i == 1)
                {
                    X = 0f;
                }
                else
                {
                    X = 375f;
                }

                GameObject PlayerGroup = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                PlayerGroup.transform.parent = Parent_GameUI;
                PlayerGroup.transform.localPosition = new Vector3(X, 0, 0);
                PlayerGroup.transform.localScale = Vector3.one;
                PlayerGroup.transform.localEulerAngles = Vector3.zero;
                PlayerGroup.name = "Player_" + i.ToString();

                PlayerGroups[i] = PlayerGroup.GetComponent<UIPlayerGroup_40000112>();
                PlayerGroups[i].Init(i);
                PlayerGroups[i].Direction = i;
            }



            // Top row, seats 3..5, built from the Up prefab. The loop runs backwards, so seat 5 is
            // created first.
            for (int i = 2; i >= 0; --i)
            {
                float X = 0;
                if (i == 0)
                {
                    X = 375f;
                }
                else if (i == 1)
                {
                    X = 0f;
                }
                else
                {
                    X = -400f;
                }

                GameObject PlayerGroup = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                PlayerGroup.transform.parent = Parent_GameUI;
                PlayerGroup.transform.localPosition = new Vector3(X, 0, 0);
                PlayerGroup.transform.localScale = Vector3.one;
                // The 180 degree turn makes top-row cannons face down. CreateEnergyGun flips its
                // motion for directions 3 and above for the same reason.
                PlayerGroup.transform.localEulerAngles = new Vector3(0, 0, 180);
                PlayerGroup.name = "Player_" + (i + 3);

                PlayerGroups[i + 3] = PlayerGroup.GetComponent<UIPlayerGroup_40000112>();
                PlayerGroups[i + 3].Init(i + 3);
                PlayerGroups[i + 3].Direction = i + 3;
            }
        }

        void Start()
        {
            // Runs before MyPlayerGroup exists. The lock-enabled branch it takes never touches
            // MyPlayerGroup.
            OnBtnLockFish_ok();
            InitEvent();

            // Stops fish from colliding with fish and bullets with bullets, so only bullet-fish
            // contacts are reported.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));

            // Overlays start hidden. The marquee, scene-change thumb, formation note and exit note
            // are shown later by their own logic.
            Obj_ZouMaDeng.SetActive(false);
            BackgroundSlider.thumb.gameObject.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);

            StartCoroutine(PlayBackgroundMusic());
            // Runs as a coroutine, so fish prefabs are not ready when Start returns. InitAsset
            // starts server data only after everything has loaded.
            StartCoroutine(InitAsset());

            GamePoolManager_40000112.Instance.InitAsset();
            GamePoolManager_40000112.Instance.InitBulletPool();
            GamePoolManager_40000112.Instance.InitNetPool();
            GamePoolManager_40000112.Instance.InitMoneyGoldPool();
            GamePoolManager_40000112.Instance.InitThunderPool();
            GamePoolManager_40000112.Instance.InitMoneyNumPool();

            // Hooks the touch-gesture events and the newbie guide, and starts loading the combo
            // sounds.
            OptimizeInit();
        }

        //使用随机数播放背景音乐
        public IEnumerator PlayBackgroundMusic()
        {
            // Makes up to five draws from 0..2 to find an index different from the last track. If
            // the old index is 1 and the draws are 1, 1, 2, track 2 plays. If all five draws
            // repeat the old value, the same track plays again.
            for (int j = 0; j < 5; j++)
            {
                int index = UnityEngine.Random.Range(0, 3);
                if (index != OldBGAudioIndex)
                {
                    OldBGAudioIndex = index;
                    break;
                }
            }
            string Dataname = "BG" + OldBGAudioIndex;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/" + Dataname + ".u3d"));
            yield return assets;
            // Unloading with false after Load keeps the loaded clip alive while freeing the
            // bundle.
            AudioClip audioClip = assets.assetBundle.Load(Dataname) as AudioClip;
            Audio_GameBG.clip = audioClip;
            Audio_GameBG.volume = GameSet.BGMusicVolume;
            Audio_GameBG.Play();
            assets.assetBundle.Unload(false);
        }

        IEnumerator InitAsset()
        {
            // Loads each bundle in sequence and stores the loaded objects in fields. The final
            // call to GameBase_StartListenData lets server fish messages reach CreateFish only
            // after FishAssets and the menu prefabs exist.
            Debug.Log("开始初始化鱼 111111");
            uint uNameID = NetWServer.Instance.CurrentRoomInfo.uNameID;  //  游戏当前的房间ID
            WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/FishA.u3d"));
            yield return aa;

            var bundle = aa.assetBundle;
            // Kinds 1..17 are named with two digits, such as Fish_01. The second bundle holds
            // kinds 18..28 and names them with the plain number.
            for (int i = 1; i <= 17; ++i)
            {
                FishAssets[i] = bundle.Load("Fish_" + string.Format("{0:D2}", i));
            }
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/FishB.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            for (int i = 18; i <= 28; ++i)
            {
                FishAssets[i] = bundle.Load("Fish_" + i);
            }
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Audio/Game/HitCoin.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            AudioClip_HitCoin = bundle.Load("HitCoin") as AudioClip;
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Audio/Game/Shot.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            AudioClip_Shot = bundle.Load("Shot") as AudioClip;
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Audio/Game/Shot2.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            AudioClip_Shot2 = bundle.Load("Shot2") as AudioClip;
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/NGUI/JS_Group.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            JS_GroupObject = bundle.Load("JS_Group");
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/NGUI/GameSet_Group.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            GameSet_GroupObject = bundle.Load("GameSet_Group");
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/NGUI/FishBase_Group.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            FishBase_GroupObject = bundle.Load("FishBase_Group");
            bundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/NGUI/ShowBox_Group.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            ShowBox_GroupObject = bundle.Load("ShowBox_Group");
            bundle.Unload(false);

            //粒子
            aa = new WWW(CommonManager.GetAssetBundleFilePath(uNameID, true, "/Prefab/Particles.u3d"));
            yield return aa;
            // Unlike the other bundles, this one stays loaded because GetParticleByName loads from
            // it on demand. DestroyParticleAB releases it.
            _particleAB = aa.assetBundle;

            GameManager_40000112.Instance.GameBase_StartListenData();
        }

        void InitEvent()
        {
            // Each button is wired to the opposite action. SetIsAutoShot shows UIBtn_AutoShot
            // while auto shot is on, so clicking the visible button switches it off, and the lock
            // and speed pairs work the same way.
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            if (UIBtn_Help)
                EventDelegate.Set(UIBtn_Help.onClick, OnBtnHelp);
            if (UIToggle_QuanPing)
                EventDelegate.Set(UIToggle_QuanPing.onChange, OnToggleQuanPing);
            EventDelegate.Set(UIBtn_LoackFish.onClick, OnBtnCanSelLockFish);
            EventDelegate.Set(UIBtn_CancelLockFish.onClick, OnBtnLockFish_ok);
            EventDelegate.Set(UIBtn_Speed.onClick, OnBtnCancelSpeed);
            EventDelegate.Set(UIBtn_CancelSpeed.onClick, OnBtnSpeed);
            EventDelegate.Set(UIBtn_beilv.onClick, OnBtnBeilv);
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
        }

        /// <summary>
        /// Cleared at the start of every Update and set when IsPlayShotGun sends a shot. TouchFast
        /// reads it.
        /// </summary>
        bool is_shot_bullet = false;
        
        void Update()
        {
            is_shot_bullet = false;

            // For the 4 seconds set by ChangeSence, the slider value falls by 0.25 per second,
            // from 1 to 0. Formation fish are created ahead on every frame.
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                BackgroundSlider.value -= 0.25f * Time.deltaTime;
				
				m_GameManager.CreateYuZhenFishAhead();

                // When the wipe ends, the thumb tween starts and a further 1 second passes before
                // InvokeChangeSceneEnd. That gap gives formation data time to arrive.
                if (ChangeSceneTime <= 0)
                {
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();

                    _isChangeEndStart = true;
                    _changeSceneEndTime = 1; //1s后才触发切换场景结束，等待鱼阵展示数据
                }
            }
            if (_isChangeEndStart)
            {
                _changeSceneEndTime -= Time.deltaTime;
				m_GameManager.CreateYuZhenFishAhead();
                if (_changeSceneEndTime <= 0)
                {
                    _isChangeEndStart = false;
                    InvokeChangeSceneEnd();
                }
            }

            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }

            // Releasing either mouse button ends a press-to-fire that SetIsPressMouse started.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                IsPressMouse = false;
            }

            if (m_GameManager.PaoDianLeftTime > 0)
            {
                m_GameManager.PaoDianLeftTime -= Time.deltaTime;
            }

            if (ShotGunIntervalTime > 0)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }

            // Player input waits until the own seat is known and the configuration has arrived,
            // because the code below reads ConfigData and MyPlayerGroup.
            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                //Esc键
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Releases the current lock before opening or closing the settlement popup.
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }
                    OnBtnJieSuan();
                }

                if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && UI_Chat == null)
                {
                    // Cycles through kinds 14..20 by id. The choice is the first fish in list
                    // order whose id is above the last one locked. With ids [7, 3, 9] and
                    // BigFishID 5, it picks 7, then 9, then wraps to the first entry, 7.
                    if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        List<Fish_40000112> BigFishs = new List<Fish_40000112>();
                        for (int i = 0; i < FishList.Count; i++)
                        {
                            if (FishList[i].FishData.btFishKind >= 14 && FishList[i].FishData.btFishKind <= 20)
                            {
                                BigFishs.Add(FishList[i]);
                            }
                        }

                        bool IsHaveLogin = false;
                        for (int i = 0; i < BigFishs.Count; i++)
                        {
                            if (BigFishs[i].FishData.dwFishID > BigFishID)
                            {
                                IsHaveLogin = true;
                                BigFishID = BigFishs[i].FishData.dwFishID;
                                Send_LockFish(true, BigFishs[i].FishData.dwFishID, BigFishs[i]);
                                break;
                            }
                        }
                        if (!IsHaveLogin)
                        {
                            if (BigFishs.Count > 0)
                            {
                                BigFishID = BigFishs[0].FishData.dwFishID;
                                Send_LockFish(true, BigFishs[0].FishData.dwFishID, BigFishs[0]);
                            }
                        }
                    }
                    else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        List<Fish_40000112> RedFishs = new List<Fish_40000112>();
                        for (int i = 0; i < FishList.Count; i++)
                        {
                            if (FishList[i].FishData.btFishKind == 21)
                            {
                                RedFishs.Add(FishList[i]);
                            }
                        }

                        bool IsHaveLogin = false;
                        for (int i = 0; i < RedFishs.Count; i++)
                        {
                            if (RedFishs[i].FishData.dwFishID > RedFishID)
                            {
                                IsHaveLogin = true;
                                RedFishID = RedFishs[i].FishData.dwFishID;
                                Send_LockFish(true, RedFishs[i].FishData.dwFishID, RedFishs[i]);
                                break;
                            }
                        }

                        if (!IsHaveLogin)
                        {
                            if (RedFishs.Count > 0)
                            {
                                RedFishID = RedFishs[0].FishData.dwFishID;
                                Send_LockFish(true, RedFishs[0].FishData.dwFishID, RedFishs[0]);
                            }
                        }
                    }
                }

                if (UI_Chat == null)
                {
                    // Releasing any lock key sends an unlock, so a keyboard lock lasts only while
                    // the key is held.
                    if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                    {
                        if (MyPlayerGroup.FollowTargetFish != null)
                        {
                            Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                        }
                    }
                }

                // Firing is requested by Space (unless chat is open), a held mouse press, or auto
                // shot.
                IsShotAction = ((UI_Chat == null && Input.GetKey(KeyCode.Space)) || IsPressMouse || IsAutoShot);

                ShotTimeOut += Time.deltaTime;
                if (IsShotAction)
                {
                    ShotTimeOut = 0;
                    if (ExitTimeOut > 0)
                    {
                        Obj_ExitNote.SetActive(false);
                    }
                    ExitTimeOut = 0;
                }
                // After iClientNotOperateTipTimes idle seconds, the exit note appears and counts
                // down from iClientExitTimes. With 10 exit seconds and 3.4 seconds elapsed, the
                // label shows 7; at 10 elapsed the player quits and the rest of the frame is
                // skipped.
                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    if (ExitTimeOut <= 0)
                    {
                        ExitTimeOut = 0;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;
                    int num = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (num <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        return;
                    }
                    else
                    {
                        UILbl_ExitTime.text = num.ToString();
                    }
                }

                RotationGun();

                if (IsShotAction)
                {
                    IsPlayShotGun();
                }

                if (UI_Chat == null)
                {
                    // Scrolling down or pressing Comma, Minus or PageDown lowers the cannon level.
                    // The mirrored inputs raise it. Both wrap around in ChangGunCode.
                    if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))
                    {
                        ChangGunCode(true);
                    }
                    //向上增大滚轮
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))
                    {
                        ChangGunCode(false);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    // Home jumps to the highest level and End to level 0. The second argument is
                    // true when the level's show number is 2.
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
                else if (Input.GetKeyDown(KeyCode.End))
                {
                    m_GameManager.MyGunLevel = (byte)(0);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
            }
        }
        
        public void RotationGun()
        {
            // A hit within 100 units on an object tagged paozuo skips aiming for this frame. While
            // a fish is locked, manual aiming is skipped as well.
            Ray ray = this.UICamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            
            if (Physics.Raycast(ray, out hit, 100f) && hit.transform.tag == "paozuo")
            {
                return;
            }
            if (MyPlayerGroup.FollowTargetFish == null)
            {
                // Arrow keys turn the cannon 40 degrees per second. localEulerAngles reads 0..360,
                // so the accepted band is up to 90 degrees either side of straight up: z of 89.5
                // plus 0.8 gives 90.3, which is rejected, and the cannon stays put.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    float LocalAngle = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    LocalAngle = LocalAngle + Time.deltaTime * 40;
                    if ((LocalAngle >= -5 && LocalAngle <= 90) || (LocalAngle >= 270 && LocalAngle <= 365))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, LocalAngle);
                    }
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    float LocalAngle = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    LocalAngle = LocalAngle - Time.deltaTime * 40;
                    if ((LocalAngle >= -5 && LocalAngle <= 90) || (LocalAngle >= 270 && LocalAngle <= 365))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, LocalAngle);
                    }
                }
                else
                {
                    NewMouseVect = Input.mousePosition;
                    // Aims only when the pointer is inside the screen and has moved since the last
                    // aim.
                    if (NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width && NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height)
                    {
                        if (!NewMouseVect.Equals(OldMouseVect))
                        {
                            OldMouseVect = NewMouseVect;
                            Vector3 realPosition = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y);
                            MouseDiretion = (realPosition - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, realPosition.z)).normalized;
                            // Vector3.Angle is unsigned, 0..180, and subtracting 90 maps straight
                            // up to 0. A direction of (1, 1) gives 45, so z is -45. A point below
                            // the cannon gives the same angle as its mirror image above it.
                            float angle = Vector3.Angle(MouseDiretion, Vector3.right);
                            MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angle - 90);
                        }
                    }
                }
            }
        }

        public void ChangGunCode(bool UpOrDown)
        {
            // Plays the switch sound, then moves one level with wrap-around. With 10 levels, going
            // down from 0 gives 9 and going up from 9 gives 0.
            StartCoroutine(PlayerChangGunCodeAudio());

            if (UpOrDown)
            {
                if (m_GameManager.MyGunLevel > 0)
                {
                    m_GameManager.MyGunLevel--;
                }
                else
                {
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                }
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
            }
            else
            {
                if (m_GameManager.MyGunLevel < (m_GameManager.ConfigData.nCannonLevelValSize - 1))
                {
                    m_GameManager.MyGunLevel++;
                }
                else
                {
                    m_GameManager.MyGunLevel = 0;
                }
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
            }

        }

        IEnumerator PlayerChangGunCodeAudio()
        {
            // The clip downloads once on first use and the field audioClip caches it.
            if (audioClip == null)
            {
                WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/Gun.u3d"));
                yield return aa;

                var bundle = aa.assetBundle;
                audioClip = bundle.Load("Gun") as AudioClip;
                bundle.Unload(false);
            }
            Audio_Gun.volume = GameSet.GameMusicVolume;
            Audio_Gun.PlayOneShot(audioClip);
        }

        public void IsPlayShotGun()
        {
            // Firing needs IsCanShoop, a state other than Jiesuan, no formation note and an
            // expired cool-down.
            bool IsCanShotGun = IsCanShoop && (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan) && !IsYuZhenNote && ShotGunIntervalTime <= 0;
            if (IsCanShotGun)
            {
                if (m_GameManager.IsEnoughMoneyOnStart)
                {
                    // Needs money of at least the current cannon value and fewer own bullets on
                    // screen than nBulletCountInSereen. If either fails, no shot is fired and no
                    // cool-down is set.
                    if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel] && MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                    {
                        // Bullet ids run 1..60001: at 60000 the counter goes to 60001, and on the
                        // next shot it resets to 0 and then becomes 1.
                        if (GameManager_40000112.Instance.BulletIDControl > 60000)
                        {
                            GameManager_40000112.Instance.BulletIDControl = 0;
                        }
                        GameManager_40000112.Instance.BulletIDControl++;
                        if (MyPlayerGroup.PowerFlag == 1)
                        {

                            Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                            Audio_ShotAudio.PlayOneShot(AudioClip_Shot2);
                        }
                        else
                        {
                            Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                            Audio_ShotAudio.PlayOneShot(AudioClip_Shot);
                        }

                        // The bullet is launched locally before the shot message goes out, using
                        // the same id and angle.
                        MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2, GameManager_40000112.Instance.BulletIDControl, m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false);

                        if (UI_Chat == null)
                        {
                            // Holding D or speed mode gives a 0.095 s interval, about 10 shots per
                            // second. Otherwise, or whenever chat is open, the interval is 0.17 s.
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
                        CMD_C_UserShoot shootMsg = new CMD_C_UserShoot();


                        shootMsg.byCannonLevelIndex = m_GameManager.MyGunLevel;
                        shootMsg.dwBulletID = GameManager_40000112.Instance.BulletIDControl;
                        // The angle is sent in tenths of a degree: z of 45.26 becomes 453, so
                        // 0..360 degrees fits in a short.
                        shootMsg.fAngle = (short)Mathf.RoundToInt((MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10));
                        is_shot_bullet = true;
                        m_GameManager.SendGameData<CMD_C_UserShoot>(shootMsg, GameTypePlatform, (int)Commond.ClientToGameServer.Shot);
                    }
                }
                else
                {

                    // When money is too low at start, the box shows iClientLessMoneyTip. The 2 s
                    // cool-down keeps the box from being rebuilt every frame, and auto shot is
                    // switched off.
                    ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                    ShotGunIntervalTime = 2f;
                    SetIsAutoShot(false);
                }
            }
        }

        public void Send_LockFish(bool isLock, uint fishID, Fish_40000112 lockFish)
        {
            // The lock is applied locally before the message is sent. Locking also resets the
            // fast-touch state of the input manager.
            MyPlayerGroup.SetLockFish(lockFish);
            CMD_C_LockFish lockFishMsg = new CMD_C_LockFish();
            lockFishMsg.btLock = (byte)(isLock ? 1 : 0);
            lockFishMsg.dwFishID = fishID;

            if (isLock)
            {
                input_manager.ResetFastTouch();
            }

            m_GameManager.SendGameData<CMD_C_LockFish>(lockFishMsg, GameTypePlatform, (int)Commond.ClientToGameServer.LookFish);
        }

        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            Fish_40000112 fishItem = null;
            int direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            // A chair that maps outside 0..5 drops the whole message.
            if (direction < 0 || direction > 5)
            {
                return;
            }
            if (PlayerGroups[direction].gameObject.activeInHierarchy)
            {
                PlayerGroups[direction].ChangeMoney(hitFishMsg.iFishScore);
            }

            if (GameSet.GameMusicVolume > 0f)
            {
                // The hit and dead-fish sounds play only for the own seat and only when game
                // volume is above zero.
                if (hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
                {
                    StartCoroutine(GetFishAudioPathByFishKind(hitFishMsg.btFishKind));
                }
            }

            Vector3 MoneyPos = PlayerGroups[direction].Trans_Center.position;
            List<MoneyPoint> moneyPointList = new List<MoneyPoint>();

            float destroyTime = 1.5f;
            // Drawn as 0 or 1 and passed to DestroyRedFishs as its effect type.
            int rand = UnityEngine.Random.Range(0, 2);

            for (int i = 0, max = FishList.Count; i < max; ++i)
            {
                var fish = FishList[i];
                if (fish == null) continue;
                if (fish.FishData.dwFishID == hitFishMsg.dwFishID)
                {
                    fishItem = fish;
                    switch (hitFishMsg.btFishKind)
                    {
                        // The multiplier is the score divided by the cannon value used: a score of
                        // 5000 with cannon 100 gives 50.
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                            int beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, MoneyPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref destroyTime);
                            playtexiao(fishItem.gameObject.transform.position, "Particle_BoomCoin");
                            break;
                        case 24:
                            // Kind 24 takes its multiplier from the base table at index kind - 1.
                            // It then kills every fish of kind FishKindGroup1 through
                            // DestroyRedFishs, with an effect time 0.1 s shorter.
                            beiLv = m_GameManager.ConfigData.fishTypeBaseMul[fishItem.FishData.btFishKind - 1].nBaseMultiple;
                            destroyTime = 1.5f;
                            PlayDeadAnimation(fishItem, MoneyPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref destroyTime);
                            playtexiao(fishItem.gameObject.transform.position, "Particle_Ice");
                            bool isYellowThunder = false;
                            DestroyRedFishs(hitFishMsg, MoneyPos, fishItem.GetFishLocalPosition(), moneyPointList, rand, destroyTime - 0.1f, isYellowThunder);
                            break;
                        case 22:
                        case 23:
                            destroyTime = 2f;
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, MoneyPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref destroyTime);
                            CMD_S_FishTrace newFishData = new CMD_S_FishTrace();
                            newFishData.btFishKind = hitFishMsg.FishKindGroup1;
                            playtexiao(fishItem.gameObject.transform.position, "Particle_BoomCoin");
                            break;
                        // Kinds 25 and 27 send no animation or money here. The client collects ids
                        // of visible living fish within 450 units with kind up to 10; kind 27 uses
                        // 550 units and kind up to 17. It sends them as the bomb list and returns,
                        // leaving the result to a later server reply.
                        case 25:
                        case 27:
                            int FishType = 10;
                            float DistanceF = 450f;
                            if (hitFishMsg.btFishKind == 27)
                            {
                                DistanceF = 550f;
                                FishType = 17;
                            }
                            List<uint> PartBombKilledList = new List<uint>();
                            CMD_C_PartBombKilledList PartBombMessnger = new CMD_C_PartBombKilledList();
                            PartBombMessnger.dwBombFishID = fishItem.FishData.dwFishID;
                            foreach (Fish_40000112 FishListObj in FishList)
                            {
                                if (FishListObj.IsCanSeen && !FishListObj.IsDead)
                                    if ((FishListObj.FishData.btFishKind) <= FishType)
                                    {
                                        if (Vector3.Distance(FishListObj.transform.localPosition, fishItem.transform.localPosition) < DistanceF)
                                        {
                                            PartBombKilledList.Add(FishListObj.FishData.dwFishID);
                                        }
                                    }
                            }
                            PartBombMessnger.nListCount = (short)PartBombKilledList.Count;
                            // Each id is appended as 4 bytes in the machine's byte order after the
                            // struct bytes, so 3 ids add 12 bytes.
                            byte[] PartBytes = new byte[PartBombKilledList.Count * 4];
                            int I = 0; 
                            foreach (uint f in PartBombKilledList)
                            {
                                byte[] Bytes = System.BitConverter.GetBytes(f);
                                Array.Copy(Bytes, 0, PartBytes, I * 4, 4);
                                I++;
                            }
                            byte[] byteData = DataParse.StructToBytes(PartBombMessnger);
                            byte[] bbyteDatata = new byte[byteData.Length + PartBytes.Length];
                            Array.Copy(byteData, 0, bbyteDatata, 0, byteData.Length);
                            Array.Copy(PartBytes, 0, bbyteDatata, byteData.Length, PartBytes.Length);
                           
                            m_GameManager.SendGameData(bbyteDatata, GameTypePlatform, (int)Commond.ClientToGameServer.SendPart_BombList);
                            return;
                        case 26:
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, MoneyPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref destroyTime);
                            playtexiao(fishItem.gameObject.transform.position, "Particle_Ding");
                            // Kind 26 freezes fish for 10 seconds by writing its id into
                            // FishStopID on every live fish.
                            FishStopTime = 10;
                            FishStopID = hitFishMsg.dwFishID;
                            for (int j = 0; j < FishList.Count; j++)
                            {
                                FishList[j].FishStopID = this.FishStopID;
                            }
                            break;
                        // Kind 28 hands everything to DaSiHaiDan. A chair id of -1 tells it not to
                        // start an energy gun, which happens when btPropMark is not 1.
                        case 28:
                            destroyTime = 0.2f;
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                            fishData.btFishKind = hitFishMsg.FishKindGroup1;
                            Fish_40000112 fishItemens = fishItem;
                            Vector3 MoneyPospens = MoneyPos;
                            int nFishScorens = hitFishMsg.iFishScore;
                            int nFishMulens = beiLv;
                            List<MoneyPoint> moneyPointListns = moneyPointList;
                            CMD_S_FishTrace fishDatans = fishData;
                            Vector3 specialPiontPosens = fishItem.GetFishLocalPosition();
                            float waitimerns = destroyTime;
                            int chairIdens;
                            if (hitFishMsg.btPropMark == 1)
                            {
                                chairIdens = hitFishMsg.wChairID;
                            }
                            else
                            {
                                chairIdens = -1;
                            }
                            StartCoroutine(DaSiHaiDan(fishItemens, MoneyPospens, nFishScorens, nFishMulens, moneyPointListns, fishDatans, specialPiontPosens, waitimerns, chairIdens));
                            break;
                        case 99:
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            destroyTime = 1f;
                            PlayDeadAnimation(fishItem, MoneyPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref destroyTime);
                            // A caught kind 27 fish also gets the tooth animation and fireworks on
                            // the catching seat.
                            if (fishItem.FishData.btFishKind == 27)
                            {
                                playtexiao(fishItem.gameObject.transform.position, "Particle_BOOM1");
                                playtexiao(fishItem.gameObject.transform.position, GamePoolManager_40000112.Instance.Tooth_Animations);
                                PlayerGroups[direction].ShowFireworks();
                            }
                            else
                            {
                                playtexiao(fishItem.gameObject.transform.position, "Particle_BOOM1");
                            }
                            break;
                        default:
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, MoneyPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref destroyTime);
                            break;
                    }
                    break;
                }
            }
            if (fishItem != null)
            {
                if (fishItem.IsShake)
                {
                    ShakeControl.Shake();
                }
            }
            else
            {
                // When the fish is not on screen, queued data with the same id is dropped from
                // FishByteDataList.
                for (int i = 0; i < GameManager_40000112.Instance.FishByteDataList.Count; i++)
                {
                    GameManager_40000112.FishDataS tempMsg = GameManager_40000112.Instance.FishByteDataList[i];
                    if (tempMsg.tempMsg.dwFishID == hitFishMsg.dwFishID)
                    {
                        GameManager_40000112.Instance.FishByteDataList.Remove(GameManager_40000112.Instance.FishByteDataList[i]);
                    }
                }
            }
            // Kind 99 brings a list of extra fish. Each is killed after a 1 s wait by
            // waitorforkillfish, with a 2.5 s death time if the main fish is missing and 1.5 s if
            // it is present.
            if (hitFishMsg.btFishKind == 99)
            {
                Vector3 PosA;
                if (fishItem == null)
                {
                    ShakeControl.Shake();
                    PosA = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    destroyTime = 2.5f;
                }
                else
                {
                    destroyTime = 1.5f;
                    PosA = fishItem.GetFishLocalPosition();
                }

                foreach (Game_Fish.HitSubFishItem item in hitFishItemList)
                {
                    // Iterates a copy because waitorforkillfish ends in DestroyFish, which removes
                    // from FishList.
                    List<Fish_40000112> FishListA = new List<Fish_40000112>(FishList);
                    bool IsFindValue = false;
                    foreach (Fish_40000112 f in FishListA)
                    {
                        if (f != null)
                        {
                            if (item.dwFishID == f.FishData.dwFishID)
                            {
                                IsFindValue = true;
                                StartCoroutine(waitorforkillfish(f, MoneyPos, hitFishMsg.byCannonLevelIndex, destroyTime, 1f));
                            }
                        }
                    }
                    // A sub-fish that is not on screen yet is dropped from the queue, so it never appears.
                    if (!IsFindValue)
                    {
                        for (int i = 0; i < GameManager_40000112.Instance.FishByteDataList.Count; i++)
                        {
                            GameManager_40000112.FishDataS tempMsg = GameManager_40000112.Instance.FishByteDataList[i];
                            if (tempMsg.tempMsg.dwFishID == item.dwFishID)
                            {
                                GameManager_40000112.Instance.FishByteDataList.Remove(GameManager_40000112.Instance.FishByteDataList[i]);
                            }
                        }
                    }
                }


            }

            // Coins start 0.1 s before the fish is removed, and a destroyTime of 0 falls back to
            // 1.5 s. For kind 24 the energy gun starts at the fish rather than at the first coin
            // point.
            if (moneyPointList.Count > 0)
            {
                if (destroyTime == 0)
                {
                    destroyTime = 1.5f;
                }
                StartCoroutine(CreateMoneyGameObjectList(moneyPointList, destroyTime - 0.1f, fishItem.FishData.btFishKind));
                if (hitFishMsg.btFishKind != 24)
                {
                    if (hitFishMsg.btPropMark == 1 )
                    {
                        StartCoroutine(CreateEnergyGun(destroyTime - 0.1f, hitFishMsg.wChairID, moneyPointList[0].FishPos));
                    }
                }
                else
                {
                    if (hitFishMsg.btPropMark == 1 )
                    {
                        if (fishItem)
                        {
                            StartCoroutine(CreateEnergyGun(destroyTime - 0.1f, hitFishMsg.wChairID, fishItem.GetFishLocalPosition()));
                        }
                    }
                }
            }

            if (fishItem == null)
            {
                // With no fish on screen, a net is shown at the capture point for 0.75 s, sized
                // for single or double cannons.
                Transform netTrans = GamePoolManager_40000112.Instance.NetSpawnPool.Spawn(GamePoolManager_40000112.Instance.GetNetTransformByIndex(direction, m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] != 2));
                netTrans.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400, false);
                netTrans.localScale = Vector3.one;
                GamePoolManager_40000112.Instance.NetSpawnPool.Despawn(netTrans, 0.75f);
            }

            // Money passed to the animation is the score in cannon units; direction above 2 marks
            // a top-row seat.
            int money = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[(int)hitFishMsg.byCannonLevelIndex];
            PlayerGroups[direction].AddMoneyAnimation(hitFishMsg.iFishScore, money, (direction > 2));

            // Kinds 17 and above, except 28, also show the big reward after the fish is gone.
            // Kinds 25 and 27 never reach this line.
            if (hitFishMsg.btFishKind >= 17 && hitFishMsg.btFishKind != 28)
            {
                StartCoroutine(ShowMoneyRewardEffect(direction, hitFishMsg.iFishScore, destroyTime));
            }
        }
        private void playtexiao(Vector3 weizhi, string psName)
        {
            // The prefab comes from the particle bundle by name, and the effect instance lives 5
            // seconds.
            GameObject effect = Instantiate(GetParticleByName(psName)) as GameObject;
            effect.transform.parent = Parent_FirstUI;
            effect.transform.position = weizhi;
            effect.transform.localScale = Vector3.one;
            Destroy(effect, 5f);
        }
        private void playtexiao(Vector3 weizhi, Transform particleT)
        {
            // Overload for a prefab already held as a Transform; this instance lives 1 second.
            Transform effect = Instantiate(particleT) as Transform;
            effect.parent = Parent_FirstUI;
            effect.position = weizhi;
            effect.localScale = Vector3.one;
            Destroy(effect.gameObject, 1f);
        }
        IEnumerator ShowMoneyRewardEffect(int direction, int iFishScore, float times)
        {
            yield return new WaitForSeconds(times);
            StartCoroutine(PlayBigEffectAoudio());
            PlayerGroups[direction].ShowMoneyRewardEffect(iFishScore, true);
        }

        IEnumerator DaSiHaiDan(Fish_40000112 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, CMD_S_FishTrace newFishData, Vector3 Vect, float waitimer, int energyChairId = -1)
        {
            // The caught fish stops updating at once and is destroyed after waitimer, 0.2 s from
            // HandleHitFish. After that, a fish of kind FishKindGroup1 appears at the same spot
            // with its dead sprite and plays the death sequence with 2.5 s.
            fishItem.enabled = false;
            Destroy(fishItem.gameObject, waitimer);
            yield return new WaitForSeconds(waitimer);
            waitimer = 2.5f;
            List<FishPoint> Fish_Poin = new List<FishPoint>();
            Fish_Poin.Add(new FishPoint { MovePoint = Vect });
            // Created with depth 215, without movement and outside FishList, so only this
            // coroutine controls it.
            GameObject FishGone = CreateFish(newFishData, Fish_Poin, 215, false, false, false);
            Fish_40000112 FishGone_fish = FishGone.GetComponent<Fish_40000112>();
            if (FishGone_fish)
            {
                FishGone_fish.UISprite_Fishs[0].enabled = false;
                FishGone_fish.UISprite_FishDead.gameObject.SetActive(true);
            }
            PlayDeadAnimation(FishGone_fish, targetPos, totalMoney, beiLv, moneyPointList, ref waitimer);
            // HandleHitFish checks this shared list before the coroutine resumes, so kind 28 coins
            // are spawned only here. Their count uses the original fish's kind.
            if (moneyPointList.Count > 0)
            {
                StartCoroutine(CreateMoneyGameObjectList(moneyPointList, waitimer - 0.1f, fishItem.FishData.btFishKind));
                if (energyChairId != -1)
                {
                    StartCoroutine(CreateEnergyGun(waitimer - 0.1f, energyChairId, moneyPointList[0].FishPos));
                }
            }
        }

        IEnumerator waitorforkillfish(Fish_40000112 fish_List, Vector3 targetPos, byte byCannonLevelIndex, float fishDeadTime, float timeswait)
        {
            yield return new WaitForSeconds(timeswait);
            // Skipped if the fish was already destroyed during the wait. Otherwise, money is the
            // base multiple times the cannon value, such as 20 x 100 = 2000.
            if (fish_List)
            {
                int fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[fish_List.FishData.btFishKind - 1].nBaseMultiple;
                int totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[byCannonLevelIndex];
                List<MoneyPoint> moneyPointList_ = new List<MoneyPoint>();

                PlayDeadAnimation(fish_List, targetPos, totalMoney, fishBeiLv, moneyPointList_, ref fishDeadTime);
                float fishDeadTime_ = fishDeadTime;
                StartCoroutine(CreateMoneyGameObjectList(moneyPointList_, fishDeadTime_, fish_List.FishData.btFishKind));
            }
        }

        IEnumerator PlayBigEffectAoudio()
        {
            // The clip downloads on the first reward and is reused afterwards.
            if (audioClip_BigEffect == null)
            {
                WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/BigEffect.u3d"));
                yield return aa;

                var bundle = aa.assetBundle;
                audioClip_BigEffect = bundle.Load("BigEffect") as AudioClip;
                Audio_BigEffect.volume = GameSet.GameMusicVolume;
                Audio_BigEffect.PlayOneShot(audioClip_BigEffect);
                bundle.Unload(false);
            }
            else
            {
                Audio_BigEffect.volume = GameSet.GameMusicVolume;
                Audio_BigEffect.PlayOneShot(audioClip_BigEffect);
            }
        }
        public IEnumerator GetFishAudioPathByFishKind(byte fishKind)
        {

            // The coin-hit sound plays for every own catch. Kinds 10 and above also pick a random
            // dead-fish sound, Fish0..Fish11.
            Audio_HitAudio.volume = GameSet.GameMusicVolume;
            Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);

            string deadFishAudioPath = string.Empty;

            if (fishKind >= 10)
            {
                deadFishAudioPath = "Fish" + UnityEngine.Random.Range(0, 12);
            }

            if (!string.IsNullOrEmpty(deadFishAudioPath))
            {
                // AudioAssets acts as a busy flag: while another dead-fish download is running,
                // this waits in 0.1 s steps, so bundles load one at a time.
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

                if (FishAudio.ContainsKey(deadFishAudioPath))
                {
                    audioClip_Fish = FishAudio[deadFishAudioPath];
                }
                else
                {
                    AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Dead/" + deadFishAudioPath + ".u3d"));
                    yield return AudioAssets;

                    var bundle = AudioAssets.assetBundle;
                    audioClip_Fish = bundle.Load(deadFishAudioPath) as AudioClip;
                    FishAudio.Add(deadFishAudioPath, audioClip_Fish);

                    bundle.Unload(false);
                    AudioAssets = null;
                }
                //播放音频
                for (int i = 0; i < Audio_DeadFishs.Length; i++)
                {
                    if (Audio_DeadFishs[i].isPlaying == false)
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
        void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType,
            float effectTime, bool isYellowThunder)
        {
            // Kills every fish of kind FishKindGroup1. Visible fish get the death animation with
            // base multiple x cannon value as money and join the shared coin list; hidden fish are
            // destroyed at once. Walks a copy because DestroyFish changes FishList.
            List<Fish_40000112> tempList = new List<Fish_40000112>(FishList);
            for (int i = 0; i < tempList.Count; i++)
            {
                Fish_40000112 fish = tempList[i];
                if (fish.FishData.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    fish.enabled = false;
                    if (fish.IsCanSeen)
                    {
                        int money = 0;
                        int beiLv = 0;

                        beiLv = m_GameManager.ConfigData.fishTypeBaseMul[fish.FishData.btFishKind - 1].nBaseMultiple;
                        money = beiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                        PlayDeadAnimation(fish, targetPos, money, beiLv, moneyPointList, ref effectTime);
                    }
                    else
                    {
                        DestroyFish(fish, 0);
                    }
                }
            }

            // Also purges queued data of that kind. The i-- keeps the index on the next entry
            // after a removal.
            for (int i = 0; i < GameManager_40000112.Instance.FishByteDataList.Count; i++)
            {
                GameManager_40000112.FishDataS TEMP = GameManager_40000112.Instance.FishByteDataList[i];
                if (TEMP.tempMsg.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    GameManager_40000112.Instance.FishByteDataList.Remove(GameManager_40000112.Instance.FishByteDataList[i]);
                    i--;
                }
            }
        }
        void AddFishDeadAnimation(Fish_40000112 fishItem, bool isGroupFish)
        {
            // Hides every living sprite and shows the dead sprite. Fish without a dead sprite are
            // left unchanged.
            if (fishItem.UISprite_FishDead != null)
            {
                foreach (UISprite fishSprite in fishItem.UISprite_Fishs)
                {
                    if (fishSprite)
                    {
                        fishSprite.enabled = false;
                    }
                }
                fishItem.UISprite_FishDead.gameObject.SetActive(true);
            }
        }

        void PlayDeadAnimation(Fish_40000112 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
        {
            // Depth 2300 draws the dying fish above live fish, and group fish go to 2500 to stay
            // above their parent.
            fishItem.SetFishDepth(2300);


            AddFishDeadAnimation(fishItem, false);
            if (fishItem == null)
            {
                return;
            }

            // Moves the fish under Parent_Fish if it sits elsewhere, such as a group fish under
            // its parent.
            if (!fishItem.transform.parent.Equals(Parent_Fish))
            {
                fishItem.transform.parent = Parent_Fish;

            }


            if (fishItem.GroupFish1 != null || fishItem.GroupFish2s.Length > 0)
            {
                if (fishItem.GroupFish1)
                {
                    Fish_40000112 groupFish = fishItem.GroupFish1.GetComponent<Fish_40000112>();
                    if (groupFish)
                    {
                        // The group fish is enabled only for SetFishDepth and disabled again,
                        // keeping it inert as CreateGroupFish left it.
                        groupFish.enabled = true;
                        groupFish.SetFishDepth(2500);
                        groupFish.enabled = false;
                        AddFishDeadAnimation(groupFish, true);
                    }
                }

                for (int i = 0; i < fishItem.GroupFish2s.Length; i++)
                {
                    if (fishItem.GroupFish2s[i])
                    {
                        Fish_40000112 groupFish = fishItem.GroupFish2s[i].GetComponent<Fish_40000112>();
                        if (groupFish)
                        {
                            groupFish.enabled = true;
                            groupFish.SetFishDepth(2500);
                            groupFish.enabled = false;
                            AddFishDeadAnimation(groupFish, true);
                        }
                    }
                }
            }

            if (totalMoney > 0)
            {
                Transform moneyNumTrans = GamePoolManager_40000112.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000112.Instance.Trans_MoneyNum);
                Vector3 localPos = fishItem.GetFishLocalPosition();
                moneyNumTrans.localPosition = new Vector3(localPos.x, localPos.y, -1100);
                // The floating number scales by kind: up to 6 gives 0.45, up to 10 gives 0.6, up
                // to 14 gives 0.8, and larger kinds 1. It returns to the pool after one play of
                // its clip.
                if (fishItem.FishData.btFishKind <= 6)
                {
                    moneyNumTrans.localScale = Vector3.one * 0.45f;
                }
                else if (fishItem.FishData.btFishKind <= 10)
                {
                    moneyNumTrans.localScale = Vector3.one * 0.6f;
                }
                else if (fishItem.FishData.btFishKind <= 14)
                {
                    moneyNumTrans.localScale = Vector3.one * 0.8f;
                }
                else
                {
                    moneyNumTrans.localScale = Vector3.one;
                }
                moneyNumTrans.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();
                moneyNumTrans.GetComponent<Animation>().PlayQueued(moneyNumTrans.GetComponent<Animation>().clip.name);
                GamePoolManager_40000112.Instance.GoldNumSpawnPool.Despawn(moneyNumTrans, moneyNumTrans.GetComponent<Animation>().clip.length);
            }

            // Only a positive multiplier adds a coin point, and CreateMoneyGameObjectList uses it
            // to decide how many coins appear.
            if (beiLv > 0)
            {
                MoneyPoint moneyPoint = new MoneyPoint();
                moneyPoint.FishPos = fishItem.GetFishLocalPosition();
                moneyPoint.TargetPos = targetPos;
                moneyPoint.FishBeilv = beiLv;
                moneyPointList.Add(moneyPoint);
            }

            // A positive destroyTime is kept. Otherwise it becomes the fish's animation length
            // plus 0.3 s, or 1.5 s without an Animation, and goes back through ref so the caller
            // times its coins the same way.
            if (destroyTime > 0)  //24被销毁时间提高为1.5s
            {
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;
            }
            else
            {
                if (fishItem.gameObject.GetComponent<Animation>() != null)
                {

                    destroyTime = fishItem.gameObject.GetComponent<Animation>().clip.length + 0.30f;
                }
                else
                {
                    destroyTime = 1.5f;
                }
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;               
            }
        }

        public void DestroyFish(Fish_40000112 fishItem, float time)
        {
            // Null is ignored. The fish stops, is marked dead, leaves FishList and the kind 20
            // table, and releases the own lock if it was the target; with time > 0 the object is
            // removed later.
            if (fishItem)
            {
                fishItem.IsCanMove = false;
                fishItem.FishStopID = 0;
                fishItem.IsDead = true;
                FishList.Remove(fishItem);
                if (_liKuiFishDic.ContainsKey(fishItem.FishData.dwFishID))
                {
                    _liKuiFishDic.Remove(fishItem.FishData.dwFishID);
                }
                if (fishItem.Equals(Instance.MyPlayerGroup.FollowTargetFish))
                {
                    Instance.Send_LockFish(false, fishItem.FishData.dwFishID, null);
                }
                if (time > 0)
                {
                    Destroy(fishItem.gameObject, time);
                }
                else
                {
                    Destroy(fishItem.gameObject);
                }

            }
        }


        IEnumerator CreateEnergyGun(float waitTime, int chairId, Vector3 fishPos)
        {
            // The icon rises at 1000 units/s, slowing by 3333/s², for about 0.3 s and 150 units.
            // It then falls back, speeding up until it reaches 900, about 121 units, and ends
            // roughly 28 units above the fish. For top seats the motion and the icon are flipped.
            yield return new WaitForSeconds(waitTime);
            int direction = m_GameManager.GetFishPlayerDirection(chairId);
            if (direction < 0 || direction > 5)
            {
                yield break;
            }
            Transform icon = Instantiate(GamePoolManager_40000112.Instance.EnergyGunIcon) as Transform;
            icon.parent = Parent_GameUI;
            icon.localPosition = fishPos;
            icon.localScale = Vector3.one;
            bool isReversal = direction >= 3;
            if (isReversal)
            {
                icon.Rotate(new Vector3(180, 0, 0));
            }
            float speed = 1000;
            float acc = 3333;
            while (speed > 0)
            {
                icon.localPosition += new Vector3(0, Time.deltaTime * speed * (isReversal ? -1 : 1), 0);
                speed -= acc * Time.deltaTime;
                yield return null;
            }

            while (speed < 900)
            {
                icon.localPosition -= new Vector3(0, Time.deltaTime * speed * (isReversal ? -1 : 1), 0);
                speed += acc * Time.deltaTime;
                yield return null;
            }
            icon.localPosition = new Vector3(icon.localPosition.x, icon.localPosition.y, -2500);

            yield return new WaitForSeconds(0.5f);

            TweenPosition tp = icon.GetComponent<TweenPosition>();
            tp.from = icon.localPosition;

            // The target is the seat's second cannon position added up through two parent levels,
            // with y mirrored for top seats.
            Vector3 targetPos = PlayerGroups[direction].Obj_Gun_Two.transform.localPosition;
            if (PlayerGroups[direction].Obj_Gun_Two.transform.parent)
            {
                targetPos += PlayerGroups[direction].Obj_Gun_Two.transform.parent.localPosition;
            }
            if (PlayerGroups[direction].Obj_Gun_Two.transform.parent.parent)
            {
                targetPos += PlayerGroups[direction].Obj_Gun_Two.transform.parent.parent.localPosition;
            }
            tp.to = new Vector3(targetPos.x, targetPos.y * (isReversal ? -1 : 1), -2500);
            tp.enabled = true;
            icon.GetComponent<TweenScale>().enabled = true;
            // The icon is destroyed when the tween ends, and SetEnergyGun receives the same
            // duration.
            Destroy(icon.gameObject, tp.duration);
            PlayerGroups[direction].SetEnergyGun(tp.duration);
        }

        IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime, int FishID)
        {
            // Every caller shown passes a fish kind as FishID. A multiplier below 10 spawns that
            // many small coins; 10 or more spawns large coins, with the count taken from the kind
            // table below and 3 by default.
            yield return new WaitForSeconds(waitTime);

            for (int i = 0; i < moneyPointList.Count; i++)
            {
                MoneyPoint moneyPoint = moneyPointList[i];
                int moneyNum = moneyPoint.FishBeilv;

                if (moneyNum >= 10)
                {
                    moneyNum = 3;
                    switch (FishID)
                    {
                        case 10:
                            moneyNum = 2;
                            break;
                        case 11:
                        case 12:
                            moneyNum = 3;
                            break;
                        case 13:
                            moneyNum = 4;
                            break;
                        case 14:
                        case 15:
                            moneyNum = 5;
                            break;
                        case 16:
                        case 17:
                            moneyNum = 6;
                            break;
                        case 18:
                            moneyNum = 11;
                            break;
                        case 19:
                            moneyNum = 12;
                            break;
                        case 20:
                        case 21:
                            moneyNum = 11;
                            break;
                        case 22:
                            moneyNum = 7;
                            break;
                        case 23:
                            moneyNum = 9;
                            break;
                        case 25:
                        case 26:
                            moneyNum = 10;
                            break;
                        case 27:
                            moneyNum = 12;
                            break;
                        default:
                            break;
                    }
                }
                Vector3 newDirect = new Vector3(1, 0.3f, 1);
                for (int j = 0; j < moneyNum; j++)
                {
                    int distance = 0;
                    Transform moneyTrans;
                    if (moneyPoint.FishBeilv >= 10)
                    {
                        moneyTrans = GamePoolManager_40000112.Instance.Money5Assets;
                        // Coins spread along (1, 0.3, 1) using integer arithmetic. Three large
                        // coins get offsets -105, -35 and 35; four small coins get -100, -50, 0
                        // and 50.
                        distance = 70 * j - moneyNum * 70 / 2;
                    }
                    else
                    {
                        moneyTrans = GamePoolManager_40000112.Instance.Money1Assets;
                        distance = 50 * j - moneyNum * 50 / 2;
                    }

                    Transform moneyGoTrans = GamePoolManager_40000112.Instance.GoldSpawnPool.Spawn(moneyTrans);
                    moneyGoTrans.localScale = Vector3.one;
                    moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;
                    moneyGoTrans.localPosition = new Vector3(moneyGoTrans.localPosition.x, moneyGoTrans.localPosition.y, -1100);
                    // Each coin flies to the seat's target point, keeping its own world z.
                    moneyGoTrans.GetComponent<MoneyGold_40000112>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));

                }
            }
        }

        void InvokeChangeSceneEnd()
        {
            // Ends a scene change. It moves to the formation state, makes the new background the
            // foreground, resets the thumb and clears the freeze, then restarts music and fish
            // data loading and frees unused assets.
            m_GameManager.CurrentGameState = GameState.GameState_FishZhen;
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
            BackgroundSlider.thumb.gameObject.SetActive(false);
            BackgroundSlider.thumb.gameObject.transform.localPosition = new Vector3(568, 0, 0);
            //鱼停
            FishStopID = 0;
            FishStopTime = 0;

            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }

            WuKon_Num = 0;

            DeadRedFishList.Clear();

            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(m_GameManager.LoadFishXml(0));
            m_GameManager.CreateYuZhenFishRestAndStart();

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        public IEnumerator ChangeSence(int imgIndex)
        {
            // Starts a scene change. Jiesuan state blocks firing and ordinary fish creation, and
            // Update wipes the slider over 4 s before InvokeChangeSceneEnd. Textures are cached
            // per index.
            curBgIndex = imgIndex;
            if (BgTexture.ContainsKey(imgIndex))
            {
                BackgroundSlider.backgroundWidget.mainTexture = BgTexture[imgIndex];
            }
            else
            {
                WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
                yield return aa;

                var bundle = aa.assetBundle;
                Texture tmp = bundle.Load("Backgroud_" + imgIndex) as Texture;
                BackgroundSlider.backgroundWidget.mainTexture = tmp;
                BgTexture.Add(imgIndex, tmp);
                bundle.Unload(false);
            }
            BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
            BackgroundSlider.thumb.gameObject.SetActive(true);
            GameManager_40000112.Instance.CurrentGameState = GameState.GameState_Jiesuan;
            ChangeSceneTime = 4;
            BackgroundSlider.value = 1;

            if (audioClip_Wave == null)
            {
                WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/Wave.u3d"));
                yield return aa;

                var bundle = aa.assetBundle;
                audioClip_Wave = bundle.Load("Wave") as AudioClip;
                bundle.Unload(false);

            }

            Audio_Wave.volume = GameSet.GameMusicVolume;
            Audio_Wave.PlayOneShot(audioClip_Wave);
        }

        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            // Sets the foreground background directly and does not use the BgTexture cache.
            curBgIndex = imgIndex;
            WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return aa;

            var bundle = aa.assetBundle;
            BackgroundSlider.foregroundWidget.mainTexture = bundle.Load("Backgroud_" + imgIndex) as Texture;
            bundle.Unload(false);
        }

        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID, float aheadTime = 0)
        {
            // Every fish in a ring starts at the center, then heads for a point 10 units away,
            // along the left direction rotated by j x 360/n degrees. With n = 4 the directions are
            // (-1,0), (0,-1), (1,0) and (0,1).
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            FishPoint fishPoint = new FishPoint();
            fishPoint.MovePoint = centerPoint;

            // The server speed is in hundredths: 150 becomes 1.5.
            fishPoint.MoveSpeed = msg.nSpead * 0.01f;

            // With aheadTime > 0, each fish is created hidden and 0.05 s apart until aheadTime
            // runs out. The whole ring is made ready together after its last fish.
            bool tmpTag = aheadTime > 0 ? true : false;

            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                float angle = 360f / msg.nFishCountEveryCircle;
                List<Fish_40000112> tmpFishList = new List<Fish_40000112>();
                for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                {
                    List<FishPoint> fishPointList = new List<FishPoint>();
                    fishPointList.Add(fishPoint);
                    float degAngle = angle * j * Mathf.Deg2Rad;
                    float sinDegAngle = Mathf.Sin(degAngle);
                    float cosDegAngle = Mathf.Cos(degAngle);
                    Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle,
                        beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                    Vector3 newPoint = newDirect * 10 + centerPoint;
                    FishPoint fishPoint1 = new FishPoint();
                    fishPoint1.MovePoint = newPoint;
                    fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                    fishPointList.Add(fishPoint1);
                    CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                    fishData.dwFishID = FishID[i * msg.nFishCountEveryCircle + j];
                    fishData.btFishKind = msg.btFishKind;
                    fishData.FishKindGroup1 = 0;
                    fishData.FishKindGroup2 = 0;
                    fishData.FishKindGroup3 = 0;
                    fishData.FishKindGroup4 = 0;
                    fishData.nInitCount = 2;

                    // On a reconnect during a formation no fish are created, but the timing waits
                    // still run.
                    if (!m_GameManager.isReconnectInYuZhen)
                    {
                        // isYuZhen lets creation through Jiesuan state. The depth argument is
                        // replaced by GetFishLayer because the fish joins FishList.
                        GameObject fishGO = CreateFish(fishData, fishPointList, depth, true, true, true);
                        if (fishGO)
                        {
                            Fish_40000112 fish = fishGO.GetComponent<Fish_40000112>();
                            if (tmpTag)
                            {
                                fish.YuZhenUnReady();
                                tmpFishList.Add(fish);
                            }
                        }

                    }
                    if (aheadTime > 0)
                    {
                        aheadTime -= 0.05f;
                        yield return new WaitForSeconds(0.05f);
                    }
                }

                if (!m_GameManager.isReconnectInYuZhen)
                {
                    int tmpCount = tmpFishList.Count;
                    for (int k = 0; k < tmpCount; k++)
                    {
                        tmpFishList[k].YuZhenReady();
                    }
                }
                yield return null;
            }
        }

        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)  //红鱼瞄准鱼 一波鱼的阵
        {
            // If the red fish of this message is listed as dead, the coroutine waits 21 times 0.1
            // s, about 2.1 s, before it starts.
            Fish_40000112 redFish = DeadRedFishList.Find(delegate(Fish_40000112 item)
            {
                return item.FishData.dwFishID == msg.dwFishID;
            });
            int tempCount = 0;
            while (redFish != null)
            {
                if (tempCount > 20)
                {
                    break;
                }
                tempCount++;
                yield return new WaitForSeconds(0.1f);
            }
            DeadRedFishList.Remove(redFish);

            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);

            // Pause between rings by kind: 1.2 s up to kind 4, 1.5 s for kinds 5..8 and 2 s
            // otherwise.
            float waitTime = 2;
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }

            // The center moves to the live fish with the message id when one exists.
            for (int i = 0; i < this.FishList.Count; ++i)
            {
                if (FishList[i].FishData.dwFishID == msg.dwFishID)
                {
                    Debug.LogError(" 查找到了这条百发百中的鱼！");
                    centerPoint = FishList[i].gameObject.transform.localPosition;
                }
            }

            FishPoint fishPoint = new FishPoint();
            fishPoint.MovePoint = centerPoint;

            fishPoint.MoveSpeed = msg.nSpead * 0.01f;

            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                // Rings are created only while CurrentGameState has the value 0.
                if ((int)m_GameManager.CurrentGameState == 0)
                {
                    // Float step: 7 fish give about 51.43 degrees each, so the ring spans the
                    // full circle.
                    float angle = 360f / msg.nFishCountEveryCircle;
                    for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        List<FishPoint> fishPointList = new List<FishPoint>();
                        fishPointList.Add(fishPoint);
                        float degAngle = angle * j * Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle,
                            beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                        Vector3 newPoint = newDirect * 10 + centerPoint;
                        FishPoint fishPoint1 = new FishPoint();
                        fishPoint1.MovePoint = newPoint;
                        fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                        fishPointList.Add(fishPoint1);
                        CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                        // Ids are consecutive: with start 100 and 8 per ring, ring 1 slot 3 is
                        // 111. The id equal to dwRedFishID becomes kind 21, carrying the ring kind
                        // in FishKindGroup1.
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
                        CreateFish(fishData, fishPointList, depth, true, true, false);
                    }
                    yield return new WaitForSeconds(waitTime);
                }
            }
        }

        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {
            // At least two points are needed to get the direction of travel.
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            // Points backwards from the second point to the first. Fish i starts i x nFishDistance
            // behind the path start: with a distance of 80, fish 2 starts 160 units back.
            Vector3 moveDir = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
            for (uint i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishTrace = new CMD_S_FishTrace();
                fishTrace.btFishKind = specialTrace.btFishKind;
                fishTrace.dwFishID = specialTrace.dwStartFishID + i;
                // nInitCount is the number of shared points, even when a lead-in point is
                // inserted.
                fishTrace.nInitCount = (short)pointsList.Count;
                List<FishPoint> pList = new List<FishPoint>(pointsList);

                if (i != 0)
                {
                    FishPoint point = new FishPoint();
                    point.MovePoint = moveDir * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
                    point.MoveSpeed = pointsList[0].MoveSpeed;
                    pList.Insert(0, point);
                }



                CreateFish(fishTrace, pList, depth, true, true);
            }
        }

        public int GetFishDepthByFishKind(int fishKind)
        {


            if (fishKind <= 7)
            {
                return UnityEngine.Random.Range(49, 52);
            }
            else if (fishKind > 7 && fishKind <= 16 || fishKind == 28)
            {
                return UnityEngine.Random.Range(47, 51);
            }
            else if (fishKind == 29)
            {
                return 40;
            }
            else if (fishKind == 28)
            {
                return 11;
            }
            else
            {
                return UnityEngine.Random.Range(12, 14);
            }
        }

        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            // Formation depth is 60 minus the normal depth, so kind 5 gets 9..11. Kind 23 is fixed
            // at 10.
            if (fishKind == 23)
            {
                return 10;
            }
            int depth = 60 - GetFishDepthByFishKind(fishKind);
            return depth;
        }

        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList, bool isYuZhen = false)
        {
            // Fish that join FishList take their depth from GetFishLayer, which ignores the depth
            // argument.
            if (isAddToFishList)
            {
                depth = GetFishLayer;
            }
            // During Jiesuan, only formation fish are created. Before the config arrives, none
            // are.
            if (m_GameManager.CurrentGameState == GameState.GameState_Jiesuan && !isYuZhen)
            {
                return null;
            }

            if (!m_GameManager.HasReceiveConfigData)
            {
                return null;
            }

            GameObject fishGO;
            try
            {
                // A kind with no loaded prefab, or outside FishAssets, is logged and yields null.
                fishGO = Instantiate(FishAssets[fishData.btFishKind]) as GameObject;
            }
            catch (Exception)
            {
                Debug.Log(fishData.btFishKind);
                return null;
            }
            fishGO.transform.parent = Parent_Fish;
            if (fishData.btFishKind == 20)
            {
                fishGO.layer = LayerMask.NameToLayer("FishCollider");
            }
            else
            {
                fishGO.layer = LayerMask.NameToLayer("Fish");
            }
            fishGO.transform.localPosition = pointsList[0].MovePoint;
            fishGO.transform.localScale = Vector3.one;

            // Named Fish_kind_id, such as Fish_12_345.
            fishGO.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID.ToString();

            Fish_40000112 fish = fishGO.GetComponent<Fish_40000112>();
            fish.FishPointList = pointsList;
            fish.FishData = fishData;
            fish.isYuZhenYu = isYuZhen;

            bool isSetSmallFishDepth = false;

            // Kinds 22 and 23 carry a fish of kind FishKindGroup1 in every Parent_GroupFish2s
            // slot. Kind 24 carries one group fish in Parent_GroupFish1.
            if (fishData.btFishKind == 22 || fishData.btFishKind == 23)
            {
                isSetSmallFishDepth = true;
                fish.GroupFish2s = new GameObject[fish.Parent_GroupFish2s.Length];
                for (int i = 0; i < fish.Parent_GroupFish2s.Length; i++)
                {
                    fish.GroupFish2s[i] = CreateGroupFish(fishData.FishKindGroup1, fish.Parent_GroupFish2s[i], false, depth);
                }
            }
            else if (fishData.btFishKind == 24)
            {
                isSetSmallFishDepth = true;
                if (isAddToFishList)
                {
                    depth = GetFishLayer;
                }
                fish.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fish.Parent_GroupFish1, true, depth);
            }
            else if (fishData.btFishKind == 20)
            {
                // Kind 20 shows its multiplier and gets a FishEatFish component. Nonzero ids are
                // registered for LiKuiEatFish.
                fish.SetLabelNumText(fishData.iBaseMul);
                FishEatFish_40000112 fishEat = fish.gameObject.AddComponent<FishEatFish_40000112>();
                fishEat.dwFishId = fishData.dwFishID;
                if (fishData.dwFishID > 0)
                    _liKuiFishDic.Add(fishData.dwFishID, fish);
            }

            if (!isSetSmallFishDepth)
            {
                // With group fish, the parent is drawn 3 below the given depth: depth 40 puts the
                // parent at 37 and its group fish at 40.
                fish.SetFishDepth(depth);
            }
            else
            {
                fish.SetFishDepth(depth - 3);  //子鱼应该高于父鱼的
            }

            if (isInitMove)
            {
                fish.InitMoveData();
            }

            // Only listed fish take part in locking, bombs, freezes and hit lookups.
            if (isAddToFishList)
            {
                FishList.Add(fish);
            }
            return fishGO;
        }

        private GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
        {
            // Returns null when the kind has no prefab. The collider is off so hits register on
            // the parent, and the component is disabled so the fish just follows its parent slot.
            if (FishAssets[(int)groupKind])
            {
                GameObject groupFish = (GameObject)Instantiate(FishAssets[(int)groupKind]);
                groupFish.transform.parent = parentTrans;
                groupFish.transform.localPosition = Vector3.zero;
                groupFish.transform.localEulerAngles = Vector3.zero;
                groupFish.GetComponent<Collider>().enabled = false;
                Fish_40000112 groupFishItem = groupFish.GetComponent<Fish_40000112>();
                groupFishItem.SetFishDepth(depth);
                groupFishItem.GroupFishKind = groupKind;
                groupFishItem.SetGroupFishScale();
                groupFishItem.enabled = false;
                return groupFish;
            }
            return null;
        }
        void OnToggleQuanPing()
        {

        }
        void SetIsAutoShot(bool isSetAutoShot)
        {
            // Shows the auto-shot button while auto shot is on and its cancel twin while it is
            // off.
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
        void OnBtnAutoShot()
        {
            // While a popup is open, this click closes it instead of enabling auto shot.
            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
                return;
            }
            else if(CurrentBoxObj!=null)
            {
                Destroy(CurrentBoxObj);
                return;
            }
            SetIsAutoShot(true);
        }
        void OnBtnCancelAutoShot()
        {
            SetIsAutoShot(false);
        }

        public void OnBtnJieSuan()
        {
            // Pressing again while the settlement is open closes it. Any other popup is destroyed
            // before the settlement loads.
            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
                return;
            }
            else if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            StartCoroutine(JieSuanLoad());
        }
        IEnumerator JieSuanLoad()
        {
            CurrentBoxObj = Instantiate(JS_GroupObject) as GameObject;
            // Yielding a plain object waits one frame in a Unity coroutine. After that, the popup
            // is placed, auto shot stops and the balance request is sent.
            yield return CurrentBoxObj;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement_40000112>();
            SetIsAutoShot(false);
            m_GameManager.SendGameData(GameTypePlatform, (int)Commond.ClientToGameServer.Balance);
        }

        void OnBtnGameSet()
        {
            // Toggles the settings popup in the same way as OnBtnJieSuan.
            if (UI_GameSet != null)
            {
                UI_GameSet.OnClosePress();
                return;
            }
            else if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(GameSetLoad());
        }
        IEnumerator GameSetLoad()
        {
            CurrentBoxObj = Instantiate(GameSet_GroupObject) as GameObject;
            yield return CurrentBoxObj;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_40000112>();
            SetIsAutoShot(false);
        }

        void OnBtnLockFish_ok()
        {
            OnBtnLockFish(true);
        }
        void OnBtnCanSelLockFish()
        {
            OnBtnLockFish(false);
        }

        public void OnBtnLockFish(bool IsCanLock)
        {
            // Enabling only swaps the buttons. Disabling also releases a current lock.
            if (IsCanLock)//加锁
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

        void OnBtnSpeed()
        {
            // Speed mode shortens the shot interval in IsPlayShotGun to 0.095 s.
            isSpeed = true;
            UIBtn_Speed.gameObject.SetActive(true);
            UIBtn_CancelSpeed.gameObject.SetActive(false);
        }
        void OnBtnCancelSpeed()
        {
            isSpeed = false;
            UIBtn_Speed.gameObject.SetActive(false);
            UIBtn_CancelSpeed.gameObject.SetActive(true);
        }
        void OnBtnBeilv()
        {
            // Toggles the multiplier table popup, like the other menus.
            if (UI_Beilv != null)
            {
                UI_Beilv.OnBtnClosePress();
                return;
            }
            else if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(BeilvLoad());
        }
        IEnumerator BeilvLoad()
        {
            CurrentBoxObj = Instantiate(FishBase_GroupObject) as GameObject;
            yield return CurrentBoxObj;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Beilv = CurrentBoxObj.GetComponent<UIHelp_40000112>();
            SetIsAutoShot(false);
        }
        public void OnBtnHelp()
        {
            // Toggles the help popup, like the other menus.
            if (UI_Help != null)
            {
                UI_Help.OnBtnClosePress();
                return;
            }
            else if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(HelpLoad());
        }
        IEnumerator HelpLoad()
        {
            CurrentBoxObj = Instantiate(Help_GroupObject) as GameObject;
            yield return CurrentBoxObj;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Help = CurrentBoxObj.GetComponent<UIHelp_40000112>();
            SetIsAutoShot(false);
        }

        public void StartMaqMsg()
        {
            // Starts the cycle only when the marquee is hidden, dropping a pending call so two
            // cycles never run.
            if (!Obj_ZouMaDeng.activeInHierarchy)
            {
                CancelInvoke("InvokeMaqMsg");
                InvokeMaqMsg();
            }
        }
        public void InvokeMaqMsg()
        {
            // Shows the oldest message and removes it, then runs again every 10 s. Entries with
            // iGameID 0 are skipped at once, and an empty queue hides the marquee.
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
                    string msg = CommonManager.ByteArrayToString(maqMsg.szMsgContent);
                    int oldIndex = 0;
                    string showMsg = string.Empty;
                    while (true)
                    {
                        // Each "<|" marker is followed by a one-digit colour index into
                        // HallManager.MaqColors, with white when out of range. The text before the
                        // marker is wrapped as NGUI colour markup, and five characters from the
                        // marker on are skipped. A message with no marker is shown as is.
                        int index = msg.IndexOf("<|", oldIndex);
                        if (index < 0)
                        {
                            break;
                        }
                        // A non-digit after the marker makes int.Parse throw. The message is
                        // logged, skipped and still removed.
                        int colorIndex = int.Parse(msg.Substring(index + 2, 1));
                        string color = string.Empty;
                        if (colorIndex >= 0 && colorIndex < HallManager.MaqColors.Length)
                        {
                            color = HallManager.MaqColors[colorIndex];
                        }
                        else
                        {
                            color = "[ffffff]";
                        }
                        string indexMsg = msg.Substring(oldIndex, index - oldIndex);
                        showMsg += color + indexMsg + "[-]";
                        oldIndex = index + 5;
                    }
                    if (string.IsNullOrEmpty(showMsg))
                    {
                        showMsg = msg;
                    }
                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = showMsg;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                HallManager.MaqMsgList.RemoveAt(0);
            }
            else
            {
                Obj_ZouMaDeng.SetActive(false);
            }
            Invoke("InvokeMaqMsg", 10);
        }

        //按钮容器收放
        private void ClickLeftRetractBtn()
        {
            // The left container toggles together with the right one, through
            // ClickRightRetractBtn.
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }
        private void ClickRightRetractBtn()
        {
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }
        private void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            // The parent must hold two TweenPosition components: the first collapses, the second
            // expands.
            TweenPosition[] tps = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                tps[0].ResetToBeginning();
                tps[0].Play();
            }
            else
            {
                tps[1].ResetToBeginning();
                tps[1].Play();
            }

            if (_btn == null)
                return;
            TweenRotation tr = _btn.GetComponent<TweenRotation>();
            TweenPosition tp = _btn.GetComponent<TweenPosition>();
            // The button animations follow the right container's state, whichever container was
            // passed.
            if (is_retract_right_btn)
            {
                if (tr != null)
                {
                    tr.Play();
                }
                if (tp != null)
                {
                    tp.Play();
                }
            }
            else
            {
                if (tr != null)
                {
                    tr.PlayReverse();
                }
                if (tp != null)
                {
                    tp.PlayReverse();
                }
            }
        }

		//粒子播放代码
        public GameObject GetParticleByName(string psName)
        {
            // Loads "<name>_Prefab" from the particle bundle. It returns null until InitAsset has
            // loaded that bundle and after DestroyParticleAB.
            GameObject _go = null;
            if (_particleAB)
            {
                _go = _particleAB.Load(psName + "_Prefab") as GameObject;
            }
            return _go;
        }

        /// <summary>
        /// Menu prefabs loaded by InitAsset and instantiated by the popup loaders and ShowBoxMsg.
        /// </summary>
        UnityEngine.Object JS_GroupObject;
        UnityEngine.Object Help_GroupObject;
        UnityEngine.Object GameSet_GroupObject;
        UnityEngine.Object FishBase_GroupObject;
        UnityEngine.Object ShowBox_GroupObject;


        #region 优化代码

        /// <summary>
        /// Added on first EventRegister. It raises the touch events handled below.
        /// </summary>
        private FishInputManager input_manager;
        private bool _isChangeEndStart = false;//切换场景后是否开始状态
        private float _changeSceneEndTime = 0;//切换场景后1秒钟开始展示鱼阵
        private static GameUIManager_40000112 myInstance;

        private AudioClip audioClip;

        private AudioClip audioClip_BigEffect;

        /// <summary>
        /// Non-null while a dead-fish sound bundle downloads; GetFishAudioPathByFishKind waits on
        /// it.
        /// </summary>
        private WWW AudioAssets;

        private AudioClip audioClip_Wave;

        private static ButtonEvent abl;

        private void OptimizeInit()
        {
            // EventRegister runs first so the input manager exists before any gesture arrives.
            EventRegister(true);
            ShowNewbieGuide();
            StartCoroutine(LoadDoubleHitAudioCilp());
        }

        //注册本地事件
        private void EventRegister(bool _register)
        {
            // Creates the input manager on first call. Passing false removes exactly the handlers
            // added by true.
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

        public void InitInputManager()
        {
            // Call after MyPlayerGroup is known, because its GameObject is passed to Init.
            if(input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.gameObject);
            }
        }

        //双点触碰切换炮炉
        private void MoveMouseChangePao(bool _is_left)
        {
            // A two-finger move clicks the seat's left or right switch button, ignored before the
            // seat is known.
            if (MyPlayerGroup == null)
            {
                return;
            }
            if (_is_left)
            {
                MyPlayerGroup.leftbutton.OnClick();
            }
            else
            {
                MyPlayerGroup.rightbutton.OnClick();
            }
        }

        //长按屏幕触碰事件
        private void TouchLongTime()
        {
            // A long press toggles auto shot; turning it on is blocked while a popup is open.
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            else
            {
                OnBtnAutoShot();
            }
        }

        //连点屏幕触发事件
        private void TouchFast(bool _is_fast)
        {
            // While a fish is locked, speed changes are ignored unless a bullet was sent this
            // frame.
            if (MyPlayerGroup.FollowTargetFish != null && !is_shot_bullet)
            {
                return;
            }
            if (_is_fast)
            {
                OnBtnSpeed();
            }
            else
            {
                OnBtnCancelSpeed();
            }
        }

        //拖移屏幕触碰时间
        private void TouchRetractMove(bool _is_left)
        {
            // Acts only when the drag direction matches the collapsed flag, so repeating the same
            // drag does nothing.
            if (is_retract_right_btn == _is_left)
            {
                ClickRightRetractBtn();
            }
        }

        public void SetIsPressMouse(bool _is_press)
        {
            IsPressMouse = _is_press;
        }

        //显示新手指引
        private void ShowNewbieGuide()
        {
            // The key is the room id plus "_NewGuide". A missing key reads as 0, which shows the
            // guide; HideNewbieGuide stores 1.
            int show_guide = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide");

            if (show_guide == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        private IEnumerator CreateNewbieGuide()
        {
            // Shows the Tips_01 child and hides it on click, storing the flag so it does not
            // appear again.
            Transform _tips = Parent_FirstUI.FindChild("Tips_01");
            _tips.gameObject.SetActive(true);
            UIButton _btn = _tips.GetComponent<UIButton>();
            EventDelegate.Set(_btn.onClick, () =>
            {
                HideNewbieGuide(_tips.gameObject);
            });
            yield return new WaitForEndOfFrame();
        }

        private void HideNewbieGuide(GameObject _go)
        {
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }

        public void DoubleHit(int _count)
        {
            // Sound plays only at combo counts 2, 6 and 10: 2 and 6 use their own clips and 10
            // uses clip 8. It plays on the first idle source, and the count always goes to the
            // seat.
            if (_count == 2 || _count == 6 || _count == 10)
            {
                if (_count >= 8)
                {
                    AudioClip clip = double_hit_clip_dic[8];
                    foreach (AudioSource source in double_hit_audio_source)
                    {
                        if (!source.isPlaying)
                        {
                            source.volume = GameSet.GameMusicVolume;
                            source.PlayOneShot(clip);
                            break;
                        }
                    }
                }
                else
                {
                    AudioClip clip = double_hit_clip_dic[_count];
                    foreach (AudioSource source in double_hit_audio_source)
                    {
                        if (!source.isPlaying)
                        {
                            source.volume = GameSet.GameMusicVolume;
                            source.PlayOneShot(clip);
                            break;
                        }
                    }
                }

            }

            MyPlayerGroup.DoubleHit(_count);
        }

        private IEnumerator LoadDoubleHitAudioCilp()
        {
            // Up to four sources are found by child path, and missing children are skipped.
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
                // Clips kill2..kill8 come from each bundle's main asset. This local AudioAssets is
                // separate from the field, so these downloads do not block dead-fish sounds.
                WWW AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/kill" + i + ".u3d"));
                yield return AudioAssets;

                var bundle = AudioAssets.assetBundle;
                AudioClip audioClip_kill = bundle.mainAsset as AudioClip;
                double_hit_clip_dic.Add(i, audioClip_kill);
                bundle.Unload(false);
                AudioAssets = null;
            }

        }

        public void ShowBoxMsg(string msg)
        {
            // The message box is built once and reused. Building it also makes it CurrentBoxObj,
            // so opening another menu destroys it.
            if (UI_ShowBox == null)
            {
                CurrentBoxObj = Instantiate(ShowBox_GroupObject) as GameObject;
                CurrentBoxObj.transform.parent = Parent_SecondUI;
                CurrentBoxObj.transform.localPosition = Vector3.zero;
                CurrentBoxObj.transform.localScale = Vector3.one;
                UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox_40000112>();
            }
            UI_ShowBox.ShowBoxMsg(msg, () => { });
        }

        /// <summary>
        /// 鱼吃鱼
        /// </summary>
        public void LiKuiEatFish(CMD_S_LIKUI_EATFISH_BROADCAST eatFishData)
        {
            // Updates the eater's multiplier label from the broadcast, then removes the eaten fish
            // at once. If the eaten id is not on screen, DestroyFish receives null and does
            // nothing.
            Fish_40000112 liKuiFish;
            if (_liKuiFishDic.TryGetValue(eatFishData.dwLiKuiFishID, out liKuiFish))
            {
                if (liKuiFish)
                {
                    liKuiFish.SetLabelNumText(eatFishData.iLiKuiBaseMul);                    
                }
            }

            Fish_40000112 eatFish = null;
            foreach (Fish_40000112 fish in FishList)
            {
                if (fish.FishData.dwFishID == eatFishData.dwEatFishID)
                {
                    eatFish = fish;
                    break;
                }
            }
            DestroyFish(eatFish, 0);
        }

        void OnDestroy()
        {
            // Releases the particle bundle and the cached instance so Instance searches again next
            // time.
            DestroyParticleAB();
            myInstance = null;
        }

        public void DestroyParticleAB()
        {
            if (_particleAB)
            {
                // Unloading with true also destroys the particle prefabs loaded from the bundle.
                _particleAB.Unload(true);
            }
            _particleAB = null;
        }
        #endregion

        public GameManager_40000112 m_GameManager
        {
            get
            {
                // Every read goes to GameManager_40000112.Instance rather than a stored reference.
                return GameManager_40000112.Instance;
            }
        }


        public static GameUIManager_40000112 Instance
        {
            get
            {
                // Finds the component in the scene on first use and caches it until OnDestroy.
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000112)) as GameUIManager_40000112;
                }
                return myInstance;
            }
        }
    }
}
