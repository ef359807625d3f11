/*
 * Runs the client side of a six-seat shooting table: it builds the cannon groups, loads fish
 * prefabs, particles and sounds from asset bundles, turns local input into cannon rotation, shots
 * and fish locks sent through GameManager_40000110, and turns server hit messages into death
 * animations, flying coins and score pop-ups. Start begins asset loading, and only after fish and
 * particles are loaded does InitAsset tell the game manager to start listening, so spawn messages
 * cannot reach CreateFish before FishAssets is filled. Update is the per-frame hub that ticks
 * timers, reads keys and mouse, runs the idle-exit countdown and calls RotationGun and
 * IsPlayShotGun. FishList is the shared record of live fish: CreateFish adds to it, DestroyFish
 * removes from it, and loops that kill fish walk a copy because killing changes the list. Pop-up
 * panels share the single CurrentBoxObj slot, so opening one destroys whichever panel was open
 * before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using Const_LanguageKey;
using UnityEngine;

namespace Game_40000110
{
    /// <summary>
    /// Scene-level controller for one fish table; other code reaches it through the static Instance
    /// property, and it reaches game state, config data and the network send path through
    /// m_GameManager.
    /// </summary>
    public class GameUIManager_40000110 : MonoBehaviour {
        /// <summary>
        /// Live, hit-testable fish. Entries are added only by CreateFish when isAddToFishList is
        /// true and removed by DestroyFish, so a fish missing from this list is treated by
        /// HandleHitFish as not on screen.
        /// </summary>
        public List<Fish_40000110> FishList = new List<Fish_40000110>();//当前场景中的鱼
        [HideInInspector]
        public bool IsLock = true;
        public float TurnGunRate = 3f;//旋转炮倍率
        /// <summary>
        /// Index of the background track now playing; starts at -1 so the first random pick in
        /// PlayBackgroundMusic is always accepted.
        /// </summary>
        private int OldBGAudioIndex = -1;

        #region 声明组预制件，玩家组，特效
        public GameObject Pre_PlayerGroup_Up;
        public GameObject Pre_PlayerGroup_Down;

        //UI相关
        public GameObject Obj_YuZhenNote;
        public GameObject Obj_ExitNote;
        public GameObject Obj_SceneWave;
        public GameObject Obj_ZouMaDeng;
        public UILabel UILbl_ExitTime;
        public UILabel UILbl_ZouMaDeng;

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
        public AudioSource Audio_BigEffect, Audio_Wave;
        public AudioSource Audio_Gun;

        public AudioSource[] Audio_DeadFishs;

        [HideInInspector]
        public Texture Texture_AimBlue;

        [HideInInspector]
        public Texture Texture_AimGreen;

        //玩家6个炮UI
        public UIPlayerGroup_40000110[] PlayerGroups;

        //父节点
        public Transform Parent_GameUI;
        public Transform Parent_FirstUI;
        public Transform Parent_SecondUI;
        public Transform Parent_Fish;
        public Transform Trans_WaterWave;

        //背景图切换相关
        public UISlider BackgroundSlider; //背景滚动条
        public UILabel UILbl_RoomName;    //房间名字
        /// <summary>
        /// Seconds left in the background sweep. ChangeSence sets it to 4 and Update counts it
        /// down, sliding BackgroundSlider from 1 toward 0 at 0.25 per second, which covers the full
        /// range in those 4 seconds.
        /// </summary>
        private float ChangeSceneTime;    //切换场景的时间

        public GameObject MoneyAnimation_1;//得分动画
        public GameObject MoneyAnimation_2;
        #endregion

        #region 声明动态变量
        /// <summary>
        /// Cool-down until the next shot may fire. IsPlayShotGun sets it to 0.095 or 0.17 seconds
        /// and Update counts it down; a shot is allowed only once it is at or below zero.
        /// </summary>
        float ShotGunIntervalTime; //射击频率
        [HideInInspector]
        public float FishStopTime;//鱼受影响的时候停留的时间
        [HideInInspector]
        public uint FishStopID;//停留鱼的ID

        [HideInInspector]
        public UIPlayerGroup_40000110 MyPlayerGroup;//当前玩家炮台组

        /// <summary>
        /// Normalized vector from the cannon centre to the mouse, recomputed only when the mouse
        /// moves.
        /// </summary>
        Vector3 MouseDiretion;
        public Camera UICamera;//相机
        public Camera FishCamera;
        //自动射击
        public bool IsAutoShot = false;

        //是否点击射击
        public bool IsShotAction = false;

        /// <summary>
        /// Shaken when a killed fish has IsShake set, or when a FISH_KIND_99 hit arrives with no
        /// matching fish on screen.
        /// </summary>
        public CameraShake ShakeControl;//摄制抖动

        //UI
        [HideInInspector]
        public UISettlement UI_Settlement = null;
        [HideInInspector]
        public UIChat UI_Chat = null;

        [HideInInspector]
        public UIGameSet_40000110 UI_GameSet = null;
        [HideInInspector]
        public UIHelp UI_Help = null;
        public UIHelp UI_Beilv = null;

        //当前界面上可交互物体
        GameObject CurrentBoxObj;

        //是否正在播放鱼阵动画
        [HideInInspector]
        public bool IsYuZhenNote = false;

        [HideInInspector]
        public bool IsPressMouse = false;

        public bool IsCanLockFish = true;//是否允许锁定鱼

        [HideInInspector]
        public bool IsCanShoop = false;//是否允许射击

        //发射子弹，超过配置时间未发射子弹则提示退出
        float ShotTimeOut = 0f;
        /// <summary>
        /// Seconds the exit notice has been on screen; the countdown shown is iClientExitTimes
        /// minus its whole-second part.
        /// </summary>
        float ExitTimeOut = 0f;

        GameObject Obj_DingEffect = null;
        /// <summary>
        /// ID of the fish last locked with W or Up; the next press picks the first candidate with a
        /// larger ID, so repeated presses step through candidates in list order.
        /// </summary>
        uint BigFishID = 0;
        /// <summary>
        /// Same cycling memory as BigFishID, but for the S and Down keys, which pick fish of kind
        /// 21.
        /// </summary>
        uint RedFishID = 0;

        /// <summary>
        /// Last mouse position used to aim; RotationGun re-aims only when the new position differs,
        /// so arrow-key rotation is not overwritten by a mouse that is standing still.
        /// </summary>
        Vector3 OldMouseVect = Vector3.zero;
        Vector3 NewMouseVect = Vector3.zero;

        bool IsJiaSuShot = false;

        //已死亡的红鱼
        private List<Fish_40000110> DeadRedFishList = new List<Fish_40000110>();

        //当前鱼的层级
        private int FishLayer = 30;

        //已加载的鱼死亡声音
        private Dictionary<string, AudioClip> FishAudio = new Dictionary<string, AudioClip>();

        #endregion

        #region 声明声音控制
        public AudioClip AudioClip_HitCoin;
        public AudioClip AudioClip_Shot;
        public AudioClip AudioClip_Shot2;
        public AudioClip AudioClip_SwitchSilo;
        public AudioClip AudioClip_BigEffect;
        #endregion

        #region UI danwei
        private UIShowBox UI_ShowBox;
        #endregion

        /// <summary>
        /// 加速
        /// </summary>
        public bool isSpeed = false;
        /// <summary>
        /// 五倍控
        /// </summary>
        [HideInInspector]
        public int WuKon_Num = 0;//五孔数量

        private UIButton button_left;
        public UIButton button_right;
        public GameObject left_btn_parent, right_btn_parent;
        private bool is_retract_left_btn, is_retract_right_btn;
        /// <summary>
        /// True only if IsPlayShotGun fired during the current Update; reset at the top of each
        /// Update and read by TouchFast.
        /// </summary>
        private bool is_shot_bullet = false;

        /// <summary>
        /// Screen aspect factor set in Awake: x is the screen's width-to-height ratio divided by
        /// 1440:900, y is 1.
        /// </summary>
        public Vector3 Speed;

        private UnityEngine.Object JS_GroupObject;
        private UnityEngine.Object Help_GroupObject;
        private UnityEngine.Object GameSet_GroupObject;
        private UnityEngine.Object FishBase_GroupObject;

        //鱼异常消失
        private UnityEngine.Object[] FishAssets = new UnityEngine.Object[32];
        private Dictionary<string, UnityEngine.Object> Dic_Assets_FishDead = new Dictionary<string, UnityEngine.Object>();

        // 粒子特效
        private Dictionary<string, UnityEngine.Object> Dic_Assets_Particle = new Dictionary<string, UnityEngine.Object>();

        // 音效
        private AudioClip audioClip;
        /// <summary>
        /// Holds the dead-fish sound download in progress; GetFishAudioPathByFishKind treats a
        /// non-null value as a busy flag and polls until it returns to null, so only one such
        /// download runs at a time.
        /// </summary>
        private WWW AudioAssets;
        /// <summary>
        /// Non-null while DownLoadBackgroundIMG is downloading; a second call made in that window
        /// returns at once without loading anything.
        /// </summary>
        private WWW BGAssets;

        // 输入事件管理
        private FishInputManager input_manager;

        //是否正在加载弹出框
        private bool is_loading_show_box;
        //是否正在加载结算界面
        private bool is_loading_jiesuan;
        #region 生命周期
        private void Awake()
        {
            // Normalizing keeps the ratio of the two scale factors, and dividing x by y leaves y
            // at 1. Example: a 1920 by 1080 screen gives factors 1.333 and 1.2, so Speed becomes
            // (1.111, 1, 0); a 1440 by 900 screen gives (1, 1, 0).
            Speed = new Vector3(Screen.width / 1440f, Screen.height / 900f, 0).normalized;
            Speed = new Vector3(Speed.x / Speed.y, 1, 0);
            
            //实例化炮台组
            PlayerGroups = new UIPlayerGroup_40000110[6];
            // Lower row: instantiated upright at x offsets -360, 0 and 300 under Parent_GameUI.
            for (int i = 0; i < 3; i++)
            {
                float tempX = 0;
                if (i == 0)
                {
                    tempX = -360;
                }
                else if (i == 1)
                {
                    tempX = 0;
                }
                else if (i == 2)
                {
                    tempX = 300;
                }
                GameObject playerGroup = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                playerGroup.transform.parent = Parent_GameUI;
                playerGroup.transform.localPosition = new Vector3(tempX, 0);
                playerGroup.transform.localScale = Vector3.one;
                playerGroup.transform.localEulerAngles = Vector3.zero;
                playerGroup.name = "Player_" + i;
                PlayerGroups[i] = playerGroup.GetComponent<UIPlayerGroup_40000110>();
                PlayerGroups[i].Init(i);
                PlayerGroups[i].Direction = i;
            }

            // Upper row: the same three x offsets in reverse order, each group rotated 180 degrees
            // about z so its cannon faces downward.
            for (int i = 0; i < 3; i++)
            {
                float tempX = 0;
                if (i == 0)
                {
                    tempX = 300;
                }
                else if (i == 1)
                {
                    tempX = 0;
                }
                else if (i == 2)
                {
                    tempX = -360;
                }
                GameObject playerGroup = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                playerGroup.transform.parent = Parent_GameUI;
                playerGroup.transform.localPosition = new Vector3(tempX, 0);
                playerGroup.transform.localScale = Vector3.one;
                playerGroup.transform.localEulerAngles = new Vector3(0, 0, 180);
                playerGroup.name = "Player_" + (i + 3);
                PlayerGroups[i + 3] = playerGroup.GetComponent<UIPlayerGroup_40000110>();
                PlayerGroups[i + 3].Init(i + 3);
                PlayerGroups[i + 3].Direction = i + 3;
            }
        }

        /// <summary>
        /// Order matters here: lock mode and button handlers are wired before any input is read,
        /// and the asset coroutines are started before the pools and touch input are set up.
        /// </summary>
        void Start()
        {
            //初始化模拟鼠标锁定开关
            OnBtnLockFish_ok();
            InitEvent();
            // Fish never collide with fish and bullets never with bullets; only cross-layer hits
            // are reported.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));//不检测Fish于Fish的碰撞
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));//不检测子弹与子弹的碰撞
            Obj_ZouMaDeng.SetActive(false);
            // The sweep thumb stays hidden until ChangeSence turns it on for a background change.
            BackgroundSlider.thumb.gameObject.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);

            StartCoroutine(PlayBackgroundMusic()); //背景音乐

            //资源加载
            StartCoroutine(InitAsset());

            //初始化资源
            GamePoolManager_40000110.Instance.InitAsset();
            GamePoolManager_40000110.Instance.InitBulletPool();
            GamePoolManager_40000110.Instance.InitNetPool();
            GamePoolManager_40000110.Instance.InitMoneyGoldPool();
            GamePoolManager_40000110.Instance.InitMoneyNumPool();

            OptimizeInit();//优化相关初始化
        }

        //背景音乐
        public IEnumerator PlayBackgroundMusic()
        {
            //播放背景音乐
            for (int i = 0; i < 5; i++)
            {
                // Integer Random.Range excludes the upper bound, so the result is 0, 1 or 2.
                int rndIndex = UnityEngine.Random.Range(0, 3);//随机一首背景音乐
                if (rndIndex != OldBGAudioIndex)
                {
                    OldBGAudioIndex = rndIndex;
                    break;
                }             
            }            

            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/BG" + OldBGAudioIndex + ".u3d"));
            yield return assets;
            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio_GameBG.clip = audioClip;
            Audio_GameBG.volume = GameSet.BGMusicVolume;
            Audio_GameBG.Play();
            // Unload(false) frees the bundle but keeps the clip that was loaded from it, so
            // playback continues.
            assets.assetBundle.Unload(false);
        }

        /// <summary>
        /// 资源初始化
        /// </summary>
        /// <returns></returns>
        private IEnumerator InitAsset()
        {
            Debug.Log("开始初始化鱼 111111");
            // 初始化金鱼资源
            WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishA.u3d"));
            yield return aa; 
            // Slots 1 to 16 come from FishA with two-digit names, so kind 3 loads "Fish_03".
            for (int i = 1; i <= 16; i++)
            {
                FishAssets[i] = aa.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
            }
            aa.assetBundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishB.u3d"));
            yield return aa;
            // Kinds 17 to 23 come from FishB; slots 28 and 29 hold the prefabs named Fish_21_1 and
            // Fish_22_1.
            for (int i = 17; i <= 23; i++)
            {
                FishAssets[i] = aa.assetBundle.Load("Fish_" + i);
            }
            FishAssets[25] = aa.assetBundle.Load("Fish_25");
            FishAssets[26] = aa.assetBundle.Load("Fish_26");
            FishAssets[28] = aa.assetBundle.Load("Fish_21_1");
            FishAssets[29] = aa.assetBundle.Load("Fish_22_1");
            aa.assetBundle.Unload(false);

            aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishC.u3d"));
            yield return aa;
            FishAssets[24] = aa.assetBundle.Load("Fish_24");
            aa.assetBundle.Unload(false);

            //初始化粒子特效
            aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Particles.u3d"));  //------------------------------------------粒子资源
            yield return aa;
            List<string> particleNameList = new List<string>();
            particleNameList.Add("Particle_Fire");
            particleNameList.Add("Particle_Ice");
            particleNameList.Add("Particle_Upgrade_Prefab");
            for (int i = 0; i < particleNameList.Count; i++)
            {
                UnityEngine.Object obj_Particle = null;
                // Yielding the loaded object just waits one frame before it is stored.
                yield return (obj_Particle = aa.assetBundle.Load(particleNameList[i], typeof(GameObject)));
                Dic_Assets_Particle.Add(particleNameList[i], obj_Particle);
            }
            aa.assetBundle.Unload(false);

            //鱼和特效初始化好开始接收数据
            GameManager_40000110.Instance.GameBase_StartListenData();
        }

        /// <summary>
        /// Each paired button calls the handler for the opposite state: the AutoShot button, shown
        /// while auto-fire is on, turns it off, and the CancelAutoShot button turns it on; lock and
        /// speed buttons follow the same pattern.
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
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
        }

        void Update()
        {
            // Cleared first each frame so TouchFast sees true only if a shot fires later in this
            // same Update.
            is_shot_bullet = false;
            // Background sweep: the slider slides down over the 4 seconds, then the thumb's tween
            // plays and InvokeChangeSceneEnd runs one second later to finish the change.
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                BackgroundSlider.value -= 0.25f * Time.deltaTime;
                if (ChangeSceneTime <= 0)
                {
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
                    Invoke("InvokeChangeSceneEnd", 1);
                }
            }

            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }

            // Either mouse button released ends the press state set through SetIsPressMouse.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {//鼠标左键抬起
                IsPressMouse = false;
            }

            if (m_GameManager.PaoDianLeftTime > 0)
            {
                m_GameManager.PaoDianLeftTime -= Time.deltaTime;
            }

            if(ShotGunIntervalTime>0)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }

            // All input handling waits until this seat is known and config data has arrived,
            // because the steps below read MyPlayerGroup and ConfigData.
            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                // Escape releases any current lock first, then toggles the settlement panel.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }

                    OnBtnJieSuan();
                }

                // Keyboard target selection works only outside settlement and while chat is
                // closed.
                if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && UI_Chat == null)
                {
                    // W or Up locks a fish of kind 14 to 20. Example: candidate IDs in list order
                    // 5, 9, 3 with BigFishID 5 lock 9; the next press finds nothing above 9 and
                    // wraps to the first candidate, 5.
                    if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        List<Fish_40000110> tempFishList = new List<Fish_40000110>();
                        for (int i = 0; i < FishList.Count; i++)
                        {
                            if (FishList[i].FishData.btFishKind >= 14 && FishList[i].FishData.btFishKind <= 20)
                            {
                                tempFishList.Add(FishList[i]);
                            }
                        }
                        bool tempIsBigger = false;
                        for (int i = 0; i < tempFishList.Count; i++)
                        {
                            if (tempFishList[i].FishData.dwFishID > BigFishID)
                            {
                                tempIsBigger = true;
                                BigFishID = tempFishList[i].FishData.dwFishID;
                                Send_LockFish(true, tempFishList[i].FishData.dwFishID, tempFishList[i]);
                                break;
                            }
                        }
                        if (!tempIsBigger && tempFishList.Count > 0)
                        {
                            BigFishID = tempFishList[0].FishData.dwFishID;
                            Send_LockFish(true, tempFishList[0].FishData.dwFishID, tempFishList[0]);
                        }
                    }
                    else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        List<Fish_40000110> tempFishList = new List<Fish_40000110>();
                        for (int i = 0; i < FishList.Count; i++)
                        {
                            if (FishList[i].FishData.btFishKind == 21)
                            {
                                tempFishList.Add(FishList[i]);
                            }
                        }
                        bool tempIsBigger = false;
                        for (int i = 0; i < tempFishList.Count; i++)
                        {
                            if (tempFishList[i].FishData.dwFishID > RedFishID)
                            {
                                tempIsBigger = true;
                                RedFishID = tempFishList[i].FishData.dwFishID;
                                Send_LockFish(true, tempFishList[i].FishData.dwFishID, tempFishList[i]);
                                break;
                            }
                        }
                        if (!tempIsBigger && tempFishList.Count > 0)
                        {
                            RedFishID = tempFishList[0].FishData.dwFishID;
                            Send_LockFish(true, tempFishList[0].FishData.dwFishID, tempFishList[0]);
                        }
                    }
                }
                    
                if (UI_Chat == null)
                {
                    // Releasing any of the four targeting keys drops the lock, so a key-selected
                    // lock lasts only while the key is held.
                    if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                    {
                        if (MyPlayerGroup.FollowTargetFish != null)
                        {
                            Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                        }
                    }
                }

                // && binds tighter than ||, so an open chat blocks only the Space key; a held
                // mouse or auto-fire still counts as shooting.
                IsShotAction = UI_Chat == null && Input.GetKey(KeyCode.Space) || IsPressMouse || IsAutoShot;

                // Idle timer: any shooting input resets both timers and hides the exit notice.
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

                // Example: with iClientNotOperateTipTimes 60 and iClientExitTimes 10, the notice
                // appears after 60 idle seconds, counts 10 down to 1, and the game quits about 70
                // seconds after the last shot input.
                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    if (ExitTimeOut <= 0)
                    {
                        ExitTimeOut = 0;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;
                    int leftTime = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (leftTime <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        // Returns at once so nothing more runs for a table that is being left.
                        return;
                    }
                    UILbl_ExitTime.text = leftTime.ToString();
                }

                // Aiming runs every frame; firing is attempted only while a shooting input is
                // active, and IsPlayShotGun applies its own gates.
                RotationGun();
                if (IsShotAction)
                    IsPlayShotGun();

                if (UI_Chat == null)
                {
                    // Wheel down, comma, minus or Page Down steps the cannon level down; the
                    // opposite keys step it up, both wrapping at the ends.
                    if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))  //滚轮向下
                    {
                        ChangGunCode(true);
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))//滚轮向上
                    {
                        ChangGunCode(false);
                    }
                }

                // Home jumps to the highest cannon level and End to the lowest; the second
                // argument tells ChangeGunLevel whether that level's show number is 2.
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
                else if (Input.GetKeyDown(KeyCode.End))
                {
                    m_GameManager.MyGunLevel = (byte)0;
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
            }
        }

        #endregion

        /// <summary>
        /// 旋转炮台(服务器角度,角度转弧度)
        /// </summary>
        public void RotationGun()
        {
            // A ray from the UI camera into the cannon base (tag "paozuo") within 100 units
            // freezes aiming, so clicking the base's own controls does not swing the gun.
            Ray ray = UICamera.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            //射线碰撞到的模型，并且是炮座 就停止旋转炮台
            if (Physics.Raycast(ray, out hit, 100) && hit.transform.tag == "paozuo")
            {
                return;
            }

            // While a fish is locked nothing here rotates the gun.
            if (MyPlayerGroup.FollowTargetFish == null)
            {
                //键盘控制旋转
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    float tempAngle = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    tempAngle += Time.deltaTime * 40;
                    if ((tempAngle >= -5 && tempAngle <= 90) || (tempAngle >= 270 && tempAngle <= 365))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tempAngle);
                    }
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    float tempAngle = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    tempAngle -= Time.deltaTime * 40;

                    if ((tempAngle >= -5 && tempAngle <= 90) || (tempAngle >= 270 && tempAngle <= 365))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tempAngle);
                    }
                }
                else
                {
                    // Mouse aiming applies only while the pointer is on screen and has moved since
                    // the last aim.
                    NewMouseVect = Input.mousePosition;
                    if (NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width &&
                        NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height &&
                        !NewMouseVect.Equals(OldMouseVect))
                    {
                        OldMouseVect = NewMouseVect;

                        Vector3 mousePos = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0);
                        MouseDiretion = (mousePos - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, mousePos.z)).normalized;
                        // Vector3.Angle is unsigned, 0 to 180, so subtracting 90 maps straight up
                        // to 0, full right to -90 and full left to 90; a pointer below the centre
                        // gives the same angle as its mirror above.
                        float angle = Vector3.Angle(MouseDiretion, Vector3.right);
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angle - 90);
                    }
                }
            }
        }

        /// <summary>
        /// 激光炮切换上下
        /// </summary>
        /// <param name="UpOrDown">true向下滚动 false向上滚动</param>
        public void ChangGunCode(bool UpOrDown)
        {
            PlayerChangGunCodeAudio();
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
                if (m_GameManager.MyGunLevel < m_GameManager.ConfigData.nCannonLevelValSize - 1)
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

        private void PlayerChangGunCodeAudio()
        {
            Audio_Gun.volume = GameSet.GameMusicVolume;
            Audio_Gun.PlayOneShot(AudioClip_SwitchSilo);
        }
        /// <summary>
        /// Fires one local bullet and sends the shot to the server, but only when shooting is
        /// allowed, the table is not in settlement, no fish-formation notice is running and the
        /// cool-down is over.
        /// </summary>
        public void IsPlayShotGun()
        {
            if (IsCanShoop && m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && !IsYuZhenNote && ShotGunIntervalTime <= 0)
            {
                // When IsEnoughMoneyOnStart is false the player is told the balance is below the
                // config minimum and auto-fire is turned off. When it is true but money or bullet
                // room falls short, nothing fires and no message is shown.
                if (m_GameManager.IsEnoughMoneyOnStart)
                {
                    // A shot needs money at least equal to the current level's cost, and fewer of
                    // this player's bullets on screen than nBulletCountInSereen.
                    if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel] && MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                    {
                        // Bullet IDs run from 1 to 60001: after reaching 60001 the next shot
                        // resets to 0 and then increments to 1.
                        if (GameManager_40000110.Instance.BulletIDControl > 60000)
                        {
                            GameManager_40000110.Instance.BulletIDControl = 0;
                        }
                        GameManager_40000110.Instance.BulletIDControl++;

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

                        // The local bullet is fired with the same ID, cost and angle that go into
                        // the message below, so the client and server refer to the same bullet.
                        MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2, GameManager_40000110.Instance.BulletIDControl, m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z,false,0);

                        // Holding D (while chat is closed) or speed mode gives about 10.5 shots
                        // per second at 0.095 seconds; otherwise about 5.9 per second at 0.17
                        // seconds.
                        if (UI_Chat == null && (Input.GetKey(KeyCode.D) || isSpeed))
                        {
                            ShotGunIntervalTime = 0.095f;
                        }
                        else
                        {
                            ShotGunIntervalTime = 0.17f;
                        }

                        CMD_C_UserShoot shoot = new CMD_C_UserShoot();
                        shoot.byCannonLevelIndex = m_GameManager.MyGunLevel;
                        shoot.dwBulletID = GameManager_40000110.Instance.BulletIDControl;
                        // The angle travels as tenths of a degree in a short. Example: 45.27
                        // degrees is sent as 453.
                        shoot.fAngle = (short)Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10);

                        // Tells TouchFast that a shot fired this frame.
                        is_shot_bullet = true;
                        m_GameManager.SendGameData(shoot, 180, 268435457);
                    }
                }
                else
                {
                    ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                    SetIsAutoShot(false);
                }
            }
        }

        /// <summary>
        /// Updates the local target first and then sends the lock or unlock. Locking also resets
        /// the touch manager's fast-touch state.
        /// </summary>
        public void Send_LockFish(bool isLock, uint fishID, Fish_40000110 lockFish)
        {
            MyPlayerGroup.SetLockFish(lockFish);
            CMD_C_LockFish lockFishMsg = new CMD_C_LockFish();
            lockFishMsg.btLock = (byte)(isLock ? 1 : 0);
            lockFishMsg.dwFishID = fishID;
            if (isLock)
            {
                input_manager.ResetFastTouch();
            }
            m_GameManager.SendGameData<CMD_C_LockFish>(lockFishMsg, 180, 268435465);
        }

        /// <summary>
        /// 攻击到鱼
        /// </summary>
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            Fish_40000110 deadFish = null;
            //得到位置ID
            int index = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            // Hits from a chair that does not map to one of the six seats are ignored.
            if (index < 0 || index > 5)
            {
                return;
            }
            if (PlayerGroups[index].gameObject.activeInHierarchy)
            {
                PlayerGroups[index].ChangeMoney(hitFishMsg.iFishScore);
            }
            
            //获取击中鱼声音
            if (GameSet.GameMusicVolume > 0 && hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
            {
                StartCoroutine(GetFishAudioPathByFishKind(hitFishMsg.btFishKind));
            }

            Vector3 playerCenter = PlayerGroups[index].Trans_Center.position;

            List<MoneyPoint> moneyPointList = new List<MoneyPoint>();
            // Default delay before the fish object is destroyed and coins fly; branches below
            // change it, and PlayDeadAnimation may rewrite it through ref.
            float destoryTime = 2f;
            //特效类型  nRotateType
            int effectType = UnityEngine.Random.Range(0, 2);
            for (int i = 0, count = FishList.Count; i < count; i++)
            {
                if (FishList[i] == null)
                {
                    continue;
                }
                // Stops at the first fish whose ID matches; deadFish stays null if the fish is no
                // longer, or not yet, in FishList.
                if (FishList[i].FishData.dwFishID == hitFishMsg.dwFishID)
                {
                    deadFish = FishList[i];
                    switch (hitFishMsg.btFishKind)
                    {
                        case (byte)FishKind.FISH_KIND_25: //兰炸死青炸全炸
                            {
                                // This kind's multiple comes from the config base multiple for its
                                // kind rather than from score divided by cannon cost.
                                int baseBeilv = m_GameManager.ConfigData.fishTypeBaseMul[deadFish.FishData.btFishKind - 1].nBaseMultiple;
                              
                                destoryTime = 2f;
                                PlayDeadAnimation(deadFish, playerCenter, hitFishMsg.iFishScore, baseBeilv, moneyPointList, ref destoryTime);
                                StartCoroutine(playtexiao(((Component)deadFish).gameObject.transform.position, "Particle_Ice", 0f));
                                bool isYellowThunder = false;
                                // Every on-screen fish of the kind in FishKindGroup1 then dies
                                // too, with its coins timed to finish 0.1 seconds before this
                                // fish's own.
                                DestroyRedFishs(hitFishMsg, playerCenter, deadFish.GetFishLocalPosition(), moneyPointList, effectType, destoryTime-0.1f, isYellowThunder);    //兰色炸青色鱼死
                            }
                            break;
                        case (byte)FishKind.FISH_KIND_21: //炸死绿鱼
                        case (byte)FishKind.FISH_KIND_22: // 碰绿鱼
                            destoryTime = 2.5f;
                            // Multiple as score over the cost of the cannon level that fired.
                            // Example: score 500 with cost 10 gives 50.
                            int beilv1 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(deadFish, playerCenter, hitFishMsg.iFishScore, beilv1, moneyPointList, ref destoryTime);

                            CMD_S_FishTrace temp = new CMD_S_FishTrace();//创造一个数据
                            temp.btFishKind = hitFishMsg.FishKindGroup1;
                            StartCoroutine(playtexiao(((Component)deadFish).gameObject.transform.position, "Particle_Ice", 0f));
                            break; 
                        case (byte)FishKind.FISH_KIND_20: //炸死银鲨
                        case (byte)FishKind.FISH_KIND_23: //炸死金鲨
                            // Shark kinds send no death effect here. They gather every listed fish
                            // of kind at or below a threshold inside a radius (kind 15 within 550
                            // for FISH_KIND_20, kind 10 within 450 for FISH_KIND_23) and report
                            // those IDs to the server.
                            int tempFishKind = 10;
                            float distance = 450;
                            if (hitFishMsg.btFishKind == (byte)FishKind.FISH_KIND_20)
                            {
                                distance = 550;
                                tempFishKind = 15;
                            }
                            List<uint> tempList = new List<uint>();
                            CMD_C_PartBombKilledList partBombMsg = new CMD_C_PartBombKilledList();
                            partBombMsg.dwBombFishID = deadFish.FishData.dwFishID;
                            foreach (var item in FishList)
                            {
                                if (item && item.FishData.btFishKind <= tempFishKind && Vector3.Distance(item.transform.localPosition, deadFish.transform.localPosition) < distance)
                                {
                                    tempList.Add(item.FishData.dwFishID);
                                }
                            }
                            partBombMsg.nListCount = (short)tempList.Count;
                            // Each ID takes 4 bytes from BitConverter, in the machine's byte
                            // order. Example: 3 caught fish give 12 bytes placed after the message
                            // struct.
                            byte[] tempByteList = new byte[tempList.Count * 4];
                            int partBombIndex = 0;
                            foreach (var item in tempList)
                            {
                                byte[] tempArray = BitConverter.GetBytes(item);
                                Array.Copy(tempArray, 0, tempByteList, partBombIndex * 4, 4);
                                partBombIndex++;
                            }
                            byte[] partBom = DataParse.StructToBytes(partBombMsg);
                            byte[] tempData = new byte[partBom.Length + tempByteList.Length];
                            Array.Copy(partBom, 0, tempData, 0, partBom.Length);
                            Array.Copy(tempByteList, 0, tempData, partBom.Length, tempByteList.Length);
                            m_GameManager.SendGameData(tempData, 180, 268435469);
                            // Returns straight away, so none of the net, score, coin or reward
                            // steps below run for these kinds.
                            return;
                        case (byte)FishKind.FISH_KIND_26: //大四海胆
                            destoryTime = 0.2f;
                            int beilv2 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            CMD_S_FishTrace temp1 = new CMD_S_FishTrace();//创造一个数据
                            temp1.btFishKind = hitFishMsg.FishKindGroup1;
                            // The urchin's death and its follow-on creature run in DaSiHaiDan
                            // after a 0.2 second wait.
                            StartCoroutine(DaSiHaiDan(deadFish, playerCenter, hitFishMsg.iFishScore, beilv2, moneyPointList, temp1, deadFish.GetFishLocalPosition(), destoryTime));
                            break;
                        case (byte)FishKind.FISH_KIND_99: //皮元炸死
                            int beilv3 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            destoryTime = 1f;
                            PlayDeadAnimation(deadFish, playerCenter, hitFishMsg.iFishScore, beilv3, moneyPointList, ref destoryTime);
                            StartCoroutine(playtexiao(((Component)deadFish).gameObject.transform.position, "Particle_Fire", 0f));
                            break;
                        default:
                            // Kinds above 16 also get the fire burst at the fish's position.
                            if (hitFishMsg.btFishKind>16)
                            {
                                StartCoroutine(playtexiao(((Component)deadFish).gameObject.transform.position, "Particle_Fire", 0f));
                            }
                            int beilv4 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(deadFish, playerCenter, hitFishMsg.iFishScore, beilv4, moneyPointList, ref destoryTime);
                            break;
                    }
                    break;
                }
            }

            //摄控制震动
            if (deadFish != null)
            {
                if (deadFish.IsShake)
                {
                    ShakeControl.Shake();
                }
            }
            else
            {
                // When the hit fish was not found, any queued entry in FishByteDataList with that
                // ID is removed.
                for (int i = 0; i < GameManager_40000110.Instance.FishByteDataList.Count; i++)
                {
                    var temp = GameManager_40000110.Instance.FishByteDataList[i];
                    if (temp.tempMsg.dwFishID == hitFishMsg.dwFishID)
                    {
                        GameManager_40000110.Instance.FishByteDataList.Remove(GameManager_40000110.Instance.FishByteDataList[i]);
                    }
                }
            }

            // A FISH_KIND_99 hit also kills each sub-fish listed in hitFishItemList: every
            // on-screen match dies one second later through waitorforkillfish, with a longer 3
            // second destroy time when the main fish was not on screen.
            if (hitFishMsg.btFishKind == (byte)FishKind.FISH_KIND_99)
            {
                if (deadFish == null)
                {
                    ShakeControl.Shake();
                    destoryTime = 3f;
                }
                else
                {
                    destoryTime = 2f;
                }
                foreach (var item in hitFishItemList)
                {
                   // A copy is walked because the delayed kills and DestroyFish remove entries
                   // from FishList.
                   List<Fish_40000110> tempFishList = new List<Fish_40000110>(FishList);
                    foreach (var toFish in tempFishList)
                    {
                        if (toFish != null)
                        {
                            if (item.dwFishID == toFish.FishData.dwFishID)
                            {
                                StartCoroutine(waitorforkillfish(toFish, playerCenter, hitFishMsg.byCannonLevelIndex, destoryTime, 1f));  
                            }
                        }
                        else
                        {
                            for (int i = 0; i < GameManager_40000110.Instance.FishByteDataList.Count; i++)
                            {
                                var temp = GameManager_40000110.Instance.FishByteDataList[i];
                                if (temp.tempMsg.dwFishID == item.dwFishID)
                                {
                                    GameManager_40000110.Instance.FishByteDataList.Remove(GameManager_40000110.Instance.FishByteDataList[i]);
                                }
                            }
                        }
                    }
                }
            }
            else if (hitFishMsg.btFishKind == (byte)FishKind.FISH_KIND_21 && deadFish == null)  //兰色的炸碰绿色死
            {
                Vector3 mousePos = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                destoryTime = 2;
                bool isYellowThunder = true;
                DestroyRedFishs(hitFishMsg, playerCenter, mousePos, moneyPointList, effectType, destoryTime, isYellowThunder);
            }

            if (moneyPointList.Count > 0)
            {
                // A destroy time of zero here would start coins at once, so it is raised to 2
                // seconds. Coins are only created when the hit fish itself was found.
                if (destoryTime == 0)
                {
                    destoryTime = 2f;
                }
                if (deadFish != null)
                {
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, destoryTime - 0.1f, deadFish.FishData.btFishKind));
                }
            }
           
            // A hit with no fish on screen shows a net at the capture point instead: the two-net
            // or three-net prefab by the level's show number, pushed to z -400 and returned to the
            // pool after 0.75 seconds.
            if (deadFish == null)
            {
                Transform net_tr;
                //创建网特效
                if (m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] == 2)
                {
                    net_tr = GamePoolManager_40000110.Instance.NetSpawnPool.Spawn(GamePoolManager_40000110.Instance.Trans_Net_2);
                }
                else
                {
                    net_tr = GamePoolManager_40000110.Instance.NetSpawnPool.Spawn(GamePoolManager_40000110.Instance.Trans_Net_3);
                }
                net_tr.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400, false);
                net_tr.localScale = Vector3.one;

                GamePoolManager_40000110.Instance.NetSpawnPool.Despawn(net_tr, 0.75f);
              
            }

            int beilv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            // The seat's score pop-up gets the multiple; index above 2 tells it the seat is in the
            // upper, rotated row.
            PlayerGroups[index].AddMoneyAnimation(hitFishMsg.iFishScore, beilv, index > 2);

            //大赢家特效
            if (hitFishMsg.btFishKind >= (byte)FishKind.FISH_KIND_17 && hitFishMsg.btFishKind!=26)
            {
                StartCoroutine(ShowMoneyRewardEffect(index, hitFishMsg.iFishScore, destoryTime));
            }
            
        }



        /// <summary>
        /// 粒子特效需要延时
        /// </summary>
       public IEnumerator playtexiao(Vector3 ParticleVector, string ParticlePath, float timeout, float timeOver=5,Transform panrent=null)
        {
            yield return new WaitForSeconds(timeout);
            if (Dic_Assets_Particle.ContainsKey(ParticlePath))
            {
                GameObject obj = Instantiate(Dic_Assets_Particle[ParticlePath]) as GameObject;
                if (panrent==null)
                {
                    obj.transform.parent = Parent_FirstUI;
                }
                else
                {
                    obj.transform.parent = panrent;
                }
                obj.transform.position = ParticleVector;

                obj.transform.localScale = Vector3.one;
                Destroy(obj, timeOver);
                Debug.Log("------------------------------特效------------------");
            }
            else
            {
                Debug.Log("------------------------------没有特效------------------");
            }

        }

        /// <summary>
        /// Waits until the death animation is over, then plays the big-win sound and the seat's
        /// reward effect.
        /// </summary>
        private IEnumerator ShowMoneyRewardEffect(int direction, int iFishScore,float times)
        {
            yield return new WaitForSeconds(times);
            Audio_BigEffect.volume = GameSet.GameMusicVolume;
            Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);
            PlayerGroups[direction].ShowMoneyRewardEffect(iFishScore, false);
        }

       
        /// <summary>
        /// 打死四海胆
        /// </summary>
        private IEnumerator DaSiHaiDan(Fish_40000110 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, CMD_S_FishTrace newFishData, Vector3 Vect, float waitimer)
        {
            // Disabling the fish component stops its own per-frame logic for the rest of its short
            // life.
            fishItem.enabled = false;
            DestroyFish(fishItem, waitimer);
            yield return new WaitForSeconds(waitimer);
            waitimer = 2.5f;
            List<FishPoint> Fish_Poin = new List<FishPoint>();
            FishPoint poin = new FishPoint();
            poin.MovePoint = Vect;
            Fish_Poin.Add(poin);
            GameObject FishGone = CreateFish(newFishData, Fish_Poin, 215,false,false);//最后一个false 不进入鱼列表
            if (FishGone == null)
            {
                yield break;
            }
            Fish_40000110 FishGone_fish = FishGone.GetComponent<Fish_40000110>();
            if (FishGone_fish)//假如能获取鱼判断  设置死亡动画，这样设置就会在生成大四海胆的时候产生死亡动画了
            {
                FishGone_fish.UISprite_Fishs[0].enabled = false;
                FishGone_fish.UISprite_FishDead.gameObject.SetActive(true);
            }
            PlayDeadAnimation(FishGone_fish, targetPos, totalMoney, beiLv, moneyPointList, ref waitimer); //播放死亡动画
            if(moneyPointList.Count > 0)
            {
                StartCoroutine(CreateMoneyGameObjectList(moneyPointList, waitimer - 0.1f, fishItem.FishData.btFishKind));
            }
        }

        /// <summary>
        /// 最终死亡鱼接受数据等待动画完成
        /// </summary>
        /// <param name="fish_List"></param>
        /// <param name="targetPos"></param>
        /// <param name="byCannonLevelIndex"></param>
        /// <param name="fishDeadTime"></param>
        /// <param name="timeswait"></param>
        /// <returns></returns>
        private IEnumerator waitorforkillfish(Fish_40000110 fish_List, Vector3 targetPos, byte byCannonLevelIndex, float fishDeadTime,float timeswait)
        {

            yield return new WaitForSeconds(timeswait);
            int fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[fish_List.FishData.btFishKind - 1].nBaseMultiple;
            int totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[byCannonLevelIndex];
            List<MoneyPoint> moneyPointList_ = new List<MoneyPoint>();
            PlayDeadAnimation(fish_List, targetPos, totalMoney, fishBeiLv, moneyPointList_, ref fishDeadTime);
            float times = fishDeadTime;
            StartCoroutine(CreateMoneyGameObjectList(moneyPointList_, times, fish_List.FishData.btFishKind));

        }


        /// <summary>
        /// 获取鱼死亡声音
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetFishAudioPathByFishKind(byte fishKind)
        {
            Audio_HitAudio.volume = GameSet.GameMusicVolume;
            Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);

            String deadFishAudioPath = String.Empty;
            if (fishKind >= 10)
            {
                int rndIndex = UnityEngine.Random.Range(0, 12);
                deadFishAudioPath = "Fish" + rndIndex;
            }

            if (!String.IsNullOrEmpty(deadFishAudioPath))
            {
                // If another download is running, polls every 0.1 seconds until that coroutine
                // sets AudioAssets back to null.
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
                    AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Dead/"+deadFishAudioPath+".u3d"));
                    yield return AudioAssets;
                    AssetBundle bundle = AudioAssets.assetBundle;
                    audioClip_Fish = bundle.Load(deadFishAudioPath) as AudioClip;
                    FishAudio.Add(deadFishAudioPath, audioClip_Fish);
                    bundle.Unload(false);
                    AudioAssets = null;
                }
               
                // Plays on the first idle source in Audio_DeadFishs; when every source is busy the
                // clip is skipped for this kill.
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

        #region DestroyRedFishs 炸死红鱼
        /// <summary>
        /// Kills every fish in FishList whose kind equals the hit message's FishKindGroup1 and
        /// drops queued entries of that kind. Visible ones get the death animation with money equal
        /// to their base multiple times the firing cannon's cost; ones not visible are destroyed at
        /// once.
        /// </summary>
        private void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime, bool isYellowThunder)
        {
            // A copy is walked because PlayDeadAnimation and DestroyFish remove fish from FishList
            // during the loop.
            List<Fish_40000110> tempFishList = new List<Fish_40000110>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                Fish_40000110 tempFish = tempFishList[i];
                if (tempFish.FishData.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    tempFish.enabled = false;
                   
                    if (tempFish.IsCanSeen)
                    {
                        int totalMoney = 0;
                        int beiLv = 0;

                        beiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
                        totalMoney = beiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                        PlayDeadAnimation(tempFish, targetPos, totalMoney, beiLv, moneyPointList, ref effectTime);
                    }
                    else
                    {
                        DestroyFish(tempFish, 0);
                    }
                }
            }

            for (int i = 0; i < GameManager_40000110.Instance.FishByteDataList.Count; i++)
            {
                var temp = GameManager_40000110.Instance.FishByteDataList[i];
                if (temp.tempMsg.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    GameManager_40000110.Instance.FishByteDataList.Remove(GameManager_40000110.Instance.FishByteDataList[i]);
                    i--;
                }
            }

        }
        #endregion

        #region 销毁炸弹鱼,伴随的所有鱼（兰色、四海胆、大四海胆、皮元炸弹）

        /// <summary>
        /// 销毁炸弹鱼
        /// </summary>
        private IEnumerator DestroyBombFishs(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime)
        {
            yield return new WaitForSeconds(0.02f);
            GameObject swordObj = Instantiate(Resources.Load("Prefabs/Particles/Particle_Tooth")) as GameObject;
            swordObj.transform.parent = Parent_FirstUI;

            swordObj.transform.position = Vector3.zero ;
            swordObj.transform.localScale = Vector3.one;
            Destroy(swordObj, 5);
            List<Fish_40000110> tempFishList = new List<Fish_40000110>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                Fish_40000110 tempFish = tempFishList[i];

                if (tempFish.IsCanSeen)
                {
                    bool hasValue = false;
                    int tempBeilv = 0;
                    for (int j = 0; j < hitFishItemList.Count; j++)
                    {
                        if (hitFishItemList[j].dwFishID == tempFish.FishData.dwFishID)
                        {
                            hasValue = true;
                            tempBeilv = hitFishItemList[j].iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            if (tempFish.FishData.btFishKind == (byte)FishKind.FISH_KIND_22)
                            {
                                CMD_S_FishTrace tempTrace = new CMD_S_FishTrace();
                                tempTrace.btFishKind = tempFish.FishData.FishKindGroup1;
                                StartCoroutine(DaSiHaiDan(tempFish, targetPos, hitFishMsg.iFishScore, tempBeilv, moneyPointList, tempTrace, tempFish.GetFishLocalPosition(), 0.2f));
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
                        if (tempFish.FishData.btFishKind == (byte)FishKind.FISH_KIND_21 || tempFish.FishData.btFishKind == (byte)FishKind.FISH_KIND_22)
                        {
                            fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.FishKindGroup1 - 1].nBaseMultiple;
                            totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }
                        else
                        {
                            fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
                            totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }
                        if (tempFish.FishData.btFishKind == (byte)FishKind.FISH_KIND_22)
                        {
                            CMD_S_FishTrace tempTrace = new CMD_S_FishTrace();
                            tempTrace.btFishKind = tempFish.FishData.FishKindGroup1;
                            StartCoroutine(DaSiHaiDan(tempFish, targetPos, hitFishMsg.iFishScore, fishBeiLv, moneyPointList, tempTrace, tempFish.GetFishLocalPosition(), 0.2f));
                            float timeHD = 0.2f;
                            PlayDeadAnimation(tempFish, targetPos, totalMoney, fishBeiLv, moneyPointList, ref timeHD);
                        }
                        else
                        {
                            PlayDeadAnimation(tempFish, targetPos, totalMoney, fishBeiLv, moneyPointList, ref effectTime);
                        }
                    }
                }
                else
                {
                    DestroyFish(tempFish, 0f);
                }
            }
            m_GameManager.FishByteDataList.Clear();
            m_GameManager.SpecailFishByteDataList.Clear();
            FishList.Clear();
            WuKon_Num = 0;
        }
        #endregion

        #region 播放鱼的死亡动画等
        /// <summary>
        /// 创建死亡鱼组动画
        /// </summary>
        /// <param name="fishItem">鱼Itme.</param>
        /// <param name="isGroupFish"></param>
        /// <returns></returns>
        private void AddFishDeadAnimation(Fish_40000110 fishItem, bool isGroupFish)
        {
            if (fishItem.UISprite_FishDead != null)
            {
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
        /// Shared death sequence used by every kill path: moves the fish behind the money layer,
        /// shows dead sprites for it and its attached group fish, pops the score number, adds a
        /// coin-flight entry to moneyPointList and schedules destruction. destroyTime is passed by
        /// ref so callers can time their coins from the value actually used.
        /// </summary>
        private void PlayDeadAnimation(Fish_40000110 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
        {
           fishItem.SetFishDepth(2300);//设死亡鱼的层级在钱下面
            AddFishDeadAnimation(fishItem, false);

            if (fishItem == null)
            {
                return;
            }
           // Re-parents under Parent_Fish in case the fish was attached elsewhere, so it dies in
           // the fish layer.
           if (!(fishItem.transform.parent).Equals(Parent_Fish))
            {
                fishItem.transform.parent = Parent_Fish;
            }
            
            if (fishItem.GroupFish1 != null || fishItem.GroupFish2s.Length > 0)//组鱼死亡层级设置
            {
                if (fishItem.GroupFish1)
                {
                    Fish_40000110 tempFish = fishItem.GroupFish1.GetComponent<Fish_40000110>();
                    if (tempFish)
                    {
                        // Each group child's component is switched on only for the depth call and
                        // off again, so its own per-frame logic stays stopped.
                        tempFish.enabled = true;
                        tempFish.SetFishDepth(2500);
                        tempFish.enabled = false;
                        AddFishDeadAnimation(tempFish, true);
                    }
                }
               
                for (int j = 0; j < fishItem.GroupFish2s.Length; j++)
                {
                    GameObject obj = fishItem.GroupFish2s[j];
                    if (obj)
                    {
                        Fish_40000110 tempFish = obj.GetComponent<Fish_40000110>();
                        if (tempFish)
                        {
                            tempFish.enabled = true;
                            tempFish.SetFishDepth(2500);
                            tempFish.enabled = false;
                            AddFishDeadAnimation(tempFish, true);
                        }
                    }
                }
            }

            //显示得分数字
            if (totalMoney > 0)
            {
                Transform mInstantiate = GamePoolManager_40000110.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000110.Instance.Trans_MoneyNum);

                Vector3 fishPos = fishItem.GetFishLocalPosition();
                mInstantiate.localPosition = new Vector3(fishPos.x, fishPos.y, -1100);//钱的层级
                // Score text scales with fish kind: 0.45 for kinds up to 6, 0.6 up to 10, 0.8 up
                // to 14, full size above that.
                if (fishItem.FishData.btFishKind <= 6)
                {
                    mInstantiate.localScale = Vector3.one * 0.45f;
                }
                else if (fishItem.FishData.btFishKind <= 10)
                {
                    mInstantiate.localScale = Vector3.one * 0.6f;
                }
                else if (fishItem.FishData.btFishKind <= 14)
                {
                    mInstantiate.localScale = Vector3.one * 0.8f;
                }
                else
                {
                    mInstantiate.localScale = Vector3.one;
                }
                mInstantiate.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();

               // The pooled number plays its clip and goes back to the pool after exactly the
               // clip's length.
               mInstantiate.animation.PlayQueued(mInstantiate.animation.clip.name);  //播放得分动画，结束后回收

               GamePoolManager_40000110.Instance.GoldNumSpawnPool.Despawn(mInstantiate, mInstantiate.animation.clip.length);
            }
            // Only a positive multiple adds a coin flight, from the fish's position to the seat's
            // centre.
            if (beiLv > 0)
            {
                //钱的飞行
                MoneyPoint temp = new MoneyPoint();
                temp.FishPos = fishItem.GetFishLocalPosition();
                temp.TargetPos = targetPos;
                temp.FishBeilv = beiLv;
                moneyPointList.Add(temp);
            }

            // A caller's positive time is kept. Otherwise the time becomes the fish's animation
            // clip length plus 0.3 seconds, or 1.5 seconds with no animation, and that value is
            // written back. Example: a 1.2 second clip gives 1.5.
            if (destroyTime > 0)
            {
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;
            }
            else
            {
                if (((Component)fishItem).gameObject.animation != null)
                {
                    destroyTime = ((Component)fishItem).gameObject.animation.clip.length + 0.3f;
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
        /// 销毁鱼
        /// </summary>
        public void DestroyFish(Fish_40000110 fishItem, float time)
        {
            if (fishItem)
            {
                // 删除时停止鱼的移动(确保不移动)
                fishItem.IsCanMove = false;
                fishItem.FishStopID = 0;
                fishItem.IsDead = true;
                FishList.Remove(fishItem);
                // Goes through the static Instance so the unlock is sent on the live manager.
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
        #endregion

        #region 创建钱等
        /// <summary>
        /// 创建钱
        /// </summary>
        private IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime, int FishID)
        {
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
                        case 10://大河马
                            moneyNum = 2;
                            break;
                        case 11://大黄金蟹
                        case 12://大雷龙
                            moneyNum = 3;
                            break;
                        case 13://大丑萌
                            moneyNum = 4;
                            break;
                        case 14://大三阶魔头
                        case 15://大黄金鲨
                            moneyNum = 5;
                            break;
                        case 16://大绿色变种
                            moneyNum = 6;
                            break;
                        case 17://大蛙王
                            moneyNum = 8;
                            break;
                        case 18://大皇家章鱼
                        case 19://大狮被狮吼
                            moneyNum = 11;
                            break;
                        case 20://大银鲨
                        case 23://大四季金鲨
                            moneyNum = 9;
                            break;
                        case 24://大女武神
                            moneyNum = 12;
                            break;
                        case 21://皇家炸弹
                        case 22://皇家钻头
                        case 25://大四季兰鲨
                            moneyNum = 7;
                            break;
                    }
                }

                // Coins spread along (1, 0.3, 1) around the fish. Integer spacing: three big coins
                // at 70 apart sit at -105, -35 and 35; two small coins at 50 apart sit at -50 and
                // 0.
                Vector3 newDirect = new Vector3(1, 0.3f, 1);
                for (int j = 0; j < moneyNum; j++)
                {
                    int distance = 0;
                    Transform moneyTrans;
                    if (moneyPoint.FishBeilv >= 10)
                    {
                        moneyTrans = GamePoolManager_40000110.Instance.Money5Assets;
                        distance = 70 * j - (moneyNum * 70 / 2);
                    }
                    else
                    {
                        moneyTrans = GamePoolManager_40000110.Instance.Money1Assets;
                        distance = 50 * j - (moneyNum * 50 / 2);
                    }
                    Transform moneyGoTrans = GamePoolManager_40000110.Instance.GoldSpawnPool.Spawn(moneyTrans);
                    moneyGoTrans.localScale = Vector3.one;
                    moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;
                   

                    // The target keeps the coin's own z, so the coin moves only in x and y.
                    moneyGoTrans.GetComponent<MoneyGold_40000110>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));
                }
            }
        }
        #endregion

        #region 更换场景
        /// <summary>
        /// Runs one second after the sweep ends: enters the formation state, makes the new
        /// background permanent, hides and resets the thumb, clears all fish and stop state, then
        /// restarts music, reloads the fish XML and frees unused memory.
        /// </summary>
        private void InvokeChangeSceneEnd()
        {
            m_GameManager.CurrentGameState = GameState.GameState_FishZhen;
            // The foreground takes the incoming texture, so later sweeps start from the current
            // background.
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
            BackgroundSlider.thumb.gameObject.SetActive(false);
            BackgroundSlider.thumb.gameObject.transform.localPosition = new Vector3(720, 0, 0);
            FishStopID = 0;
            FishStopTime = 0;
            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }

            // A copy is walked because DestroyFish removes each fish from FishList.
            List<Fish_40000110> tempFishList = new List<Fish_40000110>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                DestroyFish(tempFishList[i], 0);
            }
            FishList.Clear();
            WuKon_Num = 0;
            DeadRedFishList.Clear();

            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(m_GameManager.LoadFishXml());
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }


        //切换背景
        public IEnumerator ChangeSence(int imgIndex)
        {
            ChangeSceneTime = 4;

            //播放背景图片
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return assets;
            if (assets != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = assets.assetBundle.Load("Backgroud_" + imgIndex) as Texture;
                BackgroundSlider.thumb.gameObject.SetActive(true);
                BackgroundSlider.value = 1;
                BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
                assets.assetBundle.Unload(false);
            }

            //游戏进入结算状态
            m_GameManager.CurrentGameState = GameState.GameState_Jiesuan;

            //播放切换音乐
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/Wave.u3d"));
            yield return assets;
            if (assets != null)
            {
                AudioClip audioClip = assets.assetBundle.Load("Wave") as AudioClip;
                Audio_Wave.volume = GameSet.GameMusicVolume;
                Audio_Wave.PlayOneShot(audioClip);
                assets.assetBundle.Unload(false);
            }
            
        }

        //动态加载切换的背景
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            //播放背景图片
            if (BGAssets != null)
            {
                yield break;
            }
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

        #region 创建圆形鱼组/特殊组鱼

        /// <summary>
        /// 创建圆阵鱼
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="depth"></param>
        /// <param name="FishID"></param>
        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth,List<uint> FishID)
        {
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            FishPoint centerFish = new FishPoint();
            centerFish.MovePoint = centerPoint;
            centerFish.MoveSpeed = (float)(msg.nSpead * 0.01);
            for (int i = 0; i < msg.btTotalCircleCount; i++)//行数
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                // Float step, so 8 fish per circle gives 45 degrees apart.
                float angle = 360f / msg.nFishCountEveryCircle;
                for (int j = 0; j < msg.nFishCountEveryCircle; j++)//列数
                {
                    List<FishPoint> resultList = new List<FishPoint>();
                    resultList.Add(centerFish);

                    float degAngle = angle * j * Mathf.Deg2Rad;
                    float sinDegAngle = Mathf.Sin(degAngle);
                    float cosDegAngle = Mathf.Cos(degAngle);
                    // Rotates the left unit vector by the fish's angle. Example: at 90 degrees,
                    // (-1, 0) becomes (0, -1).
                    Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                    Vector3 newPoint = newDirect * 10f + centerPoint;

                    FishPoint newFishPoint = new FishPoint();
                    newFishPoint.MovePoint = newPoint;
                    newFishPoint.MoveSpeed = (float)(msg.nSpead * 0.01);
                    resultList.Add(newFishPoint);
                    CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                    fishData.dwFishID = FishID[i * msg.nFishCountEveryCircle + j];
                    fishData.btFishKind = msg.btFishKind;
                    fishData.FishKindGroup1 = 0;
                    fishData.FishKindGroup2 = 0;
                    fishData.FishKindGroup3 = 0;
                    fishData.FishKindGroup4 = 0;
                    fishData.nInitCount = 2;
                    CreateFish(fishData, resultList, depth,true,true);
                }
                yield return null;
            }
        }


        /// <summary>
        ///百发百中
        /// </summary>
        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            Fish_40000110 redFish = DeadRedFishList.Find((item) =>
                {
                    return item.FishData.dwFishID == msg.dwFishID;
                }
            );

            int tempCount = 0;
            // redFish is looked up once; when it is found the loop runs its 21 passes of 0.1
            // seconds, about 2.1 seconds, before going on.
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
            float waitTime = 2f;
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }
            // If the fish with the message's ID is on screen, its current local position replaces
            // the message centre.
            for (int i = 0; i <FishList.Count; i++)
            {
                if (FishList[i].FishData.dwFishID == msg.dwFishID)
                {

                    Debug.LogError(" 查找到了这条百发百中的鱼！");
                    centerPoint = FishList[i].gameObject.transform.localPosition;
                }
            }
            FishPoint centerFish = new FishPoint();
            centerFish.MovePoint = centerPoint;
            centerFish.MoveSpeed = (float)(msg.nSpead * 0.01);
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }

                Vector3 beginDirect = Vector3.left;
                if (m_GameManager.CurrentGameState == GameState.GameState_FishZhen)
                {
                    // Float step: 360 / 8 gives 45, and 360 / 7 gives about 51.43.
                    float angle = 360f / msg.nFishCountEveryCircle;
                    for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        List<FishPoint> resultList = new List<FishPoint>();
                        resultList.Add(centerFish);

                        float degAngle = angle * j * Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                        Vector3 newPoint = newDirect * 10f + centerPoint;

                        FishPoint newFishPoint = new FishPoint();
                        newFishPoint.MovePoint = newPoint;
                        newFishPoint.MoveSpeed = (float)(msg.nSpead * 0.01);
                        resultList.Add(newFishPoint);
                        CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                        // IDs run on from dwStartFishID through the rings. Example: start 1000
                        // with 8 per circle puts circle 1, slot 3 at 1011.
                        fishData.dwFishID = msg.dwStartFishID + (uint)(i * msg.nFishCountEveryCircle + j);
                        // The slot matching dwRedFishID becomes a kind-21 fish that carries the
                        // ring's kind as its group kind.
                        if (fishData.dwFishID == msg.dwRedFishID)
                        {
                            fishData.btFishKind = (byte)FishKind.FISH_KIND_21;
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
                        CreateFish(fishData, resultList, depth,true,true);
                    }
                    yield return new WaitForSeconds(waitTime);
                }
            }
        }

        /// <summary>
        /// 创建特殊鱼组陷
        /// </summary>
        /// <param name="specialTrace">鱼特殊信息</param>
        /// <param name="pointsList">鱼轨迹起始</param>
        /// <param name="depth">鱼的层级.</param>
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {
            // Two points are needed to work out the backward direction.
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            Vector3 offset = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
            for (uint i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = specialTrace.dwStartFishID + i;
                fishData.nInitCount = (short)pointsList.Count;
                List<FishPoint> tempList = new List<FishPoint>(pointsList);
                if (i != 0)
                {
                    FishPoint tempPoint = new FishPoint();
                    tempPoint.MovePoint = offset * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
                    tempPoint.MoveSpeed = pointsList[0].MoveSpeed;
                    tempList.Insert(0, tempPoint);
                }

                CreateFish(fishData, tempList, depth,true,true);
            }
        }
        #endregion

        #region 创建鱼相关
        /// <summary>
        /// 根据鱼类型设置鱼的层级
        /// </summary>
        /// <returns>The fish depth by fish kind.</returns>
        /// <param name="fishKind">Fish kind.</param>
        public int GetFishDepthByFishKind(int fishKind)
        {
            if (fishKind <= 7)  // 低倍率的鱼
            {
                return UnityEngine.Random.Range(49, 52);
            }
            else if (fishKind > 7 && fishKind <= 16 || fishKind == 28)  // 高倍率的鱼和组鱼
            {
                return UnityEngine.Random.Range(47, 51);

            }
            else if (fishKind == 29)
            {
                return 40;
            }
            else if (fishKind == 26)
            {
                return 11;
            }
            else  // 大倍率特殊鱼，组鱼，未开放鱼
            {
                return UnityEngine.Random.Range(12, 14);
            }
        }

        /// <summary>
        /// 根据鱼类型获取鱼阵鱼的深度
        /// </summary>
        /// <returns>The yu zhen fish depth by fish kind.</returns>
        /// <param name="fishKind">Fish kind.</param>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            if (fishKind == (byte)FishKind.FISH_KIND_23)
            {
                return 10;  //优先处理四季金鲨
            }
            else
            {
                return 60 - GetFishDepthByFishKind(fishKind);
            }
        }

        /// <summary>
        /// 创建鱼
        /// </summary>
        /// <param name="fishData"></param>
        /// <returns></returns>
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove,  bool isAddToFishList)
        {
            // For listed fish the passed depth is replaced by the next value from GetFishLayer,
            // which also advances the counter.
            if (isAddToFishList)
            {
                depth = GetFishLayer;
            }
            if (m_GameManager.CurrentGameState == GameState.GameState_Jiesuan)
            {
                return null;
            }
            if (!m_GameManager.HasReceiveConfigData)
            {
                return null;
            }


            GameObject fishObj = Instantiate(FishAssets[fishData.btFishKind]) as GameObject;
            fishObj.transform.parent = Parent_Fish;
            fishObj.layer = LayerMask.NameToLayer("Fish");
            fishObj.transform.localPosition = pointsList[0].MovePoint;
            fishObj.transform.localScale = Vector3.one;
            fishObj.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID.ToString();//当前层级判断的便利的地方

            Fish_40000110 fish_490001 = fishObj.GetComponent<Fish_40000110>();

            fish_490001.FishPointList = pointsList;
            fish_490001.FishData = fishData;
            bool isGroupFish = false;
            // Kinds 21, 22, 28 and 29 fill every child slot in Parent_GroupFish2s with a fish of
            // FishKindGroup1.
            if (fishData.btFishKind == (byte)FishKind.FISH_KIND_21 || fishData.btFishKind == (byte)FishKind.FISH_KIND_22
                || fishData.btFishKind == (byte)FishKind.FISH_KIND_28 || fishData.btFishKind == (byte)FishKind.FISH_KIND_29)
            {
                isGroupFish = true;
                fish_490001.GroupFish2s = new GameObject[fish_490001.Parent_GroupFish2s.Length];
                for (int i = 0; i < fish_490001.Parent_GroupFish2s.Length; i++)
                {
                    fish_490001.GroupFish2s[i] = CreateGroupFish(fishData.FishKindGroup1, fish_490001.Parent_GroupFish2s[i], false, depth);
                }
            }
            else if (fishData.btFishKind == (byte)FishKind.FISH_KIND_25)
            {
                isGroupFish = true;
                // Kind 25 takes a fresh layer value, so its single attached fish sits above the
                // previous fish.
                if (isAddToFishList)
                {
                    depth = GetFishLayer;
                }

               fish_490001.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fish_490001.Parent_GroupFish1, true, depth);

            }

            if (!isGroupFish)
            {
                fish_490001.SetFishDepth(depth);
            }
            else
            {
                // Group parents sit 3 below their children, which NGUI then draws in front of the
                // parent.
                fish_490001.SetFishDepth(depth - 3);
            }

            if (isInitMove)
            {
                fish_490001.InitMoveData();
            }
            if (isAddToFishList)
            {
                FishList.Add(fish_490001);
            }

            return fishObj;
        }

       
        /// <summary>
        /// 创建组鱼
        /// </summary>
        /// <returns></returns>
        private GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
        {
            if (FishAssets[groupKind])
            {
                GameObject fishObj = Instantiate(FishAssets[groupKind]) as GameObject;
                fishObj.transform.parent = parentTrans;
                fishObj.transform.localPosition = Vector3.zero;
                fishObj.transform.localEulerAngles = Vector3.zero;
                fishObj.collider.enabled = false;
                Fish_40000110 fishNGUI = fishObj.GetComponent<Fish_40000110>();
                fishNGUI.SetFishDepth(depth);
                fishNGUI.GroupFishKind = groupKind;
                fishNGUI.SetGroupFishScale();
                fishNGUI.enabled = false;
                return fishObj;
            }
            return null;
        }

        /// <summary>
        /// 获取鱼的层级
        /// </summary>
        public int GetFishLayer
        {
            get
            {
                if (FishLayer >= 2000)   //层级超过上限时重置
                {
                    FishLayer = 30;//鱼层级在"30"~"1950"之间
                    // 重新设置当前的鱼的层级
                    foreach (Fish_40000110 fish in FishList)
                    {
                        if (fish.GroupFish1 != null)//设置当前组鱼的层级
                        {
                            int newDepth = GetFishLayer;
                            fish.GroupFish1.GetComponent<Fish_40000110>().SetFishDepth(newDepth);
                            fish.SetFishDepth(newDepth - 3);
                        }
                        else if (fish.GroupFish2s.Length > 0)//设置包括我自己的层级
                        {
                            fish.SetFishDepth(GetFishLayer);
                            foreach (var item in fish.GroupFish2s)
                            {
                                Fish_40000110 fishDepthObj = item.transform.GetComponent<Fish_40000110>();
                                if (fishDepthObj)
                                {
                                    int Depth = GetFishLayer;
                                    fishDepthObj.SetFishDepth(Depth);
                                }
                            }
                        }
                        else
                        {
                            fish.SetFishDepth(GetFishLayer);
                        }
                    }
                }
                else
                {
                    FishLayer += 2;//2步进
                }
                return FishLayer;
            }
        }

        #endregion

     

        #region 系统功能相关(自动射击、结算、设置、锁鱼)
        /// <summary>
        /// Sets the auto-fire flag and shows the button for the current state: the AutoShot button
        /// while on, the CancelAutoShot button while off.
        /// </summary>
        private void SetIsAutoShot(bool isSetAutoShot)
        {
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
        /// When a settlement or other panel is open, the click only closes it; auto-fire turns on
        /// only when nothing is open.
        /// </summary>
        private void OnBtnAutoShot()
        {
            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
            }
            else if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            else
            {
                SetIsAutoShot(true);
            }
        }

        private void OnBtnCancelAutoShot()
        {
            SetIsAutoShot(false);
        }

        /// <summary>
        /// Toggles the settlement panel: closes it if open, else destroys any other open panel and
        /// loads it.
        /// </summary>
        public void OnBtnJieSuan()
        {

            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
                return;
            }

            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }


            Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));


            if (is_loading_jiesuan)
            {
                return;
            }
            StartCoroutine(JieSuanLoad());
        }

        /// <summary>
        /// Builds the settlement panel from its bundle, stops auto-fire and only then asks the
        /// server for settlement data, so the panel exists when the reply arrives.
        /// </summary>
        private IEnumerator JieSuanLoad()
        {
            is_loading_jiesuan = true;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_JS.u3d"));  //————> 获取结算 界面
            yield return assets;
            is_loading_jiesuan = false;
            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement>();
            SetIsAutoShot(false);
            assets.assetBundle.Unload(false);

            Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            m_GameManager.SendGameData(180, 268435459);
        }



        /// <summary>
        /// Toggles the settings panel in the same way as the settlement panel.
        /// </summary>
        private void OnBtnGameSet()
        {
            if (UI_GameSet != null)
            {
                UI_GameSet.OnClosePress();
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
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Set.u3d"));
            yield return assets;
            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_40000110>();
            assets.assetBundle.Unload(false);

            SetIsAutoShot(false);
        }

        private void OnBtnLockFish_ok()
        {
            OnBtnLockFish(true);
        }

        private void OnBtnCanSelLockFish()
        {
            OnBtnLockFish(false);
        }

        /// <summary>
        /// true lets the player lock fish; false forbids it and releases any current lock on the
        /// server.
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

        /// <summary>
        /// 加速
        /// </summary>
        private void OnBtnSpeed()
        {
            isSpeed = true;
            UIBtn_Speed.gameObject.SetActive(true);
            UIBtn_CancelSpeed.gameObject.SetActive(false);
        }

        /// <summary>
        /// 取消加速
        /// </summary>
        private void OnBtnCancelSpeed()
        {
            isSpeed = false;
            UIBtn_Speed.gameObject.SetActive(false);
            UIBtn_CancelSpeed.gameObject.SetActive(true);
        }


        //倍率设置
        private void OnBtnBeilv()
        {
            if (UI_Beilv != null)
            {
                UI_Beilv.OnBtnClosePress();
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
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_FishBase.u3d"));
            yield return assets;
            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Beilv = CurrentBoxObj.GetComponent<UIHelp>();
            assets.assetBundle.Unload(false);

            SetIsAutoShot(false);
        }

        public void OnBtnHelp()
        {
            if (UI_Help != null)
            {
                UI_Help.OnBtnClosePress();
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
            yield return CurrentBoxObj = Instantiate(Help_GroupObject) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Help = CurrentBoxObj.GetComponent<UIHelp>();

            SetIsAutoShot(false);
        }
        #endregion

        #region 系统公告
        /// <summary>
        /// Starts the marquee only when it is not already showing; cancelling the pending call
        /// keeps a single 10 second chain running.
        /// </summary>
        public void StartMaqMsg()
        {
            if (!Obj_ZouMaDeng.activeInHierarchy)
            {
                CancelInvoke("InvokeMaqMsg");
                InvokeMaqMsg();
            }
        }

        /// <summary>
        /// Shows the next announcement from HallManager.MaqMsgList and schedules itself again in 10
        /// seconds; when the list is empty the marquee is hidden.
        /// </summary>
        public void InvokeMaqMsg()
        {
            if (HallManager.MaqMsgList.Count > 0)
            {
                MSG_MAQ_MSG msg = HallManager.MaqMsgList[0];
                // Messages with game ID 0 are discarded and the next one is tried at once.
                if (msg.iGameID == 0)
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg();
                    return;
                }

                try
                {
                    string tempMsg = CommonManager.ByteArrayToString(msg.szMsgContent);
                    int endIndex = 0;
                    string resultString = string.Empty;
                    // Each marker is 5 characters starting with "<|", and the character after it
                    // picks a colour from HallManager.MaqColors (white when out of range). The
                    // text before each marker is wrapped in that colour and an NGUI "[-]" close
                    // tag; anything after the last marker is not appended.
                    while (true)
                    {
                        int startIndex = tempMsg.IndexOf("<|", endIndex);
                        if (startIndex < 0)
                        {
                            break;
                        }
                        int colorIndex = int.Parse(tempMsg.Substring(startIndex + 2, 1));
                        string colorString = string.Empty;
                        if (colorIndex >= 0 && colorIndex < HallManager.MaqColors.Length)
                        {
                            colorString = HallManager.MaqColors[colorIndex];
                        }
                        else
                        {
                            colorString = "[ffffff]";
                        }
                        string tempString = tempMsg.Substring(endIndex, startIndex - endIndex);
                        resultString = resultString + colorString + tempString + "[-]";

                        endIndex = startIndex + 5;
                    }

                    // A message with no markers is shown as it is.
                    if (string.IsNullOrEmpty(resultString))
                    {
                        resultString = tempMsg;
                    }

                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = resultString;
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

            //播放之后等待10s在播放下一个
            Invoke("InvokeMaqMsg", 10f);
        }

        #endregion

        #region 收起隐藏按钮
        private void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }
        /// <summary>
        /// Toggles the right button panel and then the left one, so both move together.
        /// </summary>
        private void ClickRightRetractBtn()
        {
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }
        /// <summary>
        /// 播放收起/展开动画
        /// </summary>
        /// <param name="_parent"></param>
        /// <param name="_btn"></param>
        /// <param name="_is_retract"></param>
        private void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            TweenPosition[] position_tween = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                position_tween[0].ResetToBeginning();
                position_tween[0].Play();
            }
            else
            {
                position_tween[1].ResetToBeginning();
                position_tween[1].Play();
            }

            if (_btn == null) 
                return;

            //旋转按钮

            TweenRotation _tween = _btn.GetComponent<TweenRotation>();
            TweenPosition _btn_tween_position = _btn.GetComponent<TweenPosition>();
            
            if (is_retract_right_btn)
            {
                if (_tween != null)
                    _tween.Play();
                if (_btn_tween_position != null)
                    _btn_tween_position.Play();
            }
            else
            {
                if (_tween != null)
                    _tween.PlayReverse();

                if (_btn_tween_position != null)
                    _btn_tween_position.PlayReverse();
            }
        }
        #endregion

        #region 当前手机平台操作
        /// <summary>
        /// 优化 输入
        /// </summary>
        private void OptimizeInit()
        {
            EventRegister(true);//输入注册事件
            ShowNewbieGuide();//新手引导
            StartCoroutine(LoadDoubleHitAudioCilp());//双击音效初始化
        }

        //事件监听与注销
        private void EventRegister(bool _register)
        {
            if (input_manager == null)
            {
                input_manager = gameObject.AddComponent<FishInputManager>();
            }

            //事件监听与注销（注意添加不要重复添加-运算符）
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

        //初始化输入管理
        public void InitInputManager()
        {
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.gameObject);
            }
        }

        /// <summary>
        /// A sideways drag presses the seat's left or right cannon button.
        /// </summary>
        private void MoveMouseChangePao(bool _is_left)
        {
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

        //注册长按监听
        private void TouchLongTime()
        {
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            else
            {
                OnBtnAutoShot();
            }
        }

        //滑动监听
        private void TouchFast(bool _is_fast)
        {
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

        /// <summary>
        /// 监听收起按钮边
        /// </summary>
        /// <param name="_is_left"></param>
        private void TouchRetractMove(bool _is_left)
        {
            if (is_retract_right_btn == _is_left)
            {
                ClickRightRetractBtn();
            }
        }

        /// <summary>
        /// 设置是否按下鼠标
        /// </summary>
        /// <param name="_is_press"></param>
        public void SetIsPressMouse(bool _is_press)
        {
            IsPressMouse = _is_press;
        }

        /// <summary>
        /// 新手引导 触控
        /// </summary>
        private void ShowNewbieGuide()
        {
            int _show = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (_show == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        //触控引导
        private IEnumerator CreateNewbieGuide()
        {
            Transform _tips = Parent_FirstUI.FindChild("Tips_01");
            _tips.gameObject.SetActive(true);
            UIButton _btn = _tips.GetComponent<UIButton>();
            EventDelegate.Set(_btn.onClick, () =>
                {
                    HideNewbieGuide(_tips.gameObject);
                });
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Storing 1 under that key keeps the guide from showing again.
        /// </summary>
        private void HideNewbieGuide(GameObject _go)
        {
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }
        #endregion

        #region 双击特效与音效

        private List<AudioSource> double_hit_audio_source = new List<AudioSource>();
        private Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();

        /// <summary>
        /// Counts of 2, 6 and 10 play a combo clip, with 10 using clip 8, on the first idle source;
        /// every count is passed on to the seat.
        /// </summary>
        public void DoubleHit(int _count)
        {
            if (_count == 2 || _count == 6 || _count == 10)
            {
                //播放音效
                AudioClip _clip = _count > 8 ? double_hit_clip_dic[8] : double_hit_clip_dic[_count];
                for (int i = 0; i < double_hit_audio_source.Count; i++)
                {
                    AudioSource _audio = double_hit_audio_source[i];
                    if (!_audio.isPlaying)
                    {
                        _audio.volume = GameSet.GameMusicVolume;
                        _audio.PlayOneShot(_clip);
                        break;
                    }
                }
            }


            //设置每一个炮的提示时间和个数
            MyPlayerGroup.DoubleHit(_count);
        }

        /// <summary>
        /// Collects up to four sources named AudioManger/KillAudio1 to 4, then loads clips kill2 to
        /// kill8 keyed by their number.
        /// </summary>
        private IEnumerator LoadDoubleHitAudioCilp()
        {
            //配置4个双重击中播放源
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

        #region 特效与鱼回收

        /// <summary>
        /// 查找粒子特效
        /// </summary>
        /// <param name="_name">名称</param>
        /// <returns></returns>
        public GameObject GetParticleByName(string _name)
        {
            if (Dic_Assets_Particle.ContainsKey(_name))
            {
                return Dic_Assets_Particle[_name] as GameObject;
            }
            return null;
        }
        #endregion

        #region 弹出框
        /// <summary>
        /// 弹出框
        /// </summary>
        /// <param name="msg"></param>
        public void ShowBoxMsg(string msg)
        {
            if (UI_ShowBox == null)
            {
                StartCoroutine(CreateShowBox(msg));
            }
            else
                UI_ShowBox.ShowBoxMsg(msg, () => { return; }, false, false, false);
        }

        /// <summary>
        /// The box also takes the CurrentBoxObj slot, so opening another panel destroys it.
        /// </summary>
        private IEnumerator CreateShowBox(string msg)
        {
            if (is_loading_show_box)
            {
                yield break;
            }

            is_loading_show_box = true;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowMsgBox.u3d"));
            yield return assets;
            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            NGUITools.SetLayer(CurrentBoxObj, LayerMask.NameToLayer("Ngui"));
            assets.assetBundle.Unload(false);
            UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox>();
            UI_ShowBox.ShowBoxMsg(msg, () => { return; }, false, false, false);
            is_loading_show_box = false;
        }
        #endregion

        private static NGUIButtonEvent.ButtonEvent showBoxCallback; //ShowMsgBox 回调函数
        private static GameUIManager_40000110 myInstance;

        /// <summary>
        /// Shortcut to the game manager singleton for config, state and sending.
        /// </summary>
        public GameManager_40000110 m_GameManager { get { return GameManager_40000110.Instance; } } //游戏管理类

        /// <summary>
        /// Clears the cached instance so the next Instance read finds a live object.
        /// </summary>
        private void OnDestroy()
        {
            myInstance = null;
        }
        /// <summary>
        /// Lazily finds and caches the manager in the scene; returns null when none exists.
        /// </summary>
        public static GameUIManager_40000110 Instance
        {
            get
            {
                if (myInstance == null)
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000110)) as GameUIManager_40000110;
                return myInstance;
            }
        }
    }
}
