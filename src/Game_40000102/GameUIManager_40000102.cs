/*
 * Runs the fish-table screen from asset load to each catch. Awake builds the six cannon groups.
 * Start wires the buttons, fills the object pools and starts coroutines that read fish prefabs,
 * death clips, effects and sounds from the room's asset bundles; only when that load ends does the
 * game manager start listening for game data. Update then runs the timers, the idle-exit
 * countdown, aiming, firing and cannon-level keys for the local group, and sends shot and lock
 * messages through the game manager. Server catches enter through HandleHitFish. Fish enter
 * FishList through CreateFish and its formation builders, and leave it only through DestroyFish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000102
{
    public class GameUIManager_40000102 : MonoBehaviour
    {
        #region 公共变量
        /// <summary>
        /// Seconds left of the freeze started by a kind 20 catch. Update counts it down, and
        /// InvokeChangeSceneEnd sets it back to zero.
        /// </summary>
        [HideInInspector]
        public float FishStopTime;
        /// <summary>
        /// ID of the kind 20 fish that started the freeze. It is copied to every listed fish's
        /// FishStopID when the freeze starts. DestroyFish clears it per fish and a scene change
        /// clears it here.
        /// </summary>
        [HideInInspector]
        public uint FishStopID;
        public GameObject Pre_PlayerGroup_Up;
        public GameObject Pre_PlayerGroup_Down;
        public GameObject Obj_YuZhenNote;
        public GameObject Obj_ExitNote;
        public GameObject Obj_SceneWave;
        public GameObject Obj_ZouMaDeng;
        public UILabel UILbl_ExitTime;
        public UILabel UILbl_ZouMaDeng;
        public UIButton UIBtn_GameExit;
        public UIButton UIBtn_AutoShot;
        public UIButton UIBtn_CancelAutoShot;
        public UIButton UIBtn_JiaSu;
        public UIButton UIBtn_CancelJiaSu;
        public UIButton UIBtn_Lock;
        public UIButton UIBtn_CancelLock;
        public UIButton UIBtn_GameSet;
        public UIButton UIBtn_Shop;
        public UIButton UIBtn_PaoDian;
        public UIButton UIBtn_BeiLv;
        public UIButton UIBtn_JieSuan;
        public AudioSource Audio_GameBG;
        public AudioSource Audio_HitAudio;
        public AudioSource Audio_ShotAudio;
        public AudioSource Audio_BigEffect;
        public AudioSource Audio_Wave;
        /// <summary>
        /// Pool of sources for death sounds. PlayFishDeathAudioClip takes the first one that is not
        /// playing and skips the sound when every source is busy.
        /// </summary>
        public AudioSource[] Audio_DeadFishs;
        public Texture Texture_AimBlue;
        public Texture Texture_AimGreen;
        #endregion

        /// <summary>
        /// Every live fish that CreateFish registered. DestroyFish removes entries, so any loop
        /// that destroys fish walks over a copy of this list instead of the list itself.
        /// </summary>
        public List<Fish_40000102> FishList = new List<Fish_40000102>();
        /// <summary>
        /// Fish prefabs indexed directly by fish kind and filled by InitAsset. Slots 0, 28, 30 and
        /// 31 are never filled, so a kind 28 fish is built from the prefab of its FishKindGroup1.
        /// </summary>
        UnityEngine.Object[] FishAssets = new UnityEngine.Object[32];
        /// <summary>
        /// Death animation clips keyed "FishDead" plus the kind in two digits, e.g. kind 7 gives
        /// "FishDead07".
        /// </summary>
        Dictionary<string, UnityEngine.Object> Dic_Assets_FishDead = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Effect prefabs keyed by their name in the particle bundle. CreateXiao and
        /// GetParticleByName do nothing for a name that was not loaded.
        /// </summary>
        Dictionary<string, UnityEngine.Object> Dic_Assets_Particle = new Dictionary<string, UnityEngine.Object>();

        public float TurnGunRate = 3;
        /// <summary>
        /// Kind 29 fish whose death is still playing. PlayDeadAnimation adds them, and
        /// CreateCircleFish looks up its own fish here, waits and then removes it.
        /// </summary>
        List<Fish_40000102> DeadRedFishList = new List<Fish_40000102>();
        /// <summary>
        /// Counts full-screen bomb clears. A running ring formation ends when this changes.
        /// </summary>
        private int CircleFishRound = 0;
        /// <summary>
        /// Depth counter behind GetFishLayer. It moves in steps of 2, so consecutive fish never
        /// share a depth.
        /// </summary>
        private int FishLayer = 1;
        /// <summary>
        /// Each read adds 2 to the counter and returns it. Once the counter has reached 2000, the
        /// read resets it to 0 and renumbers every listed fish in list order by reading itself
        /// again. A fish with a group child gives the new value to the child and that value minus 3
        /// to itself. Three plain fish, for example, get 2, 4 and 6. The value returned afterwards
        /// is the counter as the renumbering left it.
        /// </summary>
        public int GetFishLayer
        {
            get
            {
                if (FishLayer >= 2000)
                {
                    FishLayer = 0;
                    foreach (var item in FishList)
                    {
                        if (item.GroupFishObj != null)
                        {
                            // FishLayer is now far below 2000, so this inner read only adds 2.
                            int tempLayer = GetFishLayer;
                            item.GroupFishObj.GetComponent<Fish_40000102>().SetFishDepth(tempLayer);
                            item.SetFishDepth(tempLayer - 3);
                        }
                        else
                        {
                            item.SetFishDepth(GetFishLayer);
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

        /// <summary>
        /// The six cannon groups built in Awake. The index equals the group's Direction. Indices
        /// 0–2 sit on the bottom edge and 3–5 on the top edge, and HandleHitFish treats any index
        /// above 2 as a top seat.
        /// </summary>
        public UIPlayerGroup_40000102[] PlayerGroups;

        #region 鱼阵相关
        /// <summary>
        /// Pairs a kind 29 fish ID with the local position where that fish died, so the formation
        /// sent for that ID can start from the same spot.
        /// </summary>
        public struct BaiFaBaiZhong
        {
            public uint dwFishID;
            public Vector3 Fish_point;
        }
        /// <summary>
        /// HandleHitFish adds one entry per kind 29 catch. CreateCircleFish uses up the entry with
        /// its ID, and InvokeChangeSceneEnd clears the whole list.
        /// </summary>
        public List<BaiFaBaiZhong> Fish_point = new List<BaiFaBaiZhong>();
        #endregion

        public Transform Parent_GameUI;
        public Transform Parent_FirstUI;
        public Transform Parent_SecondUI;
        public Transform Parent_Fish;
        public Transform Trans_WaterWave;
        public UISlider BackgroundSlider;
        public UILabel UILbl_RoomName;
        /// <summary>
        /// Seconds left of the background slide started by ChangeSence. Update writes 0.25 × this
        /// value into the slider, so a start value of 4 moves the slider from 1 to 0.
        /// </summary>
        float ChangeSceneTime = 0;
        public GameObject MoneyAnimation_1;
        public GameObject MoneyAnimation_2;
        /// <summary>
        /// Cooldown before the next local shot. It is set to 0.095 s in fast mode or while D is
        /// held, and to 0.17 s otherwise.
        /// </summary>
        float ShotGunIntervalTime = 0;

        /// <summary>
        /// The local player's group. Update ignores all input until this is set, and
        /// InitInputManager needs it.
        /// </summary>
        [HideInInspector]
        public UIPlayerGroup_40000102 MyPlayerGroup;
        Vector3 MouseDiretion;

        public Camera UICamera;
        public Camera FishCamera;

        /// <summary>
        /// Auto-fire flag set by the buttons and by a long touch. Update adds it into IsShotAction
        /// on every frame.
        /// </summary>
        public bool IsAutoShot = false;
        /// <summary>
        /// Recomputed on every frame from Space, IsPressMouse and IsAutoShot. It is true whenever
        /// the player wants to fire, even if the shot is then refused.
        /// </summary>
        public bool IsShotAction = false;
        public bool IsJiaSuShot = false;
        public bool IsLock = false;

        public CameraShake ShakeControl;
        [HideInInspector]
        public Game_Fish.UISettlement UI_Settlement;
        [HideInInspector]
        public UIGameSet_40000102 UI_GameSet;
        [HideInInspector]
        public Game_Fish.UIHelp UI_Help;

        #region 弹窗UI
        /// <summary>
        /// The single open pop-up. Opening settlement, settings or help first destroys whatever is
        /// held here, and the message box is also stored here.
        /// </summary>
        GameObject CurrentBoxObj;
        #endregion

        /// <summary>
        /// While this is true, Update fires no shots, although aiming and level changes still work.
        /// </summary>
        [HideInInspector]
        public bool IsYuZhenNote = false;//鱼阵预警

        /// <summary>
        /// Held-fire flag. SetIsPressMouse sets it, and Update clears it when the left or right
        /// mouse button is released.
        /// </summary>
        [HideInInspector]
        public bool IsPressMouse = false;//是否连续点击

        #region 自动射击相关
        /// <summary>
        /// Seconds since the player last fired with enough money for the current cannon. It drives
        /// the idle-exit prompt.
        /// </summary>
        float ShotTimeOut = 0;
        /// <summary>
        /// Seconds that the idle-exit prompt has been on screen. A value above zero means
        /// Obj_ExitNote is showing.
        /// </summary>
        float ExitTimeOut = 0;
        #endregion

        GameObject Obj_DingEffect;
        uint BigFishID = 0;
        uint RedFishID = 0;

        /// <summary>
        /// Last mouse position used for aiming. GunRotate aims the gun again only when the mouse
        /// has moved away from it.
        /// </summary>
        Vector3 OldMouseVect;
        Vector3 NewMouseVect;

        private GameManager_40000102 m_GameManager { get { return GameManager_40000102.Instance; } }

        public AudioClip AudioClip_HitCoin;
        public AudioClip AudioClip_Shot;
        public AudioClip AudioClip_BigEffect;

        UIShowBox UI_ShowBox;

        /// <summary>
        /// Local count of shots fired. It goes back to 0 after 90000000 and is then incremented.
        /// </summary>
        private int _bulletCount = 0;

        /// <summary>
        /// Number of kind 24 fish counted for the background music. DestroyFish decrements it and
        /// restarts the music when the last one goes, and it is reset to 0 whenever the whole table
        /// is cleared.
        /// </summary>
        [HideInInspector]
        public int WuKon_Num;

        /// <summary>
        /// The death-sound download in progress. While it is not null, later PlayFishDeathAudioClip
        /// calls wait, so only one such download runs at a time.
        /// </summary>
        WWW AudioAssets = null;

        private static GameUIManager_40000102 myInstance;
        /// <summary>
        /// Finds the scene's instance on first use and caches it until OnDestroy clears it, so a
        /// reloaded scene finds its new copy rather than a destroyed one.
        /// </summary>
        public static GameUIManager_40000102 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000102)) as GameUIManager_40000102;
                }
                return myInstance;
            }
        }

        private void OnDestroy()
        {
            myInstance = null;
        }

        /// <summary>
        /// Builds all six cannon groups before any Start runs, so other code can index PlayerGroups
        /// from the first frame on. The bottom groups use Pre_PlayerGroup_Down at x −380, 0 and
        /// 380. The top groups use Pre_PlayerGroup_Up turned 180° at x 400, 0 and −400. The seats
        /// therefore run around the table: 0–2 from left to right along the bottom, then 3–5 from
        /// right to left along the top.
        /// </summary>
        private void Awake()
        {
            PlayerGroups = new UIPlayerGroup_40000102[6];
            for (int i = 0; i < 3; i++)
            {
                float x = 0;
                if (i == 0)
                {
                    x = -380f;
                }
                else if (i == 1)
                {
                    x = 0;
                }
                else if (i == 2)
                {
                    x = 380;
                }
                GameObject obj_PlayerGroup = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                obj_PlayerGroup.transform.parent = Parent_GameUI;
                obj_PlayerGroup.transform.localPosition = new Vector3(x, 0f, 0f);
                obj_PlayerGroup.transform.localScale = Vector3.one;
                obj_PlayerGroup.transform.localEulerAngles = Vector3.zero;
                obj_PlayerGroup.name = "Player_" + i;
                PlayerGroups[i] = obj_PlayerGroup.GetComponent<UIPlayerGroup_40000102>();
                // Init runs before Direction is assigned. Direction always equals the array index.
                PlayerGroups[i].Init();
                PlayerGroups[i].Direction = i;
            }
            for (int i = 0; i < 3; i++)
            {
                float x = 0;
                if (i == 0)
                {
                    x = 400;
                }
                else if (i == 1)
                {
                    x = 0;
                }
                else if (i == 2)
                {
                    x = -400;
                }
                GameObject obj_PlayerGroup = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                obj_PlayerGroup.transform.parent = Parent_GameUI;
                obj_PlayerGroup.transform.localPosition = new Vector3(x, 0f, 0f);
                obj_PlayerGroup.transform.localScale = Vector3.one;
                obj_PlayerGroup.transform.localEulerAngles = new Vector3(0, 0, -180f);
                obj_PlayerGroup.name = "Player_" + (i + 3);
                PlayerGroups[i + 3] = obj_PlayerGroup.GetComponent<UIPlayerGroup_40000102>();
                PlayerGroups[i + 3].Init();
                PlayerGroups[i + 3].Direction = i + 3;
            }
        }

        /// <summary>
        /// The steps run in a fixed order. The buttons are wired first, then the pools and the
        /// asset coroutines start, and then OnBtnLock turns lock mode on. OptimizeInit adds touch
        /// input last. Data listening does not start here but at the end of InitAsset.
        /// </summary>
        void Start()
        {
            InitEvent();

            // Fish never collide with fish and bullets never collide with bullets, so only hits
            // between the two layers reach the physics system.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));

            Obj_ZouMaDeng.SetActive(false);
            // The slider thumb and the three cancel buttons start hidden. The thumb shows only
            // during a scene change, and each cancel button shows only while its mode is on.
            BackgroundSlider.thumb.gameObject.SetActive(false);
            UIBtn_CancelAutoShot.gameObject.SetActive(false);
            UIBtn_CancelJiaSu.gameObject.SetActive(false);
            UIBtn_CancelLock.gameObject.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);
            StartCoroutine(PlayBackgroundMusic());

            StartCoroutine(InitAsset());
            GamePoolManager_40000102.Instance.InitAsset();
            GamePoolManager_40000102.Instance.InitBulletPool();
            GamePoolManager_40000102.Instance.InitNetPool();
            GamePoolManager_40000102.Instance.InitMoneyGoldPool();
            GamePoolManager_40000102.Instance.InitThunderPool();
            GamePoolManager_40000102.Instance.InitMoneyNumPool();

            // With effects switched off, the scene wave object is hidden for the whole session.
            if (!GameSet.IsOpenEffect)
            {
                Obj_SceneWave.SetActive(false);
            }

            // Lock mode starts switched on.
            OnBtnLock();

            OptimizeInit();//渔场改版
        }
		
        /// <summary>
        /// Index of the background track now in use, or −1 before the first one. It is used to
        /// avoid picking the same track twice in a row.
        /// </summary>
        int OldBGAudioIndex = -1;
        /// <summary>
        /// Draws up to five random indices from 0 to 2 and keeps the first one that differs from
        /// the current track. With track 1 playing, for example, the draws 1, 1, 2 choose 2. If all
        /// five draws repeat the current track, that track is loaded again. The clip is read from
        /// that index's bundle and played at the saved music volume.
        /// </summary>
        public IEnumerator PlayBackgroundMusic()
        {
            float bgvolume = 0;
            bgvolume = GameSet.BGMusicVolume;

            for (int i = 0; i < 5; i++)
            {
                int index= UnityEngine.Random.Range(0, 3);
                
                if (index != OldBGAudioIndex) {
                    OldBGAudioIndex = index;
                    break;
                }
            }
            #region 背景音乐
            string AudioPath = "/Audio/BackGround/BG" + OldBGAudioIndex + ".u3d";
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, AudioPath));
            yield return assets;

            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio_GameBG.clip = audioClip;

            Audio_GameBG.volume = GameSet.BGMusicVolume;
            Audio_GameBG.Play();
            // Unload(false) frees the bundle but keeps the clip already taken from it, so the
            // music keeps playing.
            assets.assetBundle.Unload(false);
            #endregion
        }
        /// <summary>
        /// Loads fish prefabs, death clips and effect prefabs from four bundles, one after another,
        /// and then lets the game manager start listening. Fish creation reads FishAssets, so
        /// listening must not begin before this finishes.
        /// </summary>
        IEnumerator InitAsset()
        {
            Debug.Log("开始初始化鱼 111111");
            Debug.LogError("开始初始化鱼,游戏ID号码： " + NetWServer.Instance.CurrentRoomInfo.uNameID);

            #region 读取Fish A资源
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishA.u3d")); 
            yield return assets;
            // Bundle A holds kinds 1–18 except 16. Prefab names use the kind in two digits, e.g.
            // "Fish_05".
            for (int i = 1; i <= 18; i++)
            {
                if (i != 16)
                {
                    FishAssets[i] = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
                    yield return FishAssets[i];
                }
            }
            assets.assetBundle.Unload(false);
            #endregion

            #region 读取Fish B资源
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishB.u3d"));
            yield return assets;
            // Bundle B holds kinds 19–29 except 24 and 28, and kind 16 is loaded from it
            // separately just below.
            for (int i = 19; i <= 29; i++)
            {
                if (i != 28 && i != 24)
                {
                    FishAssets[i] = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
                    yield return FishAssets[i];
                }
            }
            FishAssets[16] = assets.assetBundle.Load("Fish_16");
            assets.assetBundle.Unload(false);
            #endregion

            #region 读取Fish C资源
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishC.u3d"));
            yield return assets;
            // Bundle C holds only kind 24.
            FishAssets[24] = assets.assetBundle.Load("Fish_24");
            assets.assetBundle.Unload(false);
            #endregion

            #region 鱼死亡 释放特效动画资源
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Animations.u3d"));
            yield return assets;
            if (assets != null)
            {
                // Death clips FishDead01 to FishDead31, except 30. A kind without a clip gets no
                // death animation, and PlayDeadAnimation then falls back to a 1.5 s removal when
                // no time was given.
                for (int i = 1; i <= 31; i++)
                {
                    if (i != 30)
                    {
                        string fishDeadName = "FishDead" + string.Format("{0:D2}", i);
                        // Dictionary.Add throws on a repeated key, so this loading must run only
                        // once per instance.
                        Dic_Assets_FishDead.Add(fishDeadName, assets.assetBundle.Load(fishDeadName));
                    }
                }
                assets.assetBundle.Unload(false);
            }
            #endregion

            #region 特效资源 Prefab/Particles

            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Particles.u3d"));
            yield return assets;
            if (assets != null)
            {
                // These names are the only effect keys that CreateXiao and GetParticleByName can
                // resolve.
                List<string> particleNameList = new List<string>();
                particleNameList.Add("Particle_BFBZ");
                particleNameList.Add("Particle_BigYuanBao");
                particleNameList.Add("Particle_Boom");
                particleNameList.Add("Particle_Ding");
                particleNameList.Add("Particle_Haidan");
                particleNameList.Add("Particle_Lighting");
                particleNameList.Add("Particle_PaoPao");
                particleNameList.Add("Particle_PopoBlue");
                particleNameList.Add("Particle_PopoGreen");
                particleNameList.Add("Particle_SmallYuanBao");
                particleNameList.Add("Particle_Sword");
                particleNameList.Add("Particle_Water");
                particleNameList.Add("Particle_Upgrade_Prefab");
                for (int i = 0; i < particleNameList.Count; i++)
                {
                    UnityEngine.Object obj_Particle = null;
                    obj_Particle = assets.assetBundle.Load(particleNameList[i], typeof(GameObject));
                    yield return obj_Particle;
                    Dic_Assets_Particle.Add(particleNameList[i], obj_Particle);
                }
                assets.assetBundle.Unload(false);
            }
            #endregion

            Debug.Log("初始化资源完成!!!!");
            // Listening starts only here, after every asset above has loaded.
            GameManager_40000102.Instance.GameBase_StartListenData();
        }

        #region 初始化按钮的事件
        /// <summary>
        /// EventDelegate.Set replaces a button's existing handlers, so calling this again does not
        /// stack callbacks. The BeiLv and JieSuan buttons are wired only when they are assigned;
        /// BeiLv opens help and JieSuan opens the settlement panel.
        /// </summary>
        void InitEvent()
        {
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_JiaSu.onClick, OnBtnJiaSu);
            EventDelegate.Set(UIBtn_CancelJiaSu.onClick, OnBtnCancelJiaSu);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            EventDelegate.Set(UIBtn_Lock.onClick, OnBtnLock);
            EventDelegate.Set(UIBtn_CancelLock.onClick, OnBtnCancelLock);
            if (UIBtn_BeiLv)
            {
                EventDelegate.Set(UIBtn_BeiLv.onClick, OnBtnHelp);
            }
            if (UIBtn_JieSuan)
            {
                EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            }

            // Only the right retract button gets a handler, and that handler also toggles the left
            // group.
            EventDelegate.Set(this.button_right.onClick, ClickRightRetractBtn);
        }
        #endregion
        /// <summary>
        /// True only in a frame in which Update sent a shot. It is reset first thing on every frame
        /// and read by TouchFast.
        /// </summary>
        bool is_shot_bullet = false;
        /// <summary>
        /// Runs the timers on every frame. It handles input for the local group only once
        /// MyPlayerGroup exists and config data has arrived, because cannon costs, bullet limits
        /// and idle times all come from ConfigData.
        /// </summary>
        void Update()
        {
            is_shot_bullet = false;

            #region 更新换场数据
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                // The slider value falls from 1 with 4 s left to 0 at the end, e.g. 1.5 s left
                // gives 0.375. When the timer reaches zero the thumb tween plays and
                // InvokeChangeSceneEnd runs one second later.
                BackgroundSlider.value = 0.25f * ChangeSceneTime;
                if (ChangeSceneTime <= 0)
                {
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
                    Invoke("InvokeChangeSceneEnd", 1f);
                }
            }
            #endregion

            #region 更新定屏时间
            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }
            #endregion

            #region 抬起鼠标
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                IsPressMouse = false;
            }
            #endregion

            #region ESC按退出键
            // Escape toggles the settlement panel even before config has arrived. Further down,
            // the same key also releases a locked fish.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBtnJieSuan();
            }
            #endregion

            #region 跑点
            if (m_GameManager.PaoDianLeftTime > 0)
            {
                m_GameManager.PaoDianLeftTime -= Time.deltaTime;
            }
            #endregion

            #region 射击控制
            if (ShotGunIntervalTime > 0)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }
            #endregion

            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                #region 取消锁定
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }
                }
                #endregion

                #region 射击
                IsShotAction = Input.GetKey(KeyCode.Space) || IsPressMouse || IsAutoShot;

                // The idle timer resets only while the player is firing and can afford the current
                // cannon, so holding fire without enough money still counts as idle time.
                ShotTimeOut += Time.deltaTime;
                if (IsShotAction && m_GameManager.MyUserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel])
                {
                    ShotTimeOut = 0;
                    if (ExitTimeOut > 0)
                    {
                        Obj_ExitNote.SetActive(false);
                    }
                    ExitTimeOut = 0;
                }
                // After iClientNotOperateTipTimes idle seconds the exit prompt appears and counts
                // down from iClientExitTimes. With 10 and 3.4 s elapsed, for example, the label
                // reads 7. At zero the game quits and the rest of this frame is skipped.
                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    if (ExitTimeOut <= 0)
                    {
                        ExitTimeOut = 0;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;
                    int tempInt = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (tempInt <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        return;
                    }
                    else
                    {
                        UILbl_ExitTime.text = tempInt.ToString();
                    }

                }

                // Aiming runs on every frame, whether or not a shot is fired.
                GunRotate();

                // No shot is fired during settlement, while IsYuZhenNote is set, while nothing
                // asks to fire, or before the cooldown ends.
                if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan
                    && !IsYuZhenNote //不是鱼阵
                    && IsShotAction
                    && ShotGunIntervalTime <= 0)
                {
                    // When IsEnoughMoneyOnStart is false, the shot is refused, a message box shows
                    // iClientLessMoneyTip and auto-fire is switched off.
                    if (m_GameManager.IsEnoughMoneyOnStart)
                    {
                        // A shot needs enough money for the current cannon and fewer of the
                        // player's bullets on screen than nBulletCountInSereen. If either check
                        // fails, the frame passes quietly and the shot is tried again next frame.
                        if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel]
                            && MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                        {
                            // Bullet IDs run from 1 to 60001. Past 60000 the counter resets to 0
                            // and is then incremented.
                            if (GameManager_40000102.Instance.BulletIDControl > 60000)
                            {
                                GameManager_40000102.Instance.BulletIDControl = 0;
                            }
                            GameManager_40000102.Instance.BulletIDControl++;

                            Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                            Audio_ShotAudio.PlayOneShot(AudioClip_Shot);
                            // The local cannon fires at once, without waiting for the server. The
                            // first argument is true when nCannonShowNumList holds 2 for this
                            // level, the same test HandleHitFish uses to pick the net.
                            MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2, GameManager_40000102.Instance.BulletIDControl, m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0);
                            if (_bulletCount >= 90000000)
                            {
                                _bulletCount = 0;
                            }
                            _bulletCount++;
                            if (IsJiaSuShot || Input.GetKey(KeyCode.D))
                            {
                                ShotGunIntervalTime = 0.095f;
                            }
                            else
                            {
                                ShotGunIntervalTime = 0.17f;
                            }
                            CMD_C_UserShoot userShootMsg;
                            userShootMsg = new CMD_C_UserShoot();
                            userShootMsg.byCannonLevelIndex = m_GameManager.MyGunLevel;
                            userShootMsg.dwBulletID = GameManager_40000102.Instance.BulletIDControl;
                            // The angle is sent in tenths of a degree, rounded, e.g. 45.37°
                            // becomes 454. Since eulerAngles.z lies between 0 and 360, the largest
                            // value, 3600, fits in a short.
                            userShootMsg.fAngle = (short)Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10);
                            is_shot_bullet = true;
                            m_GameManager.SendGameData(userShootMsg, 180, 268435457);
                        }
                    }
                    else
                    {
                        ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                        SetIsAutoShot(false);
                    }
                }
                #endregion

                #region 换炮倍
                // Scroll down, comma, minus and Page Down lower the level, and the matching keys
                // raise it. Both directions wrap around inside ChangeGunLevel.
                if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))
                {
                    ChangeGunLevel(false);
                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))
                {
                    ChangeGunLevel(true);
                }


                // Home jumps straight to the highest level and End to the lowest, and the local
                // group is updated to match.
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
                else if (Input.GetKeyDown(KeyCode.End))
                {
                    m_GameManager.MyGunLevel = 0;
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
                #endregion
            }
        }
        /// <summary>
        /// Aims the local cannon at the mouse. It does nothing while the pointer is over a collider
        /// tagged "paozuo" within 100 units of the UI camera, or while a fish is locked. It aims
        /// again only when the mouse is inside the screen and has moved since the last aim.
        /// </summary>
        private void GunRotate()
        {
            Ray ray = UICamera.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.transform.tag == "paozuo")
                {
                    return;
                }
            }

            if (MyPlayerGroup.FollowTargetFish == null)
            {
                NewMouseVect = Input.mousePosition;
                if (NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width
                    && NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height
                    && !NewMouseVect.Equals(OldMouseVect))
                {
                    OldMouseVect = NewMouseVect;
                    Vector3 mouseVect = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0);
                    // Vector3.Angle is unsigned (0 to 180) and measured from +x, so the gun's z
                    // ends up between −90 and 90. A point straight above the centre gives 90, so z
                    // is 0; directly right gives 0, so z is −90; directly left gives 180, so z is
                    // 90.
                    MouseDiretion = (mouseVect - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, mouseVect.z)).normalized;
                    float angle = Vector3.Angle(MouseDiretion, Vector3.right); //求鼠标与物体的夹角  
                    MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angle - 90);
                }
            }
        }
        #region 改变炮的等级
        /// <summary>
        /// Steps the level up or down with wrap-around and passes the new cannon value and show
        /// flag to the local group. With 5 levels, for example, going up from 4 gives 0 and going
        /// down from 0 gives 4. It is ignored while the group's IsNormalFlag is false. Only the
        /// local value changes here; the server learns the level through the index sent with each
        /// shot.
        /// </summary>
        public void ChangeGunLevel(bool isAdd)
        {
            if (!MyPlayerGroup.IsNormalFlag)
            {
                return;
            }
            if (isAdd)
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
            else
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
        }
        #endregion

        #region  发送锁定玩家跟随目标
        /// <summary>
        /// Updates the local group's target before telling the server, so aiming and firing follow
        /// the new target at once. Pass null as lockFish to release the lock. Locking also resets
        /// the fast-touch state of the input manager.
        /// </summary>
        public void Send_LockFish(bool isLock, uint fishID, Fish_40000102 lockFish)
        {
            MyPlayerGroup.SetLockFish(lockFish);

            CMD_C_LockFish lockFishMsg;
            lockFishMsg = new CMD_C_LockFish();
            lockFishMsg.btLock = (byte)(isLock ? 1 : 0);
            lockFishMsg.dwFishID = fishID;
            if (isLock) {
                input_manager.ResetFastTouch();
            }
            m_GameManager.SendGameData(lockFishMsg, 180, 268435465);
        }
        #endregion

        /// <summary>
        /// Returns 5 for any VIP level.
        /// </summary>
        public int GetGunLevelByVIPLevel(int vipLevel)
        {
            return 5;
        }

        /// <summary>
        /// Applies one catch from the server. It credits the score to the seat, plays sounds, and
        /// then finds the caught fish by ID and runs its death according to its kind. Kind 20
        /// freezes the table, kind 27 kills every other fish, and kinds 28 and 29 chain lightning
        /// to fish of the catch's group kind. If the fish is already gone, bombs and lightning
        /// still play from the capture point and a net is shown. A destroyTime passed by ref makes
        /// chained fish die together.
        /// </summary>
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            Fish_40000102 destroyFish = null;
            // Seats outside 0–5 are ignored completely, so no money, sound or effect is applied.
            int playerGroupIndex = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            if ( playerGroupIndex < 0  ||  playerGroupIndex  > 5)
            {
                return;
            }
            // Money changes only on a seat that is active.
            if (PlayerGroups[playerGroupIndex].gameObject.activeInHierarchy)
            {
                PlayerGroups[playerGroupIndex].ChangeMoney(hitFishMsg.iFishScore);
            }

            #region 播放声音
            // Kinds 27 and 26 each queue an extra death sound with code 99 before the kind's own
            // sound. The coin hit sound plays only when the catch belongs to the local seat.
            if (GameSet.GameMusicVolume > 0)
            {
                if (hitFishMsg.btFishKind == 27)
                {
                    GetFishAudioPathByFishKind(99);
                }
                if (hitFishMsg.btFishKind == 26)
                {
                    GetFishAudioPathByFishKind(99);
                }

                if (hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
                {
                    Audio_HitAudio.volume = GameSet.GameMusicVolume;
                    Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);
                }

                GetFishAudioPathByFishKind(hitFishMsg.btFishKind);
            }
            #endregion

            Vector3 targetPos = PlayerGroups[playerGroupIndex].Trans_Center.position;
            List<MoneyPoint> moneyPointList = new List<MoneyPoint>();
            float destroyTime = 0;
            // One random 0 or 1 per catch chooses blue or green bubbles and blue or pink
            // lightning, so all effects of one catch share a colour.
            int randTemp = UnityEngine.Random.Range(0, 2);
            int fishCount = FishList.Count;
            for (int i = 0; i < fishCount; i++)
            {
                if (FishList[i] == null)
                {
                    continue;
                }
                if (FishList[i].FishData.dwFishID == hitFishMsg.dwFishID)
                {
                    destroyFish = FishList[i];
                    switch (hitFishMsg.btFishKind)
                    {
                        //小金币
                        case 17:
                        case 18:
                        case 19:
                            int tempCount = 0;
                            // tempCount is the catch multiple, the score divided by the firing
                            // cannon's value. A score of 500 at cannon value 10, for example,
                            // gives 50.
                            tempCount = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(destroyFish, targetPos, hitFishMsg.iFishScore, tempCount, moneyPointList, ref destroyTime);
                            if (GameSet.IsOpenEffect)
                            {
                                StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_SmallYuanBao", 00, 5));
                            }
                            break;

                        //大金币
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                            int tempCount1 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            // A fish that shakes the screen is given a fixed 2 s death instead of
                            // its clip length.
                            if (destroyFish.IsShake)
                            {
                                destroyTime = 2;
                            }
                            PlayDeadAnimation(destroyFish, targetPos, hitFishMsg.iFishScore, tempCount1, moneyPointList, ref destroyTime);
                            if (GameSet.IsOpenEffect)
                            {
                                StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_BigYuanBao", 00, 5));
                            }
                            break;

                        //粒子弹
                        case 26:
                            int tempCount5 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(destroyFish, targetPos, hitFishMsg.iFishScore, tempCount5, moneyPointList, ref destroyTime);
                            if (GameSet.IsOpenEffect)
                            {
                                StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_Haidan", 00, 3));
                            }
                            break;

                        //定屏炸弹
                        case 20:
                            int tempCount2 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(destroyFish, targetPos, hitFishMsg.iFishScore, tempCount2, moneyPointList, ref destroyTime);
                            // The Ding effect lasts btFixTimes seconds, the same as the freeze,
                            // and appears even with effects switched off.
                            StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_Ding", 0, m_GameManager.ConfigData.btFixTimes));
                            if (GameSet.IsOpenEffect)
                            {
                                StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_Sword", 00, 5));
                            }
                            // The freeze applies to every fish on the table at this moment. Fish
                            // created later keep their own FishStopID.
                            FishStopTime = m_GameManager.ConfigData.btFixTimes;
                            FishStopID = hitFishMsg.dwFishID;
                            for (int j = 0; j < FishList.Count; j++)
                            {
                                FishList[j].FishStopID = FishStopID;
                            }
                            break;

                        //全屏炸弹
                        case 27:
                            // A bomb's value comes from the type table, indexed by kind minus 1,
                            // times the cannon value, not from iFishScore. A base of 100 at cannon
                            // 10, for example, shows 1000 and gives the multiple 100.
                            int tempBaseBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[(destroyFish.FishData.btFishKind - 1)].nBaseMultiple;
                            int tempBeiLv1 = tempBaseBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            destroyTime = 3f;
                            PlayDeadAnimation(destroyFish, targetPos, tempBeiLv1, tempBaseBeiLv, moneyPointList, ref destroyTime);
                            StopCoroutine("CreateCircleFish");
                            CircleFishRound++;
                            // The chained deaths end 0.2 s before the bomb fish's own 3 s death.
                            DestroyBombFishs(hitFishMsg, hitFishItemList, targetPos, destroyFish.GetFishLocalPosition(), moneyPointList, randTemp, destroyTime - 0.2f);
                            if (GameSet.IsOpenEffect)
                            {
                                StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_Boom", 00, 5));
                            }
                            break;

                        //红色闪电、黄金闪电
                        case 28:
                        case 29:
                            int tempBaseBeiLv2 = m_GameManager.ConfigData.fishTypeBaseMul[(destroyFish.FishData.btFishKind - 1)].nBaseMultiple;
                            int tempBeiLv3 = tempBaseBeiLv2 * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            if (hitFishMsg.btFishKind == 28)
                            {
                                destroyTime = 2f;
                            }
                            else
                            {
                                destroyTime = 2f;
                            }
                            PlayDeadAnimation(destroyFish, targetPos, tempBeiLv3, tempBaseBeiLv2, moneyPointList, ref destroyTime);
                            bool isPlayDead = false;
                            // A kind 29 catch records where the fish died, so its formation starts
                            // there. A kind 28 catch plays split bubbles instead.
                            if (hitFishMsg.btFishKind == 29)
                            {
                                if (GameSet.IsOpenEffect)
                                {
                                    StartCoroutine(CreateXiao(destroyFish.gameObject.transform.position, "Particle_BFBZ", 00, 5));
                                }
                                isPlayDead = true;
                                BaiFaBaiZhong baifa;
                                baifa = new BaiFaBaiZhong();
                                baifa.dwFishID = hitFishMsg.dwFishID;
                                baifa.Fish_point = destroyFish.transform.localPosition;
                                Fish_point.Add(baifa);
                            }
                            else
                            {
                                PlaySplitAnimation(destroyFish, randTemp);
                            }
                            // The chained fish die 0.1 s before the lightning fish itself.
                            DestroyRedFishs(hitFishMsg, targetPos, destroyFish.GetFishLocalPosition(), moneyPointList, randTemp, destroyTime - 0.1f, isPlayDead);
                            break;

                        default:
                            int tempCount3 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(destroyFish, targetPos, hitFishMsg.iFishScore, tempCount3, moneyPointList, ref destroyTime);
                            break;
                    }
                    break;
                }
            }

            #region 震动
            if (destroyFish != null && destroyFish.IsShake)
            {
                ShakeControl.Shake();
            }
            #endregion

            #region 单杀
            // A bomb always clears the table. The game manager's queued fish data is emptied,
            // every remaining fish is destroyed at once and the WuKon count is reset. If the bomb
            // fish itself was not found, the shake and the explosion chain play from the capture
            // point instead.
            if (hitFishMsg.btFishKind == 27)
            {
                if (destroyFish == null)
                {
                    ShakeControl.Shake();
                    Vector3 tempVect = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    destroyTime = 3;
                    DestroyBombFishs(hitFishMsg, hitFishItemList, targetPos, tempVect, moneyPointList, randTemp, destroyTime);
                }
                #region 发送清除指令
                m_GameManager.FishByteDataList.Clear();
                m_GameManager.SpecailFishByteDataList.Clear();
                #endregion

                // DestroyFish removes fish from FishList, so the loop walks over a copy.
                List<Fish_40000102> tempFishList = new List<Fish_40000102>(FishList);
                for (int i = 0; i < tempFishList.Count; i++)
                {
                    DestroyFish(tempFishList[i], 0f);
                }

                WuKon_Num = 0;
                FishList.Clear();
            }
            else if(hitFishMsg.btFishKind == 28 || hitFishMsg.btFishKind == 29)
            {
                // If the lightning fish is already gone, the chain still starts from the capture
                // point: kind 28 uses 2 s with blue or pink bolts, and kind 29 uses 1.3 s with
                // yellow bolts.
                if (destroyFish == null)
                {
                    Vector3 tempVect = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    if (hitFishMsg.btFishKind == 28)
                    {
                        destroyTime = 2;
                    }
                    else
                    {
                        destroyTime = 1.3f;
                    }
                    bool tempBool = false;
                    if (hitFishMsg.btFishKind == 28)
                    {
                        tempBool = false;
                    }
                    else
                    {
                        tempBool = true;
                    }
                    DestroyRedFishs(hitFishMsg, targetPos, tempVect, moneyPointList, randTemp, destroyTime, tempBool);
                }
            }
            #endregion

            #region 生成钱
            // Coins start to fly 0.1 s before the death time, and only when the caught fish was
            // found here.
            if (moneyPointList.Count > 0)
            {
                if (destroyTime == 0)
                {
                    destroyTime = 2f;
                }
                if (destroyFish != null)
                {
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, destroyTime - 0.1f));
                }
            }
            #endregion

            #region 生成网
            // A net appears only when the fish was not found. It is placed at the capture point at
            // z −400 and goes back to the pool after 0.75 s. A value of 2 in nCannonShowNumList
            // picks Trans_Net_2, and any other value picks Trans_Net_3.
            if (destroyFish == null)
            {
                Transform tempTransform;
                if (m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] == 2)
                {
                    tempTransform = GamePoolManager_40000102.Instance.NetSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_Net_2);
                }
                else
                {
                    tempTransform = GamePoolManager_40000102.Instance.NetSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_Net_3);
                }
                tempTransform.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400, false);
                tempTransform.localScale = Vector3.one;
                GamePoolManager_40000102.Instance.NetSpawnPool.Despawn(tempTransform, 0.75f);
            }
            #endregion

            // The seat's money animation gets the multiple. The last argument marks the top seats,
            // indices 3 to 5.
            int tempBeiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            PlayerGroups[playerGroupIndex].AddMoneyAnimation(hitFishMsg.iFishScore, tempBeiLv, playerGroupIndex > 2);
            // Kinds 17–20 and 26 get the small reward effect and kinds 21 and above the large one;
            // lower kinds get no effect and no sound.
            if (hitFishMsg.btFishKind >= 17 && hitFishMsg.btFishKind <= 20 || hitFishMsg.btFishKind == 26)
            {
                PlayerGroups[playerGroupIndex].ShowMoneyRewardEffect(hitFishMsg.iFishScore, false);
                Audio_BigEffect.volume = GameSet.GameMusicVolume;
                Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);
            }
            else if (hitFishMsg.btFishKind >= 21)
            {
                PlayerGroups[playerGroupIndex].ShowMoneyRewardEffect(hitFishMsg.iFishScore, true);
                Audio_BigEffect.volume = GameSet.GameMusicVolume;
                Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);
            }
        }
        /// <summary>
        /// After timeout seconds, spawns the named effect prefab under Parent_FirstUI at a world
        /// position, then destroys it after TimeToDele seconds. An unknown name does nothing.
        /// </summary>
        IEnumerator CreateXiao(Vector3 ParticleVector, string ParticlePath,float timeout, float TimeToDele) {
            yield return new WaitForSeconds(timeout);
            if (Dic_Assets_Particle.ContainsKey(ParticlePath))
            {
                GameObject Obj_Post = Instantiate(Dic_Assets_Particle[ParticlePath]) as GameObject;
                Obj_Post.transform.parent = Parent_FirstUI;
                Obj_Post.transform.position = ParticleVector;
                Obj_Post.transform.localScale = Vector3.one;
                Destroy(Obj_Post, TimeToDele);
            }
        }

        #region 根据倍率获取XY的距离
        /// <summary>
        /// Gives the half-widths used to scatter coins around a fish, by multiple: up to 5 gives
        /// 20×15, 6–10 gives 60×40, 11–20 gives 100×70, 21–99 gives 200×150, 100–200 gives 250×180,
        /// and above 200 gives 350×250. Zero and negative multiples fall in the first band.
        /// </summary>
        private void GetDistanceByBeiLv(int beiLv,ref int xDis,ref int yDis)
        {
            if (beiLv <= 5)
            {
                xDis = 20;
                yDis = 15;
            }
            else if (beiLv > 5 && beiLv <= 10)
            {
                xDis = 60;
                yDis = 40;
            }
            else if (beiLv > 10 && beiLv <= 20)
            {
                xDis = 100;
                yDis = 70;
            }
            else if (beiLv > 20 && beiLv < 100)
            {
                xDis = 200;
                yDis = 150;
            }
            else if (beiLv >= 100 && beiLv <= 200)
            {
                xDis = 250;
                yDis = 180;
            }
            else if (beiLv > 200)
            {
                xDis = 350;
                yDis = 250;
            }
        }
        #endregion

        #region 鱼的死亡叫声
        /// <summary>
        /// Chooses the death-sound bundle by kind. Kinds 8–20 and 26 use one of nine random clips,
        /// Fish0 to Fish8; kinds 28 and 29 use RedFish; code 99 uses Bomb; other kinds 21 and above
        /// use BigFish. Kinds below 8 get an empty path, and PlayFishDeathAudioClip then plays
        /// nothing.
        /// </summary>
        public void GetFishAudioPathByFishKind(byte fishKind)
        {
            string tempString = string.Empty;
            if (fishKind >= 8 && fishKind <= 20 || fishKind == 26)
            {
                tempString = "/Audio/Dead/Fish" + UnityEngine.Random.Range(0, 9) + ".u3d";
            }
            else if (fishKind == 28 || fishKind == 29)
            {
                tempString = "/Audio/Dead/RedFish.u3d";
            }
            else if (fishKind >= 21 && fishKind != 99)
            {
                tempString = "/Audio/Dead/BigFish.u3d";
            }
            else if (fishKind == 99)
            {
                tempString = "/Audio/Dead/Bomb.u3d";
            }

            StartCoroutine(PlayFishDeathAudioClip(tempString));
        }
        /// <summary>
        /// Waits in steps of 0.1 s while another death sound is downloading. It then loads this
        /// sound into the first idle source in Audio_DeadFishs. If every source is busy, nothing is
        /// downloaded and the sound is skipped.
        /// </summary>
        private IEnumerator PlayFishDeathAudioClip(string fishPath)
        {
            if (!string.IsNullOrEmpty(fishPath))
            {
                if (AudioAssets != null)
                {
                    while (true)
                    {
                        yield return new WaitForSeconds(0.1f);
                        if (AudioAssets == null) {
                            break;
                        }
                        
                    }
                }
                for (int i = 0; i < Audio_DeadFishs.Length; i++)
                {
                    if (!Audio_DeadFishs[i].isPlaying)
                    {
                        AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, fishPath));
                        yield return AudioAssets;
                        AudioClip audioClip = AudioAssets.assetBundle.mainAsset as AudioClip;
                        // The clip stays usable after Unload(false), so it can still be played on
                        // the next lines.
                        AudioAssets.assetBundle.Unload(false);
                        Audio_DeadFishs[i].volume = GameSet.GameMusicVolume;
                        Audio_DeadFishs[i].PlayOneShot(audioClip);
                        // Clearing the field lets the next waiting death sound start its download.
                        AudioAssets = null;
                        break;
                    }
                }

            }
        }
        #endregion

        #region 死亡炸弹连接到的鱼        
        /// <summary>
        /// Kills every fish, the lightning fish included, whose kind equals the catch's
        /// FishKindGroup1. A visible fish gets a death worth its base multiple times the cannon
        /// value, plus a bolt from the lightning fish. A fish off screen is removed at once with no
        /// reward. The death time passes by ref, so all bolts share one duration.
        /// </summary>
        private void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime,bool isYellowThunder)
        {
            List<Fish_40000102> tempFishList = new List<Fish_40000102>(FishList);
            for (int j = 0; j < tempFishList.Count; j++)
            {
                Fish_40000102 destroyFish = tempFishList[j];
                if (destroyFish.FishData.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    // Disabling the fish component stops its Update while the death plays, even
                    // for fish off screen.
                    destroyFish.enabled = false;
                    if (destroyFish.IsCanSeen)
                    {
                        int tempBeiLv = 0;
                        int tempBaseBeiLv1 = 0;
                        tempBaseBeiLv1 = m_GameManager.ConfigData.fishTypeBaseMul[(destroyFish.FishData.btFishKind - 1)].nBaseMultiple;

                        tempBeiLv = tempBaseBeiLv1 * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        PlayDeadAnimation(destroyFish, targetPos, tempBeiLv, tempBaseBeiLv1, moneyPointList, ref effectTime);
                        PlayThunder(fishLocalPos, destroyFish.GetFishLocalPosition(), effectType, effectTime,isYellowThunder);
                    }
                    else
                    {
                        DestroyFish(destroyFish, 0);
                    }
                }
            }
        }
        #endregion
        #region 死亡炸弹
        /// <summary>
        /// Kills every remaining fish. A visible fish listed in hitFishItemList uses its score from
        /// the server. Any other visible fish is valued from the type table; a kind 28 or 29 fish
        /// is valued by its FishKindGroup1. Each visible fish gets a yellow bolt from the bomb's
        /// position, and fish off screen vanish at once.
        /// </summary>
        private void DestroyBombFishs(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList,int effectType,float effectTime)
        {
            List<Fish_40000102> tempFishList = new List<Fish_40000102>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                Fish_40000102 destroyFish = null;
                destroyFish = tempFishList[i];
                if (destroyFish.IsCanSeen)
                {
                    bool isTempTrue = false;
                    int tempCount = 0;
                    for (int j = 0; j < hitFishItemList.Count; j++)
                    {
                        if (hitFishItemList[j].dwFishID == destroyFish.FishData.dwFishID)
                        {
                            isTempTrue = true;
                            tempCount = hitFishItemList[j].iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(destroyFish, targetPos, hitFishItemList[j].iFishScore, tempCount, moneyPointList, ref effectTime);
                        }
                    }
                    if (!isTempTrue)
                    {
                        int tempBeiLv = 0;
                        int tempBaseBeiLv = 0;
                        if (destroyFish.FishData.btFishKind == 28 || destroyFish.FishData.btFishKind == 29)
                        {
                            tempBaseBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[(destroyFish.FishData.FishKindGroup1 - 1)].nBaseMultiple;
                            tempBeiLv = tempBaseBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }
                        else
                        {
                            tempBaseBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[(destroyFish.FishData.btFishKind - 1)].nBaseMultiple;
                            tempBeiLv = tempBaseBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }

                        PlayDeadAnimation(destroyFish, targetPos, tempBeiLv, tempBaseBeiLv, moneyPointList, ref effectTime);
                    }

                    PlayThunder(fishLocalPos, destroyFish.GetFishLocalPosition(), effectType, effectTime, true);
                }
                else
                {
                    DestroyFish(destroyFish, 0);
                }
            }
        }
        #endregion
        #region 鱼的死亡动画
        /// <summary>
        /// Attaches the kind's death clip as an Animation that does not play by itself. A group
        /// fish uses GroupFishKind for the lookup. A kind of 0 or a missing clip leaves the fish
        /// without an animation. A fish that already has one is logged and left unchanged.
        /// </summary>
        void AddFishDeadAnimation(Fish_40000102 fishItem, bool isGroupFish)
        {
            if (fishItem.gameObject.animation == null)
            {
                byte nFishClass = 0;
                if (isGroupFish)
                {
                    nFishClass = fishItem.GroupFishKind;
                }
                else
                {
                    nFishClass = fishItem.FishData.btFishKind;
                }
                if (nFishClass != 0)
                {
                    string fishDeadName = "FishDead" + string.Format("{0:D2}", nFishClass);
                    if (Dic_Assets_FishDead.ContainsKey(fishDeadName))
                    {
                        AnimationClip ac = Dic_Assets_FishDead[fishDeadName] as AnimationClip;
                        Animation animation = fishItem.gameObject.AddComponent<Animation>();
                        animation.AddClip(ac, fishDeadName);
                        animation.clip = ac;
                        animation.playAutomatically = false;
                    }
                }
            }
            else
            {
                Debug.LogError("有鱼死亡的动画文件了！ fishItem;" + fishItem.gameObject.name + "  btFishKind:" + fishItem.FishData.btFishKind);
            }
        }
        /// <summary>
        /// Starts one fish's death. It raises the fish to depth 105 and its group members to 108,
        /// attaches and queues the death clips, moves the fish back under Parent_Fish, shows a
        /// score label, records a coin point when beiLv is above 0 and schedules the destroy. If
        /// destroyTime arrives as 0, it becomes the clip length plus 0.3 s, or 1.5 s without a
        /// clip, and that value is written back through ref for the caller's next fish.
        /// </summary>
        private void PlayDeadAnimation(Fish_40000102 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
        {
            fishItem.SetFishDepth(105);

            // A kind 28 fish is built from its group kind's prefab, so its clip is looked up by
            // GroupFishKind.
            if (fishItem.FishData.btFishKind == 28)
            {
                AddFishDeadAnimation(fishItem, true);
            }
            else
            {
                AddFishDeadAnimation(fishItem, false);
            }

            if (!fishItem.transform.parent.Equals(Parent_Fish))
            {
                fishItem.transform.parent = Parent_Fish;
            }
            if (fishItem.GroupFishObj != null)
            {
                Fish_40000102 groupFish1 = fishItem.GroupFishObj.GetComponent<Fish_40000102>();
                if (groupFish1 == null)
                {
                    Debug.LogError("groupFish1 == null btFishKind:" + fishItem.FishData.btFishKind + "  gameObject.name:" + fishItem.gameObject.name);
                }
                // The group fish's component is enabled only around SetFishDepth and left disabled
                // afterwards.
                groupFish1.enabled = true;
                groupFish1.SetFishDepth(108);
                groupFish1.enabled = false;

                AddFishDeadAnimation(groupFish1, true);

                if (fishItem.GroupFishObj.animation != null)
                {
                    fishItem.GroupFishObj.animation.PlayQueued(fishItem.GroupFishObj.animation.clip.name);
                }
            }
            for (int i = 0; i < fishItem.GroupFish2s.Length; i++)
            {
                Fish_40000102 groupFish = fishItem.GroupFish2s[i].GetComponent<Fish_40000102>();
                groupFish.enabled = true;
                groupFish.SetFishDepth(108);
                groupFish.enabled = false;

                AddFishDeadAnimation(groupFish, true);
                if (fishItem.GroupFish2s[i].animation != null)
                {
                    fishItem.GroupFish2s[i].animation.PlayQueued(fishItem.GroupFish2s[i].animation.clip.name);
                }
            }
            if (fishItem.gameObject.animation != null)
            {
                fishItem.gameObject.animation.PlayQueued(fishItem.gameObject.animation.clip.name);
            }

            // The score label is placed at the fish at z −1100 and goes back to the pool when its
            // clip ends.
            if (totalMoney > 0)
            {
                Transform tempTrans = GamePoolManager_40000102.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_MoneyNum);
                Vector3 tempPos = fishItem.GetFishLocalPosition();
                tempTrans.localPosition = new Vector3(tempPos.x, tempPos.y, -1100f);
                tempTrans.localScale = Vector3.one;
                tempTrans.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();
                tempTrans.animation.PlayQueued(tempTrans.animation.clip.name);
                GamePoolManager_40000102.Instance.GoldNumSpawnPool.Despawn(tempTrans, tempTrans.animation.clip.length);
            }

            if (beiLv > 0)
            {
                MoneyPoint moneyPoint = new MoneyPoint();
                moneyPoint.FishPos = fishItem.GetFishLocalPosition();
                moneyPoint.TargetPos = targetPos;
                moneyPoint.FishBeilv = beiLv;
                moneyPointList.Add(moneyPoint);
            }
            if (destroyTime > 0)
            {
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyTime = destroyTime;
            }
            else
            {
                if (fishItem.gameObject.animation != null)
                {
                    destroyTime = fishItem.gameObject.animation.clip.length + 0.3f;
                }
                else
                {
                    destroyTime = 1.5f;
                }
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyTime = destroyTime;
            }

            // A dying kind 29 fish is listed so that CreateCircleFish can wait for it.
            if (fishItem.FishData.btFishKind == 29)
            {
                DeadRedFishList.Add(fishItem);
            }
        }
        /// <summary>
        /// Marks the fish dead and stopped, clears its freeze ID, drops it from FishList, and sends
        /// an unlock if it is the local lock target. Removing a kind 24 fish decrements WuKon_Num;
        /// when it was the last one (a count of 1 or less), background music is restarted with a
        /// random track. The GameObject is destroyed after time seconds, or at once for 0.
        /// </summary>
        public void DestroyFish(Fish_40000102 fishItem, float time)
        {
            fishItem.IsCanMove = false;
            fishItem.FishStopID = 0;
            fishItem.IsDead = true;
            FishList.Remove(fishItem);
            if (fishItem.Equals(Instance.MyPlayerGroup.FollowTargetFish))
            {
                Instance.Send_LockFish(false, fishItem.FishData.dwFishID, null);
            }

            if (fishItem.FishData.btFishKind == 24) {
                if (Instance.WuKon_Num <= 1)
                {
                    Debug.LogWarning("停止播放悟空出场声音");
                    StartCoroutine(Instance.PlayBackgroundMusic());
                    Instance.WuKon_Num = 0;
                }
                else {
                    Instance.WuKon_Num--;
                    Debug.LogWarning("悟空数量(减1)：" + WuKon_Num);
                }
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
        #endregion

        #region 创建一定数量的死亡的钱
        /// <summary>
        /// Waits until the deaths are nearly over, then lays out coins that fly to each point's
        /// target seat. Up to five points use a line layout and more than five use a scatter
        /// layout.
        /// </summary>
        IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // With up to five points, coins come in pairs on a line through the fish at a random
            // angle, at ±30, ±90, ±150 and so on. Multiples above 5 are clamped to 100, halved and
            // banded, then halved again into pairs. A multiple of 30, for example, becomes 15,
            // then 10 + round(5) = 15, giving 7 pairs or 14 coins. A multiple of 4 gives 2 pairs.
            if (moneyPointList.Count <= 5)
            {
                for (int i = 0; i < moneyPointList.Count; i++)
                {
                    MoneyPoint moneyPoint = moneyPointList[i];
                    int moneyNum = moneyPoint.FishBeilv;
                    if (moneyNum > 5)
                    {
                        moneyNum = Mathf.Clamp(moneyNum, 0, 100) / 2;
                        if (moneyNum > 5 && moneyNum <= 10)
                        {
                            moneyNum = 5 + Mathf.RoundToInt((moneyNum - 5) / 2f);
                        }
                        else if (moneyNum > 10 && moneyNum <= 40)
                        {
                            moneyNum = 10 + Mathf.RoundToInt((moneyNum - 5) / 2f);
                        }
                        else if (moneyNum >= 40 && moneyNum < 100)
                        {
                            // A multiple of 100, for example, is halved to 50, set to 25 here, and
                            // then becomes 12 pairs.
                            moneyNum = 25;
                        }
                        else if (moneyNum >= 100)
                        {
                            moneyNum = 30;
                        }
                    }
                    Vector3 beginDirect = Vector3.left;
                    Vector3 newDirect = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * beginDirect;
                    moneyNum /= 2;
                    for (int num = 0; num < moneyNum; num++)
                    {
                        for (int contrMoneyDire = 0; contrMoneyDire < 2; contrMoneyDire++)
                        {
                            Transform moneyTrans;
                            // Points with a multiple of 10 or more use the Money10 asset, lower
                            // ones the Money5 asset.
                            if (moneyPoint.FishBeilv >= 10)
                            {
                                moneyTrans = GamePoolManager_40000102.Instance.Money10Assets;
                            }
                            else
                            {
                                moneyTrans = GamePoolManager_40000102.Instance.Money5Assets;
                            }
                            Transform moneyGoTrans = GamePoolManager_40000102.Instance.GoldSpawnPool.Spawn(moneyTrans);
                            moneyGoTrans.localScale = Vector3.one;
                            int distance = 60 * num + 30;
                            if (contrMoneyDire == 0)
                            {
                                distance = -distance;
                            }

                            moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;
                            // Each coin flies to the seat's centre and keeps its own z.
                            moneyGoTrans.GetComponent<MoneyGold_40000102>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));
                        }
                    }
                }
            }
            else
            {
                // With more than five points, each point gets min(multiple, 100) coins scattered
                // at random in the box from GetDistanceByBeiLv. A multiple of 15, for example,
                // gives 15 coins within ±100 in x and ±70 in y.
                for (int i = 0; i < moneyPointList.Count; i++)
                {
                    MoneyPoint moneyPoint = moneyPointList[i];
                    int xDis = 0;
                    int yDis = 0;
                    GetDistanceByBeiLv(moneyPoint.FishBeilv,ref xDis,ref yDis);
                    int moneyNum = Mathf.Clamp(moneyPoint.FishBeilv, 0, 100);
                    for (int num = 0; num < moneyNum; num++)
                    {
                        Transform moneyTrans;
                        if (moneyPoint.FishBeilv >= 10)
                        {
                            moneyTrans = GamePoolManager_40000102.Instance.Money10Assets;
                        }
                        else
                        {
                            moneyTrans = GamePoolManager_40000102.Instance.Money5Assets;
                        }
                        Transform moneyGoTrans = GamePoolManager_40000102.Instance.GoldSpawnPool.Spawn(moneyTrans);
                        moneyGoTrans.localScale = Vector3.one;
                        moneyGoTrans.localPosition = new Vector3(moneyPoint.FishPos.x + UnityEngine.Random.Range(-xDis, xDis), moneyPoint.FishPos.y + UnityEngine.Random.Range(-yDis, yDis));
                        moneyGoTrans.GetComponent<MoneyGold_40000102>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// With effects on, plays blue bubbles when effectType is 0 and green bubbles otherwise, at
        /// the fish's position.
        /// </summary>
        private void PlaySplitAnimation(Fish_40000102 fishItem, int effectType)
        {
            if (GameSet.IsOpenEffect)
            {
                if (effectType == 0)
                {
                    StartCoroutine(CreateXiao(fishItem.gameObject.transform.position, "Particle_PopoBlue", 00, 5));
                }
                else
                {
                    StartCoroutine(CreateXiao(fishItem.gameObject.transform.position, "Particle_PopoGreen", 00, 5));
                }
            }
        }
        /// <summary>
        /// Places a pooled bolt at the source and turns it toward the target. The unsigned angle to
        /// +x is negated when the target is lower, so a target straight below gives −90. The bolt's
        /// length is the distance cut to a whole number. isYellow overrides the random blue or pink
        /// choice, and nothing happens with effects switched off.
        /// </summary>
        private void PlayThunder(Vector3 sourceVect, Vector3 targetVect, int randInt, float effectTime,bool isYellow)
        {
            if (!GameSet.IsOpenEffect)
            {
                return;
            }
            Vector3 twoPointVect = targetVect - sourceVect;
            Transform tempTrans;
            if (isYellow)
            {
                tempTrans = GamePoolManager_40000102.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_ThunderYellow);
            }
            else
            {
                if (randInt == 0)
                {
                    tempTrans = GamePoolManager_40000102.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_ThunderBlue);
                }
                else
                {
                    tempTrans = GamePoolManager_40000102.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_ThunderPink);
                }
            }
            tempTrans.localScale = Vector3.one;
            tempTrans.localPosition = sourceVect;
            float tempAngle = Vector3.Angle(twoPointVect, Vector3.right);
            float flag = targetVect.y > sourceVect.y ? tempAngle : -tempAngle;
            tempTrans.localEulerAngles = new Vector3(0, 0, flag);
            EffectThunder_40000102 tempEffectThunder = tempTrans.GetComponent<EffectThunder_40000102>();
            tempEffectThunder.StartEffect((int)twoPointVect.magnitude, effectTime);
        }
        #region 场景切换
        /// <summary>
        /// Finishes a scene change one second after the slide ends. It sets the FishZhen state that
        /// CreateCircleFish requires, makes the new background the foreground and clears the
        /// freeze, all fish, formation points, the WuKon count and the dead kind 29 list. Music
        /// then restarts and fish data is reloaded. Unused assets are released only after the fish
        /// are gone.
        /// </summary>
        void InvokeChangeSceneEnd()
        {
            m_GameManager.CurrentGameState = GameState.GameState_FishZhen;
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
            BackgroundSlider.thumb.gameObject.SetActive(false);
            FishStopID = 0;
            FishStopTime = 0;
            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }

            List<Fish_40000102> tempFishList = new List<Fish_40000102>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                DestroyFish(tempFishList[i], 0f);
            }
            FishList.Clear();
            Fish_point.Clear();
            WuKon_Num = 0;
            DeadRedFishList.Clear();

            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(m_GameManager.LoadFishXml());
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        /// <summary>
        /// Starts a scene change. It shows the thumb, sets the 4 s slide timer that Update runs,
        /// loads the new background into the slider's back widget at value 1, and then plays the
        /// wave sound. The timer starts before the download, so a slow load shortens the part of
        /// the slide that is seen.
        /// </summary>
        public IEnumerator ChangeSence(int imgIndex)
        {
            BackgroundSlider.thumb.gameObject.SetActive(true);
            ChangeSceneTime = 4;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return assets;
            if (assets != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = assets.assetBundle.Load("Backgroud_" + imgIndex) as Texture;
                BackgroundSlider.value = 1f;
                BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
                assets.assetBundle.Unload(false);
            }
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

        WWW BGAssets = null;
        /// <summary>
        /// Swaps in a background image directly, without the slide. A call made while a download is
        /// still running is dropped.
        /// </summary>
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            if (BGAssets != null) {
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

        public void CreateFish()
        {
        }

        #region 鱼阵
        /// <summary>
        /// Builds a ring formation for one message. Ring after ring, each fish starts at the centre
        /// and moves outward, with a pause after each ring. The centre is the message's point
        /// unless a kind 29 fish with the same ID died earlier, in which case its death spot is
        /// used.
        /// </summary>
        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            // If this formation's kind 29 fish is still dying, the formation waits 21 steps of 0.1
            // s, about 2.1 s, before starting.
            int circleRound = CircleFishRound;
            Fish_40000102 redFish = DeadRedFishList.Find(item => item.FishData.dwFishID == msg.dwFishID);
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

            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint((float)msg.nCenterPX, (float)msg.nCenterPY);

            // The pause between rings depends on the kind: 1.2 s for kinds up to 4, 1.5 s for 5–8,
            // and 2 s otherwise.
            float waitTime = 2;
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }
            #region 百发百中的鱼计算中心点
            int tempInt = 0;
            while (tempInt < Fish_point.Count)
            {
                if (Fish_point[tempInt].dwFishID == msg.dwFishID)
                {
                    Debug.LogError(" 查找到了这条百发百中的鱼！");
                    centerPoint = Fish_point[tempInt].Fish_point;
                    Fish_point.Remove(Fish_point[tempInt]);
                    break;
                }
                tempInt++;
            }
            #endregion

            FishPoint fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = (float)(msg.nSpead * 0.01);
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (circleRound != CircleFishRound)
                {
                    yield break;
                }
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                if (m_GameManager.CurrentGameState == GameState.GameState_FishZhen)
                {
                    // Fish in a ring are spaced 360/count degrees apart, rotated from −x. Each
                    // gets a two-point path from the centre to 10 units out along its direction,
                    // so the ring starts stacked at the centre and then spreads out.
                    float angle = 360.0f / msg.nFishCountEveryCircle;
                    for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        List<FishPoint> fishPointList = new List<FishPoint>();
                        fishPointList.Add(fishPoint0);
                        float degAngle = angle * j * UnityEngine.Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                        Vector3 newPoint = newDirect * 10f + centerPoint;
                        FishPoint fishPoint1 = new FishPoint();
                        fishPoint1.MovePoint = newPoint;
                        fishPoint1.MoveSpeed = (float)(msg.nSpead * 0.01);
                        fishPointList.Add(fishPoint1);

                        CMD_S_FishTrace fishData;
                        fishData = new CMD_S_FishTrace();
                        // IDs run on across rings. With a start of 1000 and 8 fish per ring, for
                        // example, ring 1, fish 3 gets 1011.
                        fishData.dwFishID = (uint)(msg.dwStartFishID + i * msg.nFishCountEveryCircle + j);
                        // The one ID equal to dwRedFishID becomes a kind 28 fish that looks like
                        // the ring's kind.
                        if (fishData.dwFishID == msg.dwRedFishID)
                        {
                            fishData.btFishKind = 28;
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
                    // Rings are built only while the state is FishZhen. Otherwise the ring is
                    // skipped without a pause.
                    yield return new WaitForSeconds(waitTime);
                }
            }
        }

        /// <summary>
        /// Builds a line of nFishCount fish on one shared path. Fish 0 starts at the first point.
        /// Fish i gets an extra starting point i × nFishDistance beyond the first point, on the
        /// side away from the second, so the fish enter one after another. A distance of 50, for
        /// example, puts fish 2 100 units behind the first. Paths with fewer than two points are
        /// rejected.
        /// </summary>
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            Vector3 oriDir = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
            for (uint i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishData;
                fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = specialTrace.dwStartFishID + i;
                fishData.nInitCount = (short)pointsList.Count;

                List<FishPoint> fishPoints = new List<FishPoint>(pointsList);
                if (i != 0)
                {
                    FishPoint tempPoint = new FishPoint();
                    tempPoint.MovePoint = (oriDir * specialTrace.nFishDistance * i) + pointsList[0].MovePoint;
                    tempPoint.MoveSpeed = pointsList[0].MoveSpeed;
                    fishPoints.Insert(0, tempPoint);
                }
                CreateFish(fishData, fishPoints, depth, true, true);
            }
        }
        #endregion
        #region 鱼的深度
        /// <summary>
        /// Random.Range with ints never returns the upper bound. Kinds up to 7 get 49–51, kinds
        /// 8–16 and 28 get 47–50, kind 29 gets 40, kind 26 gets 11, and all others get 12–13.
        /// </summary>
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
            else if (fishKind == 26)
            {
                return 11;
            }
            return UnityEngine.Random.Range(12, 14);
        }
        /// <summary>
        /// Formation depths reverse the normal ones as 60 minus the normal depth, so kind 5 gives
        /// 9–11. Kind 23 is fixed at 10.
        /// </summary>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            if (fishKind == 23)
            {
                return 10;
            }
            return 60 - GetFishDepthByFishKind(fishKind);
        }
        #endregion

        #region 生成鱼的方法

        /// <summary>
        /// Creates a fish and, on request, registers it. A fish added to FishList takes its depth
        /// from GetFishLayer instead of the argument. Returns null during settlement or before
        /// config data. Kind 28 uses its FishKindGroup1 prefab, marked red. Kind 29 gets a red
        /// group fish of FishKindGroup1 as a child, which takes a second depth from GetFishLayer,
        /// and the fish itself sits 3 below that depth.
        /// </summary>
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList)
        {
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
            GameObject obj_Fish;

            if (fishData.btFishKind != 28)
            {
                obj_Fish = (GameObject)Instantiate(FishAssets[fishData.btFishKind]);
            }
            else
            {
                obj_Fish = (GameObject)Instantiate(FishAssets[fishData.FishKindGroup1]);
            }
            obj_Fish.transform.parent = Parent_Fish;
            obj_Fish.layer = LayerMask.NameToLayer("Fish");
            // The fish starts on the first point of its path.
            obj_Fish.transform.localPosition = pointsList[0].MovePoint;
            obj_Fish.transform.localScale = Vector3.one;
            obj_Fish.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID;
            Fish_40000102 fishItem = obj_Fish.GetComponent<Fish_40000102>();
            fishItem.FishPointList = pointsList;
            fishItem.FishData = fishData;
            bool Isthreegoup = false;
            //判断是否是红色鱼
            if (fishData.btFishKind == 28)
            {
                fishItem.SetRedFish();
                fishItem.GroupFishKind = fishData.FishKindGroup1;
            }
            if (fishData.btFishKind == 29)
            {
                Isthreegoup = true;
                if (isAddToFishList)
                {
                    depth = GetFishLayer;
                }
                fishItem.GroupFishObj = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish1, true, depth);
            }
            if (!Isthreegoup)
            {
                fishItem.SetFishDepth(depth);
            }
            else
            {
                fishItem.SetFishDepth(depth - 3);
            }
            if (isInitMove)
            {
                fishItem.InitMoveData();
            }

            //是否添加进列表
            if (isAddToFishList)
            {
                FishList.Add(fishItem);
            }
            return obj_Fish;
        }

        /// <summary>
        /// Builds a display copy of a kind inside a parent slot. Its collider is off so bullets
        /// cannot hit it, it is scaled as a group fish and optionally marked red, and its component
        /// is disabled so it moves only with its parent.
        /// </summary>
        GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
        {
            GameObject obj_fish = (GameObject)Instantiate(FishAssets[groupKind]);
            obj_fish.transform.parent = parentTrans;
            obj_fish.transform.localPosition = Vector3.zero;
            obj_fish.transform.localEulerAngles = Vector3.zero;
            obj_fish.collider.enabled = false;
            Fish_40000102 fishItem = obj_fish.GetComponent<Fish_40000102>();
            fishItem.SetFishDepth(depth);
            fishItem.GroupFishKind = groupKind;
            fishItem.SetGroupFishScale();
            if (isRed)
            {
                fishItem.SetRedFish();
            }
            fishItem.enabled = false;
            return obj_fish;
        }
        #endregion

        #region 界面按钮
        void OnToggleQuanPing()
        {
        }
        /// <summary>
        /// 设置是否自动射击
        /// </summary>
        /// <param name="isSetAutoShot">是否自动射击</param>
        void SetIsAutoShot(bool isSetAutoShot)
        {
            if (isSetAutoShot)//开启自动射击
            {
                UIBtn_AutoShot.gameObject.SetActive(false);
                UIBtn_CancelAutoShot.gameObject.SetActive(true);
                IsAutoShot = true;
            }
            else//关闭自动射击
            {
                UIBtn_AutoShot.gameObject.SetActive(true);
                UIBtn_CancelAutoShot.gameObject.SetActive(false);
                IsAutoShot = false;
            }
        }
        /// <summary>
        /// 设置是否是加速射击
        /// </summary>
        /// <param name="isSetJiaSu">是否加速</param>
        void SetIsJiaSu(bool isSetJiaSu)
        {
            if (isSetJiaSu)//开启加速射击
            {
                UIBtn_JiaSu.gameObject.SetActive(false);
                UIBtn_CancelJiaSu.gameObject.SetActive(true);
                IsJiaSuShot = true;
            }
            else//关闭加速射击
            {
                UIBtn_JiaSu.gameObject.SetActive(true);
                UIBtn_CancelJiaSu.gameObject.SetActive(false);
                IsJiaSuShot = false;
            }
        }
        /// <summary>
        /// Swaps the lock button pair and sets IsLock. Start turns lock mode on.
        /// </summary>
        void SetIsLock(bool isSetLock)
        {
            if (isSetLock)//开启自动锁定
            {
                UIBtn_Lock.gameObject.SetActive(false);
                UIBtn_CancelLock.gameObject.SetActive(true);
                IsLock = true;
            }
            else//关闭自动锁定
            {
                UIBtn_Lock.gameObject.SetActive(true);
                UIBtn_CancelLock.gameObject.SetActive(false);
                IsLock = false;
            }
        }
        /// <summary>
        /// 开启自动射击
        /// </summary>
        void OnBtnAutoShot()
        {
            SetIsAutoShot(true);
        }
        /// <summary>
        /// 关闭自动射击
        /// </summary>
        void OnBtnCancelAutoShot()
        {
            SetIsAutoShot(false);
        }
        void OnBtnGameExit()
        {
        }
        void OnBtnJiaSu()
        {
            SetIsJiaSu(true);
        }
        void OnBtnCancelJiaSu()
        {
            SetIsJiaSu(false);
        }
        void OnBtnLock()
        {
            SetIsLock(true);
        }
        void OnBtnCancelLock()
        {
            SetIsLock(false);
        }
        /// <summary>
        /// Works as a toggle. If the settlement panel exists, it is closed; otherwise any open
        /// pop-up is destroyed, settlement data is requested and the panel is loaded.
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
            StartCoroutine(CreateJieSuan());
        }
        bool is_loading_jiesuan = false;
        /// <summary>
        /// Loads the settlement prefab into Parent_SecondUI, keeps it as the current pop-up and
        /// switches auto-fire off.
        /// </summary>
        IEnumerator CreateJieSuan()
        {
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
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement>();
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            assets.assetBundle.Unload(false);
            Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            m_GameManager.SendGameData(180, 268435459);
        }
        /// <summary>
        /// Toggles the settings panel. An open panel is closed; otherwise the current pop-up is
        /// replaced by a newly loaded one.
        /// </summary>
        void OnBtnGameSet()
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
            StartCoroutine(CreateGameSet());
        }
        IEnumerator CreateGameSet()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Set.u3d"));
            yield return assets;
            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_40000102>();
            assets.assetBundle.Unload(false);
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
        }
        /// <summary>
        /// Toggles the help panel in the same way as settings, and auto-fire is switched off once
        /// it opens.
        /// </summary>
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
            StartCoroutine(CreateGameHelp());
        }
        IEnumerator CreateGameHelp()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Help.u3d"));
            yield return assets;
            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Help = CurrentBoxObj.GetComponent<UIHelp>();
            assets.assetBundle.Unload(false);

            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
        }
        #endregion

        #region 公告相关
        /// <summary>
        /// Shows one queued hall message every 10 s and schedules itself again, hiding the bar when
        /// the queue is empty. A message with iGameID 0 is dropped and the next one is tried at
        /// once. Each "&lt;|" marker is followed by a digit that picks a colour from
        /// HallManager.MaqColors, or white when out of range. The text before the marker is wrapped
        /// in that colour and "[-]", and the scan resumes five characters after the marker's start.
        /// A message without markers is shown unchanged.
        /// </summary>
        public void InvokeMaqMsg()
        {
            if (HallManager.MaqMsgList.Count > 0)
            {
                MSG_MAQ_MSG ormMsg = HallManager.MaqMsgList[0];
                if (ormMsg.iGameID == 0)
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg();
                    return;
                }
                try
                {
                    string tempString = CommonManager.ByteArrayToString(ormMsg.szMsgContent);
                    int beginIndex = 0;
                    string newMaqMsgString = string.Empty;
                    while (true)
                    {
                        int colorIndex = tempString.IndexOf("<|", beginIndex);
                        if (colorIndex < 0)
                        {
                            break;
                        }
                        else
                        {
                            // Int32.Parse throws on a non-digit. The catch below logs it, and the
                            // message is still removed from the queue.
                            int firstValue = Int32.Parse(tempString.Substring(colorIndex + 2, 1));
                            string colorValue = string.Empty;
                            if (firstValue >= 0 && firstValue < HallManager.MaqColors.Length)
                            {
                                colorValue = HallManager.MaqColors[firstValue];
                            }
                            else
                            {
                                colorValue = "[ffffff]";
                            }
                            string tempString2 = tempString.Substring(beginIndex, colorIndex - beginIndex);
                            newMaqMsgString += colorValue + tempString2 + "[-]";
                            beginIndex = colorIndex + 5;
                        }
                    }
                    if (string.IsNullOrEmpty(newMaqMsgString))
                    {
                        newMaqMsgString = tempString;
                    }
                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = newMaqMsgString;
                }
                catch (Exception exp)
                {
                    Debug.LogError(exp.ToString());
                }
                HallManager.MaqMsgList.RemoveAt(0);
            }
            else
            {
                Obj_ZouMaDeng.SetActive(false);
            }
            // Invoke by name schedules the next run in 10 s, so the cycle continues as long as the
            // object lives.
            Invoke("InvokeMaqMsg", 10);
        }
        #endregion

        #region 优化代码
        public GameObject right_btn_parent;
        private bool is_retract_left_btn = false;
        private bool is_retract_right_btn = false;
        /// <summary>
        /// button_left starts null and this class never sets it, so the left group only tweens its
        /// parent.
        /// </summary>
        void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }

        /// <summary>
        /// The right retract also toggles the left group, so both groups move in and out together.
        /// </summary>
        void ClickRightRetractBtn()
        {
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }

        /// <summary>
        /// The parent needs two TweenPositions: the first plays when retracting and the second when
        /// expanding. The button's rotation and position tweens follow is_retract_right_btn, not
        /// _is_retract, and are skipped when no button is passed.
        /// </summary>
        void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            TweenPosition[] tp = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                tp[0].ResetToBeginning();
                tp[0].Play();
            }
            else {
                tp[1].ResetToBeginning();
                tp[1].Play();
            }

            if (_btn == null) {
                return;
            }

            #region 右边按钮旋转动画
            TweenRotation btnRotation = _btn.GetComponent<TweenRotation>();
            TweenPosition btnPosition = _btn.GetComponent<TweenPosition>();
            if (is_retract_right_btn)
            {
                if (btnRotation != null)
                {
                    btnRotation.Play();
                }
                if (btnPosition != null)
                {
                    btnPosition.Play();
                }
            }
            else
            {
                if (btnRotation != null)
                {
                    btnRotation.PlayReverse();
                }
                if (btnPosition != null)
                {
                    btnPosition.PlayReverse();
                }
            }
            #endregion
        }
        #endregion

        #region 优化：新手引导
        /// <summary>
        /// Shows the Tips_01 tip once per room name ID. The PlayerPrefs key is that ID plus
        /// "_NewGuide", and it stays 0 until the tip is clicked.
        /// </summary>
        private void ShowNewbieGuide()
        {
            int _new = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (_new == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        private IEnumerator CreateNewbieGuide()
        {
            Transform _tips = Parent_FirstUI.FindChild("Tips_01");
            _tips.gameObject.SetActive(true);
            UIButton _btn = _tips.GetComponent<UIButton>();
            // Clicking the tip itself hides it and stores the flag, so the tip never shows again
            // for this room.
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
        #endregion

        #region 连杀优化
        /// <summary>
        /// 优化连击
        /// 2连击播放音乐2
        /// 6连击播放音乐6
        /// 10连击播放音乐8
        /// </summary>
        public void DoubleHit(int _count)
        {
            // Only the counts 2, 6 and 10 play a sound. Ten is above 8, so it uses clip 8, while 2
            // and 6 use their own clips. The sound goes to the first idle combo source and is
            // skipped if all are busy. The count is always passed on to the local group.
            if (_count == 2 || _count == 6 || _count == 10)
            {
                AudioClip _clip = _count > 8 ? double_hit_clip_dic[8] : double_hit_clip_dic[_count];
                for (int i = 0; i < double_hit_audio_source.Count; i++)
                {
                    AudioSource _temp = double_hit_audio_source[i];
                    if (!_temp.isPlaying)
                    {
                        _temp.volume = GameSet.GameMusicVolume;
                        _temp.PlayOneShot(_clip);
                        break;
                    }
                }
            }
            MyPlayerGroup.DoubleHit(_count);
        }


        /// <summary>
        /// Up to four sources found under AudioManger/KillAudio1–4. Missing ones are skipped.
        /// </summary>
        private List<AudioSource> double_hit_audio_source = new List<AudioSource>();
        /// <summary>
        /// Combo clips kill2 to kill8, keyed 2 to 8 and filled by LoadDoubleHitAudioCilp.
        /// </summary>
        private Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();
        private IEnumerator LoadDoubleHitAudioCilp()
        {
            for (int i = 0; i < 4; i++)
            {
                Transform _tran = transform.FindChild("AudioManger/KillAudio" + (i + 1));
                if (_tran != null)
                {
                    double_hit_audio_source.Add(_tran.GetComponent<AudioSource>());
                }
            }

            // Loads the seven clips one after another. Each bundle is unloaded with false so its
            // clip stays usable.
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

        #region 优化前缀
        /// <summary>
        /// Returns the loaded effect prefab with that name, or null if it was not loaded, so
        /// callers can spawn effects without touching the dictionary.
        /// </summary>
        public GameObject GetParticleByName(string _name)
        {
            if (Dic_Assets_Particle.ContainsKey(_name))
            {
                return Dic_Assets_Particle[_name] as GameObject;
            }
            return null;
        }
        #endregion
        #region 优化：消息弹窗
        /// <summary>
        /// The first call loads the box prefab and later calls reuse it. A message that arrives
        /// while that first load is still running is dropped by the guard in CreateShowBox.
        /// </summary>
        public void ShowBoxMsg(string msg)
        {
            if (UI_ShowBox == null)
            {
                StartCoroutine(CreateShowBox(msg));
            }
            else
            {
                UI_ShowBox.ShowBoxMsg(msg, () =>
                {
                    return;
                }, false, false, false);
            }
        }
        bool is_loading_show_box = false;
        private IEnumerator CreateShowBox(string msg)
        {
            if (is_loading_show_box)
            {
                yield break;
            }
            is_loading_show_box = true;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowMsgBox.u3d"));
            yield return assets;
            CurrentBoxObj = (GameObject)Instantiate(assets.assetBundle.mainAsset);
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            // NGUITools.SetLayer moves the whole box tree to the Ngui layer.
            NGUITools.SetLayer(CurrentBoxObj, LayerMask.NameToLayer("Ngui"));
            assets.assetBundle.Unload(false);

            UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox>();
            UI_ShowBox.ShowBoxMsg(msg, () =>
            {
                return;
            }, false, false, false);
            is_loading_show_box = false;
        }
        #endregion

        #region 新的优化方法
        private UIButton button_left = null;
        public UIButton button_right = null;
        public GameObject left_btn_parent = null;
        /// <summary>
        /// Runs at the end of Start. It attaches the touch handlers, shows the first-time tip if
        /// needed and starts loading the combo sounds.
        /// </summary>
        private void OptimizeInit()
        {
            EventRegister(true);

            ShowNewbieGuide();//优化 新手引导

            StartCoroutine(LoadDoubleHitAudioCilp());//优化 连杀相关
        }
        #region 输入响应事件
        private FishInputManager input_manager;
        /// <summary>
        /// 注册事件
        /// </summary>
        private void EventRegister(bool _register)
        {          
            // Adds the FishInputManager component on first use, then subscribes or unsubscribes
            // the four handlers. Each subscribing call adds the handlers again, so it should run
            // once per unsubscribe.
            if (input_manager == null) {
                input_manager = base.gameObject.AddComponent<FishInputManager>();
            }
            if (_register)
            {
                input_manager.EventTouchMove += MoveMouseChangePao;
                input_manager.EventLongTouch += TouchLongTime;
                input_manager.EventFastTouch += TouchFast;
                input_manager.EventTouchRetract += TouchRetractMove;
            }
            else {
                input_manager.EventTouchMove -= MoveMouseChangePao;
                input_manager.EventLongTouch -= TouchLongTime;
                input_manager.EventFastTouch -= TouchFast;
                input_manager.EventTouchRetract -= TouchRetractMove;
            }
        }
        
        /// <summary>
        /// 使用输入管理类并适当的给类添加参数
        /// </summary>
        public void InitInputManager()
        {           
            // Must run after MyPlayerGroup is set. It gives the input manager the local group, the
            // right retract button and the "Button_Colliders" object found under Parent_GameUI's
            // parent.
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.FindChild("Button_Colliders").gameObject);
            }
        }
        #region 切枪支持滑动
        private void MoveMouseChangePao(bool _is_left)
        {
            // A swipe to the left lowers the cannon level and any other direction raises it;
            // nothing happens before the local group exists.
            if (MyPlayerGroup == null) {
                return;
            }
            if (_is_left)
            {
                ChangeGunLevel(false);
            }
            else {
                ChangeGunLevel(true);
            }
        }
        #endregion
        #region 长按开始自动射击
        private void TouchLongTime()
        {
            // A long touch switches auto-fire: on when it is off and off when it is on.
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            else
            {
                OnBtnAutoShot();
            }
        }
        #endregion
        #region 快速点击开启加速按钮
        private void TouchFast(bool _is_fast)
        {
            // While a fish is locked, the event counts only in a frame in which a shot went out.
            // Otherwise true turns fast mode on and false turns it off.
            if (MyPlayerGroup.FollowTargetFish != null && !is_shot_bullet) {
                return;
            }
            if (_is_fast)
            {
                OnBtnJiaSu();
            }
            else
            {
                OnBtnCancelJiaSu();
            }
        }
        #endregion
        #region 滑动屏幕时候的伸缩右边功能按钮
        private void TouchRetractMove(bool _is_left)
        {
            // Toggles the retract only when the swipe direction equals the current retract state,
            // so a repeated swipe in the same direction does not undo it.
            if (is_retract_right_btn == _is_left)
            {
                ClickRightRetractBtn();
            }
        }
        #endregion
        #region 设置发射模式
        /// <summary>
        /// Sets held-fire mode for the touch input. Update clears it again whenever a mouse button
        /// is released.
        /// </summary>
        public void SetIsPressMouse(bool _is_press)
        {
            IsPressMouse = _is_press;
        }
        #endregion
        #endregion
        #endregion
    }
}
