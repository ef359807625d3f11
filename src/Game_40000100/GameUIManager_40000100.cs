/*
 * Runs the table screen as one MonoBehaviour reached through the static Instance. Awake builds six
 * seat groups, Start wires buttons and touch input, and InitAsset loads fish prefabs, death clips
 * and particles before asking GameManager_40000100 to start listening for data. Each Update frame
 * advances the scene slide and shot cooldown, runs the idle-exit countdown, aims the local cannon
 * and fires through IsPlayShotGun, which sends CMD_C_UserShoot. Server kills arrive in
 * HandleHitFish, which picks an effect per fish kind, removes fish through DestroyFish and flies
 * coins to the winning seat. FishList, the freeze stamp, DeadRedFishList and Fish_point link the
 * creation, kill and scene-change paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game_40000100
{
    public class GameUIManager_40000100 : MonoBehaviour
    {
        /// <summary>
        /// Prefab for seats 3 to 5, which Awake places in the upper row and turns by -180 degrees
        /// so they face the lower row.
        /// </summary>
        public GameObject Pre_PlayerGroup_Up;
        /// <summary>
        /// Prefab for seats 0 to 2, which Awake places unrotated along the lower row.
        /// </summary>
        public GameObject Pre_PlayerGroup_Down;
        public GameObject Pre_MoneyAniDown;
        public GameObject Pre_MoneyAniUp;
        public GameObject Obj_YuZhenNote;
        /// <summary>
        /// Idle warning that Update shows once the player has not shot for the configured time, and
        /// hides again on any shooting input.
        /// </summary>
        public GameObject Obj_ExitNote;
        public GameObject Obj_SceneWave;
        public GameObject Obj_ZouMaDeng;
        /// <summary>
        /// Shows the whole seconds left before the idle countdown in Update quits the game.
        /// </summary>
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
        public UIButton UIBtn_BeiLV;
        public UIButton UIBtn_JieSuan;
        public UIButton UIBtn_Shop;
        public UIButton UIBtn_PaoDian;
        public UIPaoDian UI_PaoDian;
        public AudioSource Audio_GameBG;
        public AudioSource Audio_HitAudio;
        public AudioSource Audio_ShotAudio;
        public AudioSource Audio_BigEffect;
        public AudioSource Audio_Wave;
        /// <summary>
        /// Pool of sources for kill sounds; PlayFishDeadAudio uses the first one that is not
        /// playing, and if all are busy that kill stays silent.
        /// </summary>
        public AudioSource[] Audio_DeadFishs;
        public Texture Texture_AimBlue;
        public Texture Texture_AimGreen;

        /// <summary>
        /// Indexed by seat direction 0 to 5, which Awake also stores in each group's Direction;
        /// HandleHitFish drops any hit whose direction falls outside this range.
        /// </summary>
        public UIPlayerGroup_40000100[] PlayerGroups;

        public Transform Parent_GameUI;
        public Transform Parent_FirstUI;
        public Transform Parent_SecondUI;
        public Transform Parent_Fish;
        public Transform Trans_WaterWave;
        /// <summary>
        /// Scene-change wipe: the foreground widget holds the current background and the background
        /// widget the incoming one, so lowering value from 1 to 0 uncovers the new scene.
        /// </summary>
        public UISlider BackgroundSlider;
        public UILabel UILbl_RoomName;
        /// <summary>
        /// Seconds left in the scene slide. ChangeSence sets it to 4 and Update lowers the slider
        /// by 0.25 per second, so 4 s moves value from 1 to 0.
        /// </summary>
        private float ChangeSceneTime;
        /// <summary>
        /// Shot cooldown in seconds; IsPlayShotGun sets it to 0.09 or 0.2 after each shot and
        /// Update counts it down.
        /// </summary>
        private float ShotGunIntervalTime;

        public List<Fish_40000100> FishList = new List<Fish_40000100>();
        /// <summary>
        /// Freeze countdown in seconds, set from ConfigData.btFixTimes when a BINGDONG fish dies;
        /// Update only lowers it and InvokeChangeSceneEnd zeroes it.
        /// </summary>
        [HideInInspector]
        public float FishStopTime;
        /// <summary>
        /// ID of the fish whose death froze the screen; HandleHitFish copies it to every fish in
        /// FishList and DestroyFish clears it on the fish it removes.
        /// </summary>
        [HideInInspector]
        public uint FishStopID;
        [HideInInspector]
        public UIPlayerGroup_40000100 MyPlayerGroup;
        private Vector3 MouseDiretion;
        public Camera UICamera;
        public Camera FishCamera;
        /// <summary>
        /// Set by the auto-shoot toggle; while true Update treats every frame as a shooting frame.
        /// </summary>
        public bool IsAutoShot;
        public bool IsShotAction;
        /// <summary>
        /// Speed toggle; when set, the cooldown after a shot is 0.09 s instead of 0.2 s.
        /// </summary>
        public bool IsJiaSuShot;
        public bool IsCanLockFish;
        public CameraShake ShakeControl;
        [HideInInspector]
        public UISettlement UI_Settlement;
        [HideInInspector]
        public UIChat UI_Chat;
        [HideInInspector]
        public UIGameSet UI_GameSet;
        [HideInInspector]
        public UIHelp UI_Help;
        /// <summary>
        /// The single open pop-up panel (settlement, settings, help, message box); opening another
        /// destroys this one first so only one stays on screen.
        /// </summary>
        private GameObject CurrentBoxObj;

        [HideInInspector]
        public bool IsYuZhenNote;

        /// <summary>
        /// Starts at -1 so the first random pick in PlayBackgroundMusic always counts as a new
        /// track.
        /// </summary>
        private int OldBGAudioIndex = -1;
        [HideInInspector]
        public bool IsPressMouse;
        /// <summary>
        /// Seconds since the last shooting input; reset to 0 in any frame where IsShotAction is
        /// true.
        /// </summary>
        private float ShotTimeOut;
        /// <summary>
        /// Seconds since the idle warning appeared; a value of 0 or less also means the warning is
        /// not yet shown.
        /// </summary>
        private float ExitTimeOut;
        /// <summary>
        /// Fish prefabs indexed by fish kind. InitAsset fills kinds 1 to 29 and 31; slots 0 and 30
        /// stay null, so CreateFish logs and returns null for them.
        /// </summary>
        private Object[] Assets_Fish = new Object[32];
        /// <summary>
        /// Death animation clips keyed "FishDead" plus the two-digit kind, for kinds 1 to 31 except
        /// 30.
        /// </summary>
        private Dictionary<string, Object> Dic_Assets_FishDead = new Dictionary<string, Object>();
        /// <summary>
        /// Particle prefabs keyed by the names listed in InitAsset; HandleHitFish and the split
        /// effect index it directly, and GetParticleByName returns null for unknown names.
        /// </summary>
        private Dictionary<string, Object> Dic_Assets_Particle = new Dictionary<string, Object>();

        public float TurnGunRate = 3f;
        private GameObject Obj_DingEffect;
        private uint BigFishID;
        private uint RedFishID;
        /// <summary>
        /// Last pointer position used for aiming; RotationGun skips the turn when the pointer has
        /// not moved since.
        /// </summary>
        private Vector3 OldMouseVect;
        private Vector3 NewMouseVect;

        /// <summary>
        /// RED_BOMB fish that PlayDeadAnimation has killed; CreateCircleFish looks its trigger fish
        /// up here and removes it.
        /// </summary>
        private List<Fish_40000100> DeadRedFishList = new List<Fish_40000100>();

        public AudioClip AudioClip_HitCoin;
        public AudioClip AudioClip_Shot;
        private AudioClip AudioClip_BigEffect;
        private UIShowBox UI_ShowBox;

        /// <summary>
        /// Positions of killed RED_BOMB fish by ID; CreateCircleFish uses a match as the centre of
        /// its rings instead of the server point.
        /// </summary>
        public List<BaiFaBaiZhong> Fish_point = new List<BaiFaBaiZhong>();
        /// <summary>
        /// Running shot counter that wraps to 0 once it reaches 90000000.
        /// </summary>
        private int BulletCount;
        private UIButton button_left;
        public UIButton button_right;
        public GameObject left_btn_parent;
        public GameObject right_btn_parent;
        /// <summary>
        /// Retract states of the two side button bars; each click or swipe flips them.
        /// </summary>
        private bool is_retract_left_btn;
        private bool is_retract_right_btn;
        /// <summary>
        /// True only in the frame a shot was actually sent; Update clears it first and
        /// IsPlayShotGun sets it, and TouchFast reads it.
        /// </summary>
        private bool is_shot_bullet;
        /// <summary>
        /// Non-null while a kill-sound bundle is downloading; PlayFishDeadAudio waits on it so only
        /// one such download runs at a time.
        /// </summary>
        private WWW AudioAssets;
        /// <summary>
        /// Non-null while DownLoadBackgroundIMG is loading; a second call during that load returns
        /// at once.
        /// </summary>
        private WWW BGAssets;
        private FishInputManager input_manager;
        /// <summary>
        /// Sources named KillAudio1 to KillAudio4 used for combo sounds, filled by
        /// LoadDoubleHitAudioCilp.
        /// </summary>
        private List<AudioSource> double_hit_audio_source = new List<AudioSource>();
        /// <summary>
        /// Combo clips keyed 2 to 8, matching the kill bundle numbers.
        /// </summary>
        private Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();
        /// <summary>
        /// Guards CreateShowBox so only one message-box download runs; messages arriving meanwhile
        /// are dropped.
        /// </summary>
        private bool is_loading_show_box;
        /// <summary>
        /// Guards CreateJieSuan so only one settlement panel download runs at a time.
        /// </summary>
        private bool is_loading_jiesuan;
        /// <summary>
        /// Raised by the screen-clearing bomb; running CreateCircleFish rounds started earlier stop
        /// spawning rings.
        /// </summary>
        private int circleFishRound;

        /// <summary>
        /// Cached by Instance and cleared in OnDestroy so a later scene finds the new object.
        /// </summary>
        private static GameUIManager_40000100 myInstance;

        public GameManager_40000100 m_GameManager
        {
            get { return GameManager_40000100.Instance; }
        }

        /// <summary>
        /// Builds all six seat groups under Parent_GameUI. Lower seats 0, 1, 2 sit at x -350, 0,
        /// 350; upper seats 3, 4, 5 sit at 345, -5, -355 and are turned half a circle, so each
        /// upper seat is mirrored across from a lower one.
        /// </summary>
        void Awake()
        {
            PlayerGroups = new UIPlayerGroup_40000100[6];
            for (int i = 0; i < 3; i++)
            {
                var positionX = 0.0f;
                if (i == 0)
                {
                    positionX = -350;
                }
                else if (i == 1)
                {
                    positionX = 0;
                }
                else if (i == 2)
                {
                    positionX = 350;
                }
                var obj = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                obj.transform.parent = Parent_GameUI;
                obj.transform.localPosition = new Vector3(positionX, 0, 0);
                obj.transform.localScale = Vector3.one;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.name = "Player_" + i;
                PlayerGroups[i] = obj.GetComponent<UIPlayerGroup_40000100>();
                // Init runs before Direction is assigned, and the same order is kept for the upper
                // row below.
                PlayerGroups[i].Init();
                PlayerGroups[i].Direction = i;
            }
            for (int i = 0; i < 3; i++)
            {
                var positionX = 0.0f;
                if (i == 0)
                {
                    positionX = 350;
                }
                else if (i == 1)
                {
                    positionX = 0;
                }
                else if (i == 2)
                {
                    positionX = -350;
                }
                var obj = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                obj.transform.parent = Parent_GameUI;
                obj.transform.localPosition = new Vector3(positionX - 5, 0, 0);
                obj.transform.localScale = Vector3.one;
                obj.transform.localEulerAngles = new Vector3(0, 0, -180);
                obj.name = "Player_" + (i + 3);
                PlayerGroups[i + 3] = obj.GetComponent<UIPlayerGroup_40000100>();
                PlayerGroups[i + 3].Init();
                PlayerGroups[i + 3].Direction = i + 3;
            }
        }

        // Use this for initialization
        void Start()
        {
            InitEvent();

            //鱼跟鱼不碰撞
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));

            //子弹跟子弹不碰撞
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));
            Obj_ZouMaDeng.SetActive(false);
            BackgroundSlider.thumb.gameObject.SetActive(false);
            UIBtn_CancelAutoShot.gameObject.SetActive(false);
            UIBtn_CancelJiaSu.gameObject.SetActive(false);
            UIBtn_CancelLock.gameObject.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);
            // Music and fish assets load in parallel coroutines; fish data only starts flowing
            // once InitAsset finishes.
            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(InitAsset());
            GamePoolManager_40000100.Instance.InitAsset();
            GamePoolManager_40000100.Instance.InitBulletPool();
            GamePoolManager_40000100.Instance.InitNetPool();
            GamePoolManager_40000100.Instance.InitMoneyGoldPool();
            GamePoolManager_40000100.Instance.InitThunderPool();
            GamePoolManager_40000100.Instance.InitMoneyNumPool();

            if (GameSet.IsOpenHelpOnStart)
            {
            }
            if (!GameSet.IsOpenEffect)
            {
                Obj_SceneWave.SetActive(false);
            }

            // Goes through the button handler so the lock and cancel-lock buttons swap together
            // with the flag.
            OnBtnLock();

            OptimizeInit();
        }

        /// <summary>
        /// Loads and plays a random background track 0 to 2 from its own bundle. Up to five rolls
        /// try to pick a track other than the last one; if all five repeat it, the same track plays
        /// again. Example: last track 1, rolls 1 then 2 gives track 2.
        /// </summary>
        public IEnumerator PlayBackgroundMusic()
        {
            float bgvolume = 0;
            bgvolume = GameSet.BGMusicVolume;

            for (int i = 0; i < 5; i++)
            {
                var index = UnityEngine.Random.Range(0, 3);
                if (index != OldBGAudioIndex)
                {
                    OldBGAudioIndex = index;
                    break;
                }
            }


            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/BG" + OldBGAudioIndex + ".u3d"));
            yield return assets;
            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio_GameBG.clip = audioClip;
            Audio_GameBG.volume = bgvolume;
            Audio_GameBG.Play();
            // Unload(false) frees the bundle but keeps the loaded clip, so the music keeps
            // playing.
            assets.assetBundle.Unload(false);
        }

        /// <summary>
        /// Loads every fish prefab, death clip, the big-effect sound and the particle prefabs
        /// bundle by bundle, each bundle unloaded with false so its loaded assets stay usable. Only
        /// after the last bundle does it call GameBase_StartListenData, so no fish message is
        /// handled before the prefabs exist.
        /// </summary>
        IEnumerator InitAsset()
        {
            Debug.Log("开始初始化鱼 111111");
            // 1
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishA.u3d"));
            yield return assets;

            // Bundle A holds kinds 1 to 15, 19, 20 and 23, plus kind 28 below; yielding a plain
            // object waits one frame between loads.
            for (int i = 1; i <= 23; i++)
            {
                if (i != 16 && i != 17 && i != 18 && i != 21 && i != 22)
                {
                    Assets_Fish[i] = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
                    yield return Assets_Fish[i];
                }
            }
            Assets_Fish[28] = assets.assetBundle.Load("Fish_28");
            yield return Assets_Fish[28];

            assets.assetBundle.Unload(false);

            // 2
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishB.u3d"));
            yield return assets;
            // Bundle B holds only kinds 21 and 22.
            Assets_Fish[21] = assets.assetBundle.Load("Fish_21");
            yield return Assets_Fish[21];
            Assets_Fish[22] = assets.assetBundle.Load("Fish_22");
            yield return Assets_Fish[22];

            assets.assetBundle.Unload(false);

            // 3
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishC.u3d"));
            yield return assets;


            // Bundle C holds kinds 16, 17, 18, 24 and 25.
            for (int i = 16; i <= 25; i++)
            {
                if (i != 19 && i != 20 && i != 21 && i != 22 && i != 23)
                {
                    Assets_Fish[i] = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
                    yield return Assets_Fish[i];
                }
            }

            assets.assetBundle.Unload(false);

            // 4
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishD.u3d"));
            yield return assets;


            // Bundle D holds kinds 26, 27, 29 and 31; 28 came from bundle A and 30 is never
            // loaded.
            for (int i = 26; i <= 31; i++)
            {
                if (i != 28 && i != 30)
                {
                    Assets_Fish[i] = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
                    yield return Assets_Fish[i];
                }
            }

            assets.assetBundle.Unload(false);

            // 5
            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Animations.u3d"));
            yield return assets;

            // Death clip names are zero-padded, e.g. kind 7 becomes "FishDead07", the same key
            // AddFishDeadAnimation builds later.
            for (int i = 1; i <= 31; i++)
            {
                if (i != 30)
                {
                    string fishDeadName = "FishDead" + string.Format("{0:D2}", i);
                    Dic_Assets_FishDead.Add(fishDeadName, assets.assetBundle.Load(fishDeadName));
                }

            }

            assets.assetBundle.Unload(false);

            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/BigEffect.u3d"));
            yield return assets;

            AudioClip_BigEffect = assets.assetBundle.mainAsset as AudioClip;

            assets.assetBundle.Unload(false);

            assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Particles.u3d"));
            yield return assets;

            List<string> particleNameList = new List<string>();
            particleNameList.Add("Particle_BFBZ");
            particleNameList.Add("Particle_BigYuanBao");
            particleNameList.Add("Particle_Boom");
            particleNameList.Add("Particle_Ding");
            particleNameList.Add("Particle_Haidan");
            particleNameList.Add("Particle_Lighting");
            particleNameList.Add("Particle_MoneyBoom");
            particleNameList.Add("Particle_MoneyBoom2");
            particleNameList.Add("Particle_PaoPao");
            particleNameList.Add("Particle_PopoBlue");
            particleNameList.Add("Particle_PopoGreen");
            particleNameList.Add("Particle_SmallYuanBao");
            particleNameList.Add("Particle_Sword");
            particleNameList.Add("Particle_Water");
            particleNameList.Add("Particle_Upgrade_Prefab");

            // Loaded as GameObject so the stored objects can be instantiated and cast with "as
            // GameObject".
            for (int i = 0; i < particleNameList.Count; i++)
            {
                Object obj_Particle = null;
                obj_Particle = assets.assetBundle.Load(particleNameList[i], typeof(GameObject));
                yield return obj_Particle;
                Dic_Assets_Particle.Add(particleNameList[i], obj_Particle);
            }

            assets.assetBundle.Unload(false);
            Debug.Log("初始化资源完成!!!!");

            m_GameManager.GameBase_StartListenData();
        }

        /// <summary>
        /// EventDelegate.Set replaces any handler already on a button, so repeated calls do not
        /// stack handlers.
        /// </summary>
        private void InitEvent()
        {
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_JiaSu.onClick, OnBtnJiaSu);
            EventDelegate.Set(UIBtn_CancelJiaSu.onClick, OnBtnCancelJiaSu);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            EventDelegate.Set(UIBtn_Lock.onClick, OnBtnLock);
            EventDelegate.Set(UIBtn_CancelLock.onClick, OnBtnCancelLock);
            EventDelegate.Set(UIBtn_BeiLV.onClick, OnBtnBeiLV);
            EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            EventDelegate.Set(UIBtn_GameExit.onClick, OnBtnGameExit);
            EventDelegate.Set(UIBtn_Shop.onClick, OnBtnGameShop);
            EventDelegate.Set(UIBtn_PaoDian.onClick, OnBtnPaoDianPress);
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
        }

        // Update is called once per frame
        void Update()
        {
            // Cleared every frame so TouchFast sees true only in the frame a bullet went out.
            is_shot_bullet = false;
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                BackgroundSlider.value = BackgroundSlider.value - 0.25f * Time.deltaTime;
                // When the 4 s slide ends the thumb tween plays, and a second later
                // InvokeChangeSceneEnd clears the old scene.
                if (ChangeSceneTime <= 0)
                {
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
                    Invoke("InvokeChangeSceneEnd", 1f);
                }
            }
            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }

            //检测手指离开屏幕
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                IsPressMouse = false;
            }

            //检测是否连续按下鼠标 子弹射击间隔
            if (ShotGunIntervalTime > 0)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }



            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                //检测是否按下Esc键 退出游戏
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }

                    OnBtnJieSuan();
                }

                // && binds tighter than ||, so an open chat only blocks the space key; mouse press
                // and auto-shoot still count as shooting.
                IsShotAction = UI_Chat == null && Input.GetKey(KeyCode.Space) || IsPressMouse || IsAutoShot;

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

                // Example with tip time 30 and exit time 10: after 30 idle seconds the warning
                // appears, at 3.4 s into it the label shows 7, and at 10 s the game quits and the
                // rest of the frame is skipped.
                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    // ExitTimeOut of 0 or less marks the first frame of the warning, so the note
                    // is activated once.
                    if (ExitTimeOut <= 0)
                    {
                        ExitTimeOut = 0;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;

                    int timeOut = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (timeOut <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        return;
                    }

                    UILbl_ExitTime.text = timeOut.ToString();
                }

                //鼠标指向方向

                RotationGun();



                if (IsShotAction)
                {
                    //发射子弹
                    IsPlayShotGun();
                }
            }
        }

        /// <summary>
        /// Turns the local cannon toward the pointer. Nothing happens over the "paozuo"-tagged
        /// collider, while a fish is locked, when the pointer is off screen, or when it has not
        /// moved since the last frame.
        /// </summary>
        private void RotationGun()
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
                if (NewMouseVect.x >= 0f && NewMouseVect.x <= Screen.width &&
                    NewMouseVect.y >= 0f && NewMouseVect.y <= Screen.height &&
                    !NewMouseVect.Equals(OldMouseVect))
                {
                    OldMouseVect = NewMouseVect;
                    //鼠标指向方向
                    Vector3 mousePos = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y);

                    // Direction from the seat centre to the pointer in the fish plane; z is taken
                    // from the pointer so only x and y count.
                    MouseDiretion = (mousePos - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, mousePos.z)).normalized;


                    // Vector3.Angle is unsigned (0 to 180), so the cannon gets the same turn for a
                    // point and its mirror below the horizontal. Pointing straight right gives 0
                    // and z -90, straight up 90 and z 0, straight left 180 and z 90.
                    float angle = Vector3.Angle(MouseDiretion, Vector3.right);
                    MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0f, 0f, angle - 90);
                }
            }
        }

        /// <summary>
        /// Fires one bullet when not in the settlement state, no YuZhen note is up and the cooldown
        /// has run out. The player must hold at least the current cannon value and have fewer
        /// bullets on screen than the configured cap. If the start-money check fails, a message box
        /// appears and auto-shoot turns off instead.
        /// </summary>
        public void IsPlayShotGun()
        {
            if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && !IsYuZhenNote)
            {
                if (ShotGunIntervalTime <= 0)
                {
                    if (m_GameManager.IsEnoughMoneyOnStart)
                    {


                        if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel]
                            && MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                        {
                            // Bullet IDs wrap: any value above 60000 resets to 0 before the
                            // increment, so IDs run 1 to 60001.
                            if (GameManager_40000100.Instance.BulletIDControl > 60000)
                            {
                                GameManager_40000100.Instance.BulletIDControl = 0;
                            }
                            GameManager_40000100.Instance.BulletIDControl++;

                            //播放射击声
                            Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                            Audio_ShotAudio.PlayOneShot(AudioClip_Shot);

                            // A cannon whose show number is 2 fires the double variant; the bullet
                            // keeps the cannon's current z angle.
                            MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2, GameManager_40000100.Instance.BulletIDControl, m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0);

                            if (BulletCount >= 90000000)
                            {
                                BulletCount = 0;
                            }
                            BulletCount++;

                            if (UI_Chat == null)
                            {
                                // Speed mode or holding D gives 0.09 s between shots (about 11 per
                                // second); otherwise, or while chat is open, it is 0.2 s.
                                if (IsJiaSuShot || Input.GetKey(KeyCode.D)) //如果按了加速键
                                {
                                    ShotGunIntervalTime = 0.09f;
                                }
                                else
                                {
                                    ShotGunIntervalTime = 0.2f;
                                }
                            }
                            else
                            {
                                ShotGunIntervalTime = 0.2f;
                            }
                            //发送子弹射击
                            CMD_C_UserShoot shotMsg = new CMD_C_UserShoot();
                            shotMsg.byCannonLevelIndex = m_GameManager.MyGunLevel;
                            shotMsg.dwBulletID = GameManager_40000100.Instance.BulletIDControl;
                            is_shot_bullet = true;
                            // The angle is sent in tenths of a degree as a short, e.g. 35.27
                            // degrees becomes 353; 0 to 360 degrees fits as 0 to 3600.
                            shotMsg.fAngle = (short)Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10);
                            m_GameManager.SendGameData(shotMsg, 180, 268435457);
                        }
                    }
                    else
                    {
                        ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                        SetIsAutoShot(false);
                    }
                }
            }
        }

        /// <summary>
        /// Steps the cannon level up or down with wrap-around, only when the seat's IsNormalFlag is
        /// set. With 5 levels, raising from 4 gives 0 and lowering from 0 gives 4. The seat then
        /// gets the new cannon value and double flag.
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

        /// <summary>
        /// Updates the local seat's lock target before telling the server, so a null fish clears
        /// the aim lock at once. Locking also resets the input manager's fast-touch state.
        /// </summary>
        public void Send_LockFish(bool isLock, uint fishID, Fish_40000100 lockFish)
        {
            MyPlayerGroup.SetLockFish(lockFish);
            CMD_C_LockFish lockMsg = new CMD_C_LockFish();
            lockMsg.btLock = (byte)(isLock ? 1 : 0);
            lockMsg.dwFishID = fishID;

            if (isLock)
            {
                input_manager.ResetFastTouch();
            }


            m_GameManager.SendGameData(lockMsg, 180, 268435465);
        }

        /// <summary>
        /// Maps VIP levels in pairs to cannon levels: 0 gives 0, 1 to 2 give 1, and so on up to 9
        /// to 10 giving 5. Levels above 10 or below 0 fall through to 0.
        /// </summary>
        public int GetGunLevelByVIPLevel(int vipLevel)
        {
            int gunLevel = 0;
            if (vipLevel == 0)
            {
                gunLevel = 0;
            }
            else if (vipLevel >= 1 && vipLevel <= 2)
            {
                gunLevel = 1;
            }
            else if (vipLevel >= 3 && vipLevel <= 4)
            {
                gunLevel = 2;
            }
            else if (vipLevel >= 5 && vipLevel <= 6)
            {
                gunLevel = 3;
            }
            else if (vipLevel >= 7 && vipLevel <= 8)
            {
                gunLevel = 4;

            }
            else if (vipLevel >= 9 && vipLevel <= 10)
            {
                gunLevel = 5;
            }
            return gunLevel;
        }

        /// <summary>
        /// Plays the result of one kill from the server. It updates the seat's money, plays sounds,
        /// finds the fish locally and chooses its death effect by kind, then collects coin points,
        /// shows a net if the fish was not found, and plays the seat's payout animation. Bomb kinds
        /// may kill many other fish through DestroyBombFishs or DestroyRedFishs.
        /// </summary>
        public IEnumerator HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            Fish_40000100 fishItem = null;
            int direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            if (direction < 0 || direction >= 6)
            {
                yield break;
            }
            // An inactive seat gets no money change, but its payout animation below still runs.
            if (PlayerGroups[direction].gameObject.activeInHierarchy)
            {
                PlayerGroups[direction].ChangeMoney(hitFishMsg.iFishScore);
            }

            // The bomb sound plays for any seat; other kill sounds only for the local player's
            // kills.
            string deadFishAudioPath = string.Empty;

            if (hitFishMsg.btFishKind == (byte)FishConst.BUTTFISH_KIND_BIGBOMB_NEW)
            {
                deadFishAudioPath = "Audio/Dead/Bomb";
            }

            if (hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
            {
                Audio_HitAudio.volume = GameSet.GameMusicVolume;
                Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);

                if (hitFishMsg.btFishKind != (byte)FishConst.BUTTFISH_KIND_BIGBOMB_NEW)
                {
                    deadFishAudioPath = GetFishAudioPathByFishKind(hitFishMsg.btFishKind);
                }
            }

            StartCoroutine(PlayFishDeadAudio(deadFishAudioPath));


            //石头中心坐标
            Vector3 targetPos = PlayerGroups[direction].Trans_Center.position;

            List<MoneyPoint> moneyPointList = new List<MoneyPoint>();
            float fishDeadTime = 0;

            // One random 0 or 1 per hit picks the money-boom variant and also the colour of split
            // and thunder effects, so one kill keeps one look.
            int effctType = UnityEngine.Random.Range(0, 2);

            int fishCount = FishList.Count;
            // Stops at the first fish whose ID matches; fishCount is read once before the loop.
            for (int i = 0; i < fishCount; i++)
            {
                if (FishList[i] == null)
                {
                    continue;
                }
                if (FishList[i].FishData.dwFishID == hitFishMsg.dwFishID)
                {
                    fishItem = FishList[i];
                    //鱼死亡动画

                    switch (hitFishMsg.btFishKind)
                    {
                        case (byte)FishConst.BUTTFISH_KIND_17:
                        case (byte)FishConst.BUTTFISH_KIND_18:
                        case (byte)FishConst.BUTTFISH_KIND_19:
                        case (byte)FishConst.BUTTFISH_KIND_20:
                        case (byte)FishConst.BUTTFISH_KIND_21:
                        case (byte)FishConst.BUTTFISH_KIND_22:
                        case (byte)FishConst.BUTTFISH_KIND_24:
                        case (byte)FishConst.BUTTFISH_KIND_25:
                        case (byte)FishConst.BUTTFISH_KIND_26:
                        case (byte)FishConst.BUTTFISH_KIND_27:

                            // Payout multiple is score divided by cannon value in integers, e.g.
                            // 1230 at cannon 100 gives 12.
                            int beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                            if (fishItem.IsShake)
                            {
                                // Shaking fish get a fixed 2 s death; otherwise 0 lets
                                // PlayDeadAnimation use the clip length.
                                fishDeadTime = 2;
                            }

                            PlayDeadAnimation(fishItem, targetPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref fishDeadTime);

                            if (GameSet.IsOpenEffect)
                            {
                                GameObject effectObj = null;
                                if (effctType == 0)
                                {
                                    effectObj = Instantiate(Dic_Assets_Particle["Particle_MoneyBoom"]) as GameObject;
                                }
                                else
                                {
                                    effectObj = Instantiate(Dic_Assets_Particle["Particle_MoneyBoom2"]) as GameObject;
                                }

                                effectObj.transform.parent = Parent_FirstUI;
                                effectObj.transform.position = fishItem.gameObject.transform.position;
                                effectObj.transform.localScale = Vector3.one;
                                Destroy(effectObj, 2.5f);

                            }


                            break;
                        case (byte)FishConst.BUTTFISH_KIND_BIGBOMB:
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, targetPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref fishDeadTime);

                            if (GameSet.IsOpenEffect)
                            {
                                GameObject effectObj = Instantiate(Dic_Assets_Particle["Particle_Haidan"]) as GameObject;
                                effectObj.transform.parent = Parent_FirstUI;
                                effectObj.transform.position = fishItem.gameObject.transform.position;
                                effectObj.transform.localScale = Vector3.one;
                                Destroy(effectObj, 3f);
                            }

                            break;
                        // Freeze kill: the Ding effect lasts btFixTimes seconds and is kept in
                        // Obj_DingEffect so a scene change can remove it early; every fish in
                        // FishList is stamped with this fish's ID.
                        case (byte)FishConst.BUTTFISH_KIND_BINGDONG:
                            beiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, targetPos, hitFishMsg.iFishScore, beiLv, moneyPointList, ref fishDeadTime);

                            Obj_DingEffect = Instantiate(Dic_Assets_Particle["Particle_Ding"]) as GameObject;
                            Obj_DingEffect.transform.parent = Parent_FirstUI;
                            Obj_DingEffect.transform.position = fishItem.gameObject.transform.position;
                            Obj_DingEffect.transform.localScale = Vector3.one;
                            Destroy(Obj_DingEffect, m_GameManager.ConfigData.btFixTimes);

                            if (GameSet.IsOpenEffect)
                            {
                                GameObject swordObj = Instantiate(Dic_Assets_Particle["Particle_Sword"]) as GameObject;
                                swordObj.transform.parent = Parent_FirstUI;
                                swordObj.transform.position = fishItem.gameObject.transform.position;
                                swordObj.transform.localScale = Vector3.one;
                                Destroy(swordObj, 5f);
                            }




                            FishStopTime = m_GameManager.ConfigData.btFixTimes;
                            FishStopID = hitFishMsg.dwFishID;
                            for(int k=0;k<FishList.Count;k++)
                            {
                                FishList[k].FishStopID = FishStopID;
                            }

                            break;
                        // Screen-clearing bomb: the payout is computed here as base multiple times
                        // cannon value, e.g. 50 times 100 gives 5000, rather than from iFishScore.
                        // The second sprite with its animation replaces the first, and all other
                        // fish are chained to it.
                        case (byte)FishConst.BUTTFISH_KIND_BIGBOMB_NEW:
                            int fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[fishItem.FishData.btFishKind - 1].nBaseMultiple;
                            int totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                            fishDeadTime = 3f;

                            fishItem.UISprite_Fishs[0].gameObject.SetActive(false);
                            fishItem.UISprite_Fishs[1].gameObject.SetActive(true);

                            UISpriteAnimation Ani = fishItem.UISprite_Fishs[1].GetComponent<UISpriteAnimation>();
                            if (Ani)
                            {
                                Ani.enabled = true;
                                Ani.ResetToBeginning();
                                Ani.Play();
                            }

                            PlayDeadAnimation(fishItem, targetPos, totalMoney, fishBeiLv, moneyPointList, ref fishDeadTime);

                            PlaySplitAnimation(fishItem, effctType);


                            // The string form of StopCoroutine only stops coroutines started with
                            // the same method name string.
                            StopCoroutine("CreateCircleFish");
                            circleFishRound++;
                            // Other fish die 0.2 s before the bomb fish, at 2.8 s.
                            DestroyBombFishs(hitFishMsg, hitFishItemList, targetPos, fishItem.GetFishLocalPosition(), moneyPointList, effctType, fishDeadTime - 0.2f);




                            break;
                        // Red kinds kill every fish of their companion kind; red fish take 2 s and
                        // red bombs 1.5 s, and chained fish die 0.2 s earlier.
                        case (byte)FishConst.BUTTFISH_KIND_REDFISH:
                        case (byte)FishConst.BUTTFISH_KIND_RED_BOMB:
                            fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[fishItem.FishData.btFishKind - 1].nBaseMultiple;
                            totalMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                            if (hitFishMsg.btFishKind == (byte)FishConst.BUTTFISH_KIND_REDFISH)
                            {
                                fishDeadTime = 2f;
                            }
                            else
                            {
                                fishDeadTime = 1.5f;
                            }

                            PlayDeadAnimation(fishItem, targetPos, totalMoney, fishBeiLv, moneyPointList, ref fishDeadTime);


                            PlaySplitAnimation(fishItem, effctType);

                            DestroyRedFishs(hitFishMsg, targetPos, fishItem.GetFishLocalPosition(), moneyPointList, effctType, fishDeadTime - 0.2f);

                            // A killed RED_BOMB remembers where it died so CreateCircleFish can
                            // centre its rings there.
                            if (hitFishMsg.btFishKind == (byte)FishConst.BUTTFISH_KIND_RED_BOMB)
                            {
                                BaiFaBaiZhong im = new BaiFaBaiZhong();
                                im.dwFishID = hitFishMsg.dwFishID;
                                im.Fish_point = fishItem.transform.localPosition;
                                Fish_point.Add(im);
                            }
                            break;
                        default:
                            int beiLv2 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(fishItem, targetPos, hitFishMsg.iFishScore, beiLv2, moneyPointList, ref fishDeadTime);
                            break;
                    }

                    break;
                }
            }




            if (fishItem != null && fishItem.IsShake)
            {
                ShakeControl.Shake();
            }

            // After the bomb effects, pending fish data in the game manager is cleared and every
            // fish on screen is destroyed at once. If the bomb fish was not found locally, the
            // chain still starts from the server's net point.
            if (hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_BIGBOMB_NEW)
            {
                if (fishItem == null)
                {
                    ShakeControl.Shake();
                    Vector3 fishLocalPos = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);


                    fishDeadTime = 3f;
                    DestroyBombFishs(hitFishMsg, hitFishItemList, targetPos, fishLocalPos, moneyPointList, effctType, fishDeadTime);
                }

                m_GameManager.FishByteDataList.Clear();
                m_GameManager.SpecailFishByteDataList.Clear();
                var tempFishList = new List<Fish_40000100>(FishList);
                for (int i = 0; i < tempFishList.Count; i++)
                {
                    DestroyFish(tempFishList[i], 0);
                }



                FishList.Clear();
            }
            else if (hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_REDFISH || hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_RED_BOMB)
            {
                if (fishItem == null)
                {
                    Vector3 fishLocalPos = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);

                    if (hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_REDFISH)
                    {
                        fishDeadTime = 2f;
                    }
                    else
                    {
                        fishDeadTime = 1.3f;
                    }

                    DestroyRedFishs(hitFishMsg, targetPos, fishLocalPos, moneyPointList, effctType, fishDeadTime);
                }
            }


            // Coins only fly when the hit fish was found locally. fishDeadTime has usually been
            // filled through ref by PlayDeadAnimation, and 2 s is the fallback; coins start 0.1 s
            // before the fish disappears.
            if (moneyPointList.Count > 0)
            {
                if (fishDeadTime == 0)
                {
                    fishDeadTime = 2;
                }
                if (fishItem != null)
                {
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, fishDeadTime - 0.1f));
                }
            }

            // With no local fish, a net appears at the capture point for 0.75 s, using the net
            // prefab that matches the cannon's show number.
            if (fishItem == null)
            {
                Transform netTrans;
                if (m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] == 2)
                {
                    netTrans = GamePoolManager_40000100.Instance.NetSpawnPool.Spawn(GamePoolManager_40000100.Instance.Trans_Net_2);
                }
                else
                {
                    netTrans = GamePoolManager_40000100.Instance.NetSpawnPool.Spawn(GamePoolManager_40000100.Instance.Trans_Net_3);
                }
                netTrans.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400, false);
                netTrans.localScale = Vector3.one;
                GamePoolManager_40000100.Instance.NetSpawnPool.Despawn(netTrans, 0.75f);
            }
            int rateNum = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            // Seats above index 2 are the upper row, so their money animation is flipped.
            PlayerGroups[direction].AddMoneyAnimation(hitFishMsg.iFishScore, rateNum, direction > 2);
            bool playBigEffectAudio = false;
            // Red and BIGBOMB kinds show the reward effect with false and kinds from KIND_17 up
            // with true; both play the big-effect sound.
            if (hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_BIGBOMB || hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_REDFISH || hitFishMsg.btFishKind == (int)FishConst.BUTTFISH_KIND_RED_BOMB)
            {
                playBigEffectAudio = true;
                PlayerGroups[direction].ShowMoneyRewardEffect(hitFishMsg.iFishScore, false);
            }
            else if (hitFishMsg.btFishKind >= (int)FishConst.BUTTFISH_KIND_17)
            {
                playBigEffectAudio = true;
                PlayerGroups[direction].ShowMoneyRewardEffect(hitFishMsg.iFishScore, true);
            }

            if (playBigEffectAudio)
            {
                Audio_BigEffect.volume = GameSet.GameMusicVolume;
                Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);
            }
        }

        /// <summary>
        /// Sets the half-width and half-height of the area where coins scatter, growing with the
        /// multiple. Example: 12 falls in 11 to 20 and gives 100 by 70. Values of 5 or less,
        /// including 0 and negatives, give 20 by 15, and exactly 100 gives 250 by 180.
        /// </summary>
        private void GetDistanceByBeiLv(int beiLv, ref int xDis, ref int yDis)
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

        /// <summary>
        /// Chooses the kill-sound bundle path by fish kind; kinds below KIND_9 and kinds outside
        /// the listed ranges return an empty path, which means no sound.
        /// </summary>
        public string GetFishAudioPathByFishKind(byte fishKind)
        {
            string fishPath = string.Empty;
            if (fishKind < (byte)FishConst.BUTTFISH_KIND_9)
            {
                return fishPath;
            }

            if ((fishKind >= (byte)FishConst.BUTTFISH_KIND_9 && fishKind <= (byte)FishConst.BUTTFISH_KIND_18) ||
                (fishKind >= (byte)FishConst.BUTTFISH_KIND_23 && fishKind <= (byte)FishConst.BUTTFISH_KIND_27))
            {
                // Random.Range with ints excludes the upper bound, so this picks Fish0 to Fish8.
                return "Audio/Dead/Fish" + UnityEngine.Random.Range(0, 9);
            }
            else if (fishKind >= (byte)FishConst.BUTTFISH_KIND_19 && fishKind <= (byte)FishConst.BUTTFISH_KIND_22)
            {
                return "Audio/Dead/BigFish";
            }
            else if (fishKind == (byte)FishConst.BUTTFISH_KIND_REDFISH || fishKind == (byte)FishConst.BUTTFISH_KIND_RED_BOMB)
            {
                return "Audio/Dead/RedFish";
            }
            return fishPath;
        }

        /// <summary>
        /// Loads a kill sound and plays it on the first idle dead-fish source. While another kill
        /// sound is downloading it polls every 0.1 s, so downloads never overlap. If every source
        /// is busy, nothing is loaded.
        /// </summary>
        IEnumerator PlayFishDeadAudio(string fishPath)
        {
            if (!string.IsNullOrEmpty(fishPath))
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
                for (int i = 0; i < Audio_DeadFishs.Length; i++)
                {
                    if (!Audio_DeadFishs[i].isPlaying)
                    {
                        AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/" + fishPath + ".u3d"));
                        yield return AudioAssets;
                        AudioClip audioClip = AudioAssets.assetBundle.mainAsset as AudioClip;
                        // The clip outlives Unload(false); clearing AudioAssets afterwards lets
                        // waiting coroutines go on.
                        AudioAssets.assetBundle.Unload(false);
                        Audio_DeadFishs[i].volume = GameSet.GameMusicVolume;
                        Audio_DeadFishs[i].PlayOneShot(audioClip);
                        AudioAssets = null;
                        break;
                    }
                }

            }
        }




        /// <summary>
        /// Kills every fish whose kind equals the message's FishKindGroup1. It walks a copy because
        /// DestroyFish removes from FishList. Visible fish pay base multiple times cannon value
        /// (e.g. 10 times 100 gives 1000) and get a thunder line from the red fish; off-screen ones
        /// are removed at once.
        /// </summary>
        private void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime)
        {
            List<Fish_40000100> tempList = new List<Fish_40000100>(FishList);
            for (int i = 0; i < tempList.Count; i++)
            {
                Fish_40000100 randomFish = tempList[i];

                if (randomFish.FishData.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    // Turning the component off stops the fish from moving during its death
                    // animation.
                    randomFish.enabled = false;

                    if (randomFish.IsCanSeen)
                    {
                        int money = 0;
                        int beiLv = 0;
                        beiLv = m_GameManager.ConfigData.fishTypeBaseMul[randomFish.FishData.btFishKind - 1].nBaseMultiple;
                        money = beiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];


                        // effectTime is passed by ref, so if it was 0 the first fish fixes the
                        // delay for all later ones.
                        PlayDeadAnimation(randomFish, targetPos, money, beiLv, moneyPointList, ref effectTime);
                        PlayThunder(fishLocalPos, randomFish.GetFishLocalPosition(), effectType, effectTime);
                    }
                    else
                    {
                        DestroyFish(randomFish, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Kills every visible fish for a bomb and removes off-screen ones at once. Fish in the
        /// server's list use their own score divided by cannon value as the multiple; the rest use
        /// their base multiple, and red kinds use the multiple of their companion kind. Each killed
        /// fish gets a thunder line from the bomb point.
        /// </summary>
        private void DestroyBombFishs(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime)
        {
            List<Fish_40000100> tempList = new List<Fish_40000100>(FishList);

            for (int i = 0; i < tempList.Count; i++)
            {
                Fish_40000100 randomFish = tempList[i];

                if (randomFish.IsCanSeen)
                {
                    bool flag = false;
                    int money = 0;
                    int beiLv = 0;
                    for (int j = 0; j < hitFishItemList.Count; j++)
                    {
                        if (hitFishItemList[j].dwFishID == randomFish.FishData.dwFishID)
                        {
                            flag = true;
                            // Despite its name, money holds the multiple here, e.g. score 800 at
                            // cannon 100 gives 8.
                            money = hitFishItemList[j].iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(randomFish, targetPos, hitFishItemList[j].iFishScore, money, moneyPointList, ref effectTime);
                        }
                    }
                    if (!flag)
                    {
                        money = 0;
                        beiLv = 0;
                        if (randomFish.FishData.btFishKind == FishConst.BUTTFISH_KIND_REDFISH || randomFish.FishData.btFishKind == FishConst.BUTTFISH_KIND_RED_BOMB)
                        {
                            beiLv = m_GameManager.ConfigData.fishTypeBaseMul[randomFish.FishData.FishKindGroup1 - 1].nBaseMultiple;
                            money = beiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }
                        else
                        {
                            beiLv = m_GameManager.ConfigData.fishTypeBaseMul[randomFish.FishData.btFishKind - 1].nBaseMultiple;
                            money = beiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        }

                        PlayDeadAnimation(randomFish, targetPos, money, beiLv, moneyPointList, ref effectTime);
                    }


                    PlayThunder(fishLocalPos, randomFish.GetFishLocalPosition(), effectType, effectTime);
                }
                else
                {
                    DestroyFish(randomFish, 0);
                }

            }
        }


        /// <summary>
        /// Adds a legacy Animation holding the death clip for the fish's kind, or for its companion
        /// kind when isGroupFish is set. The clip is not played here; playAutomatically is off so
        /// it waits for PlayQueued. A fish that already has an Animation keeps it and an error is
        /// logged; kind 0 adds nothing.
        /// </summary>
        private void AddFishDeadAnimation(Fish_40000100 fishItem, bool isGroupFish)
        {
            if (fishItem.gameObject.animation == null)
            {
                byte fishKind = 0;
                if (isGroupFish)
                {
                    fishKind = fishItem.GroupFishKind;
                }
                else
                {
                    fishKind = fishItem.FishData.btFishKind;
                }
                if (fishKind != 0)
                {
                    string fishDeadName = "FishDead" + string.Format("{0:D2}", fishKind);
                    AnimationClip fishdeadAni = Dic_Assets_FishDead[fishDeadName] as AnimationClip;
                    Animation fishAni = fishItem.gameObject.AddComponent<Animation>();
                    fishAni.AddClip(fishdeadAni, fishDeadName);

                    fishAni.clip = fishdeadAni;

                    fishAni.playAutomatically = false;
                }
            }
            else
            {
                Debug.LogError("有鱼死亡的动画文件了！ fishItem;" + fishItem.gameObject.name + "  btFishKind:" + fishItem.FishData.btFishKind);
            }
        }

        /// <summary>
        /// Starts one fish's death: raises its depth to 105, attaches and queues death clips on the
        /// fish and its companions, shows the payout number, and records a coin point. It then
        /// schedules destruction. RED_BOMB fish are also added to DeadRedFishList for
        /// CreateCircleFish.
        /// </summary>
        private void PlayDeadAnimation(Fish_40000100 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
        {
            if (fishItem == null)
            {
                Debug.LogError("没有这个鱼 fishItem == null  btFishKind:" + fishItem.FishData.btFishKind + "  FishKindGroup1:" + fishItem.FishData.FishKindGroup1 + "  dwFishID:" + fishItem.FishData.dwFishID);
                return;
            }

            //播放死亡动画
            fishItem.SetFishDepth(105);


            // A red fish looks like its companion kind, so its death clip comes from
            // GroupFishKind.
            if (fishItem.FishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_REDFISH)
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
            if (fishItem.GroupFish1 != null)
            {
                Fish_40000100 groupFishItem = fishItem.GroupFish1.GetComponent<Fish_40000100>();
                // Companions are briefly enabled only to set depth 108, just above the main fish,
                // then disabled again.
                groupFishItem.enabled = true;
                groupFishItem.SetFishDepth(108);
                groupFishItem.enabled = false;
                AddFishDeadAnimation(groupFishItem, true);
                if (fishItem.GroupFish1.animation != null)
                {
                    fishItem.GroupFish1.animation.PlayQueued(fishItem.GroupFish1.animation.clip.name);
                }
            }
            for (int i = 0; i < fishItem.GroupFish2s.Length; i++)
            {
                Fish_40000100 groupFishItem = fishItem.GroupFish2s[i].GetComponent<Fish_40000100>();
                groupFishItem.enabled = true;
                groupFishItem.SetFishDepth(108);
                groupFishItem.enabled = false;
                AddFishDeadAnimation(groupFishItem, true);
                if (fishItem.GroupFish2s[i].animation != null)
                {
                    fishItem.GroupFish2s[i].animation.PlayQueued(fishItem.GroupFish2s[i].animation.clip.name);
                }
            }
            if (fishItem.gameObject.animation != null)
            {
                fishItem.gameObject.animation.PlayQueued(fishItem.gameObject.animation.clip.name);
            }




            // The payout number is pooled, placed in front at z -1100 and returned to the pool
            // when its animation ends.
            if (totalMoney > 0)
            {
                //显示鱼能得到的数值
                Transform moneyNumTrans = GamePoolManager_40000100.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000100.Instance.Trans_MoneyNum);
                Vector3 fishPos = fishItem.GetFishLocalPosition();
                moneyNumTrans.localPosition = new Vector3(fishPos.x, fishPos.y, -1100);
                moneyNumTrans.localScale = Vector3.one;
                moneyNumTrans.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();
                moneyNumTrans.animation.PlayQueued(moneyNumTrans.animation.clip.name);

                GamePoolManager_40000100.Instance.GoldNumSpawnPool.Despawn(moneyNumTrans, moneyNumTrans.animation.clip.length);
            }


            if (beiLv > 0)
            {
                MoneyPoint money = new MoneyPoint();
                money.FishPos = fishItem.GetFishLocalPosition();
                money.TargetPos = targetPos;
                money.FishBeilv = beiLv;
                moneyPointList.Add(money);
            }

            // A caller-given time wins; otherwise the time becomes clip length plus 0.3 s, or 1.5
            // s without a clip, and is written back through ref for the caller.
            if (destroyTime > 0)
            {
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;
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
                fishItem.DestroyFishTime = destroyTime;
            }
            if (fishItem.FishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_RED_BOMB)
            {
                DeadRedFishList.Add(fishItem);
            }
        }

        /// <summary>
        /// Marks the fish dead and still, drops its freeze stamp and takes it out of FishList at
        /// once, even when the object lives on for a delayed destroy. If it was the local seat's
        /// locked target, an unlock is sent to the server.
        /// </summary>
        public void DestroyFish(Fish_40000100 fishItem, float time)
        {
            fishItem.IsCanMove = false;
            fishItem.FishStopID = 0;
            fishItem.IsDead = true;
            FishList.Remove(fishItem);
            if (fishItem.Equals(GameUIManager_40000100.Instance.MyPlayerGroup.FollowTargetFish))
            {
                GameUIManager_40000100.Instance.Send_LockFish(false, fishItem.FishData.dwFishID, null);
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

        /// <summary>
        /// After waitTime, spawns coins for each point and sends them to the seat centre. The coin
        /// count is the multiple capped at 100, and multiples of 10 or more use the Money10 prefab.
        /// Example: multiple 12 spawns 12 Money10 coins within plus or minus 100 by 70 around the
        /// fish.
        /// </summary>
        IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            for (int i = 0; i < moneyPointList.Count; i++)
            {
                MoneyPoint moneyPoint = moneyPointList[i];

                int xDis = 0;
                int yDis = 0;
                GetDistanceByBeiLv(moneyPoint.FishBeilv, ref xDis, ref yDis);

                int moneyNum = Mathf.Clamp(moneyPoint.FishBeilv, 0, 100);
                for (int j = 0; j < moneyNum; j++)
                {
                    Transform moneyTrans;
                    if (moneyPoint.FishBeilv >= 10)
                    {
                        moneyTrans = GamePoolManager_40000100.Instance.Money10Assets;
                    }
                    else
                    {
                        moneyTrans = GamePoolManager_40000100.Instance.Money5Assets;
                    }
                    Transform moneyGoTrans = GamePoolManager_40000100.Instance.GoldSpawnPool.Spawn(moneyTrans);

                    moneyGoTrans.localScale = Vector3.one;
                    moneyGoTrans.localPosition = new Vector3(moneyPoint.FishPos.x + UnityEngine.Random.Range(-xDis, xDis), moneyPoint.FishPos.y + UnityEngine.Random.Range(-yDis, yDis));
                    // The target keeps the coin's own z so it moves only in x and y.
                    moneyGoTrans.GetComponent<MoneyGold_40000100>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));
                }
            }
        }

        /// <summary>
        /// Plays a water burst for effect type 0 or lightning otherwise at the fish's position,
        /// removed after 5 s; skipped when effects are off.
        /// </summary>
        private void PlaySplitAnimation(Fish_40000100 fishItem, int effectType)
        {
            if (GameSet.IsOpenEffect)
            {
                GameObject effectObj = null;
                if (effectType == 0)
                {
                    effectObj = Instantiate(Dic_Assets_Particle["Particle_Water"]) as GameObject;

                }
                else
                {
                    effectObj = Instantiate(Dic_Assets_Particle["Particle_Lighting"]) as GameObject;
                }

                effectObj.transform.parent = Parent_FirstUI;
                effectObj.transform.localScale = Vector3.one;
                effectObj.transform.position = fishItem.gameObject.transform.position;

                Destroy(effectObj, 5f);
            }
        }

        /// <summary>
        /// Spawns a pooled thunder line from source to target. Vector3.Angle is unsigned, so the
        /// sign comes from whether the target is higher. Example: source (0,0), target (100,-100)
        /// gives angle 45, negated to -45, and length 141 after truncation.
        /// </summary>
        private void PlayThunder(Vector3 sourceVect, Vector3 targetVect, int randInt, float effectTime)
        {
            if (!GameSet.IsOpenEffect)
            {
                return;
            }

            Vector3 tempVect = targetVect - sourceVect;
            Transform trans;
            if (randInt == 0)
            {
                trans = GamePoolManager_40000100.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000100.Instance.Trans_ThunderBlue);
            }
            else
            {
                trans = GamePoolManager_40000100.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000100.Instance.Trans_ThunderPink);
            }
            trans.localScale = Vector3.one;
            trans.localPosition = sourceVect;
            float angle = Vector3.Angle(tempVect, Vector3.right);
            float sss = targetVect.y > sourceVect.y ? angle : -angle;
            trans.localEulerAngles = new Vector3(0, 0, sss);
            EffectThunder_40000100 thunder = trans.GetComponent<EffectThunder_40000100>();

            thunder.StartEffect((int)(tempVect.magnitude), effectTime);
        }

        /// <summary>
        /// Runs 1 s after the slide ends. It puts the game in the FishZhen state and makes the new
        /// image the foreground. It then removes the freeze, the Ding effect and every fish, clears
        /// the special-fish lists, restarts music, reloads the fish XML, and frees unused assets.
        /// </summary>
        void InvokeChangeSceneEnd()
        {
            //切换场景后 对的数据重新归位

            m_GameManager.CurrentGameState = GameState.GameState_FishZhen;


            // Copying the new texture to the foreground keeps the view unchanged when the slider
            // value later goes back to 1.
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;

            BackgroundSlider.thumb.gameObject.SetActive(false);
            FishStopID = 0;
            FishStopTime = 0;

            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }

            var tempFishList = new List<Fish_40000100>(FishList);
            for (int i = 0; i < tempFishList.Count; i++)
            {
                DestroyFish(tempFishList[i], 0);
            }

            FishList.Clear();
            Fish_point.Clear();
            DeadRedFishList.Clear();

            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(m_GameManager.LoadFishXml());
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// Begins a scene change with background image imgIndex and plays the wave sound. The 4 s
        /// timer starts before the download finishes, and value is set to 1 only when the texture
        /// arrives, so the visible slide lasts whatever remains of those 4 s.
        /// </summary>
        public IEnumerator ChangeSence(int imgIndex)
        {
            ChangeSceneTime = 4;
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

        /// <summary>
        /// Swaps the background image directly without a slide. Only one download runs at a time; a
        /// call made while BGAssets is set returns without loading.
        /// </summary>
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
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


        public void CreateFish()
        {

        }

        /// <summary>
        /// Spawns rings of fish around a centre for a special trace. If the trigger fish is in
        /// DeadRedFishList it waits 21 ticks of 0.1 s (about 2.1 s) first. A RED_BOMB position in
        /// Fish_point replaces the server centre. Small kinds wait 1.2 s between rings, kinds 5 to
        /// 8 wait 1.5 s, and others 2 s.
        /// </summary>
        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            //查询红杀鱼是否已经死亡

            int round = circleFishRound;
            Fish_40000100 redFish = DeadRedFishList.Find(item => item.FishData.dwFishID == msg.dwFishID);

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

            float waitTime = 2f;

            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }

            for (int j = 0; j < Fish_point.Count; j++)
            {
                if (Fish_point[j].dwFishID == msg.dwFishID)
                {
                    Debug.LogError(" 查找到了这条百发百中的鱼！");
                    centerPoint = Fish_point[j].Fish_point;
                    Fish_point.Remove(Fish_point[j]);
                    break;
                }
            }

            FishPoint nextPoint = new FishPoint();

            nextPoint.MovePoint = centerPoint;
            nextPoint.MoveSpeed = (float)(msg.nSpead * 0.01);

            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (round != circleFishRound)
                {
                    yield break;
                }
                // A zero count is skipped so 360 is never divided by zero.
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;

                //暂时写死 开始方向为朝左的Vector3

                if (m_GameManager.CurrentGameState == GameState.GameState_FishZhen)
                {
                    // Float step: 12 fish give 30 degrees, and 7 give about 51.43.
                    float angle = (360f / msg.nFishCountEveryCircle);
                    for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        List<FishPoint> fishPointList = new List<FishPoint>();
                        fishPointList.Add(nextPoint);
                        float degAngle = angle * j * Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        // Rotates the left-pointing start vector by j times the step, so fish fan
                        // out around the circle.
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle,
                                beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);


                        // Each fish starts at the centre and heads to a point 10 units out along
                        // its own direction.
                        Vector3 newPoint = newDirect * 10f + centerPoint;

                        FishPoint nextNewPoint = new FishPoint();

                        nextNewPoint.MovePoint = newPoint;
                        nextNewPoint.MoveSpeed = (float)(msg.nSpead * 0.01);

                        fishPointList.Add(nextNewPoint);

                        var fishData = new CMD_S_FishTrace();

                        //特殊兼容 因为红杀鱼的群体鱼种 没有在Byte命令流中发送 所以在这里特殊处理下

                        fishData.dwFishID = (uint)(msg.dwStartFishID + i * msg.nFishCountEveryCircle + j);
                        if (fishData.dwFishID == msg.dwRedFishID)
                        {

                            fishData.btFishKind = (byte)FishConst.BUTTFISH_KIND_REDFISH;
                            fishData.FishKindGroup1 = msg.btFishKind;
                            fishData.FishKindGroup2 = (byte)FishConst.BUTTFISH_KIND_NONE;
                        }
                        else
                        {
                            fishData.btFishKind = msg.btFishKind;
                            fishData.FishKindGroup1 = (byte)FishConst.BUTTFISH_KIND_NONE;
                            fishData.FishKindGroup2 = (byte)FishConst.BUTTFISH_KIND_NONE;
                        }

                        fishData.nInitCount = 2;

                        CreateFish(fishData, fishPointList, depth, true, true);
                    }
                    yield return new WaitForSeconds(waitTime);
                }
            }

        }

        /// <summary>
        /// Spawns nFishCount fish of one kind in a line along a shared path of at least two points.
        /// Fish i gets an extra start point nFishDistance times i behind the first point, opposite
        /// the first leg. This makes the fish enter one after another. Example: distance 80 puts
        /// fish 2 at 160 units back.
        /// </summary>
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            Vector3 direction = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;

            for (uint i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = specialTrace.dwStartFishID + i;
                fishData.nInitCount = (short)pointsList.Count;

                var tempPointList = new List<FishPoint>(pointsList);
                if (i != 0)
                {

                    FishPoint fishPoint = new FishPoint();

                    fishPoint.MovePoint = direction * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
                    fishPoint.MoveSpeed = pointsList[0].MoveSpeed;

                    tempPointList.Insert(0, fishPoint);
                }
                CreateFish(fishData, tempPointList, depth, true, true);
            }


        }

        /// <summary>
        /// Depth by kind: small kinds and red fish get 48 or 49 (Range excludes 50), kinds 24 to 27
        /// get 20, 25, 30 and 35, red bombs 40, BIGBOMB 20 and all others 47.
        /// </summary>
        public int GetFishDepthByFishKind(int fishKind)
        {
            if (fishKind <= (int)FishConst.BUTTFISH_KIND_16 || fishKind == (int)FishConst.BUTTFISH_KIND_REDFISH)
            {
                return UnityEngine.Random.Range(48, 50);
            }
            else if (fishKind >= (int)FishConst.BUTTFISH_KIND_24 && fishKind <= (int)FishConst.BUTTFISH_KIND_27)
            {
                return 20 + (fishKind - 24) * 5;
            }
            else if (fishKind == (int)FishConst.BUTTFISH_KIND_RED_BOMB)
            {
                return 40;
            }
            else if (fishKind == (int)FishConst.BUTTFISH_KIND_BIGBOMB)
            {
                return 20;
            }
            else
            {
                return 47;
            }
        }

        /// <summary>
        /// Formation depth inverts the normal order as 60 minus the normal depth, e.g. kind 26
        /// gives 30 and small fish 11 or 12. BIGBOMB is fixed at 10.
        /// </summary>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            if (fishKind == (int)FishConst.BUTTFISH_KIND_BIGBOMB)
            {
                return 10;
            }
            return 60 - GetFishDepthByFishKind(fishKind);
        }

        /// <summary>
        /// Creates one fish from trace data at the first path point. It returns null during
        /// settlement, before config arrives, or when the kind's prefab is missing. Red fish use
        /// their companion kind's prefab. Composite kinds get companion fish in their slots, and
        /// the main body sits three depth steps below them. Fish added to FishList take part in hit
        /// handling and scene wipes.
        /// </summary>
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList)
        {
            if (fishData.btFishKind < 0 || fishData.btFishKind > Assets_Fish.Length - 1)
            {
                Debug.LogError("找不到鱼！");
                return null;
            }
            if (m_GameManager.CurrentGameState == GameState.GameState_Jiesuan)
            {
                return null;
            }

            if (!m_GameManager.HasReceiveConfigData)
            {
                return null;
            }

            GameObject fish;

            if (fishData.btFishKind != (byte)FishConst.BUTTFISH_KIND_REDFISH)
            {
                if (Assets_Fish[fishData.btFishKind] == null)
                {
                    Debug.LogError("找不到鱼！ btFishKind:" + fishData.btFishKind);
                    return null;
                }
                fish = Instantiate(Assets_Fish[fishData.btFishKind]) as GameObject;
            }
            else
            {
                if (Assets_Fish[fishData.FishKindGroup1] == null)
                {
                    Debug.LogError("找不到鱼！ FishKindGroup1:" + fishData.FishKindGroup1);
                    return null;
                }
                fish = Instantiate(Assets_Fish[fishData.FishKindGroup1]) as GameObject;
            }


            fish.transform.parent = Parent_Fish;
            fish.transform.localPosition = pointsList[0].MovePoint;
            fish.transform.localScale = Vector3.one;
            // Object names follow "Fish_" kind "_" ID, e.g. Fish_26_1015.
            fish.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID.ToString();

            Fish_40000100 fishItem = fish.GetComponent<Fish_40000100>();
            fishItem.FishPointList = pointsList;
            fishItem.FishData = fishData;

            bool isGroupFish = false;

            // Kinds 24 and 25 fill every GroupFish2s slot with the FishKindGroup1 kind.
            if (fishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_24 || fishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_25)
            {
                isGroupFish = true;
                fishItem.GroupFish2s = new GameObject[fishItem.Parent_GroupFish2s.Length];
                for (int i = 0; i < fishItem.Parent_GroupFish2s.Length; i++)
                {
                    fishItem.GroupFish2s[i] = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish2s[i], false, depth);
                }
            }

            // Kinds 26 and 27 use FishKindGroup1 for the centre fish and FishKindGroup2 for the
            // surrounding slots.
            if (fishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_26 || fishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_27)
            {
                isGroupFish = true;
                fishItem.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish1, false, depth);

                fishItem.GroupFish2s = new GameObject[fishItem.Parent_GroupFish2s.Length];
                for (int i = 0; i < fishItem.Parent_GroupFish2s.Length; i++)
                {
                    fishItem.GroupFish2s[i] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[i], false, depth);
                }
            }
            else if (fishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_REDFISH)
            {
                fishItem.SetRedFish();
                fishItem.GroupFishKind = fishData.FishKindGroup1;
            }
            if (fishData.btFishKind == (byte)FishConst.BUTTFISH_KIND_RED_BOMB)
            {
                isGroupFish = true;
                fishItem.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish1, true, depth);
            }
            if (!isGroupFish)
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
            if (isAddToFishList)
            {
                FishList.Add(fishItem);
            }
            return fish;
        }

        /// <summary>
        /// Builds a companion fish inside a composite fish's slot. Red kind and out-of-range kinds
        /// are refused. Its collider and component are turned off so only the parent is hit and
        /// moves it; PlayDeadAnimation briefly re-enables it for depth changes.
        /// </summary>
        private GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
        {
            if (groupKind < 0 || groupKind > Assets_Fish.Length - 1 || groupKind == (byte)FishConst.BUTTFISH_KIND_REDFISH)
            {
                Debug.LogError("创建组合鱼中的副鱼出错！");
                return null;
            }
            if (Assets_Fish[groupKind] == null)
            {
                Debug.LogError("找不到鱼！");
                return null;
            }
            var fish = Instantiate(Assets_Fish[groupKind]) as GameObject;

            fish.transform.parent = parentTrans;
            fish.transform.localPosition = Vector3.zero;
            fish.transform.localEulerAngles = Vector3.zero;
            fish.collider.enabled = false;
            Fish_40000100 fishItem = fish.GetComponent<Fish_40000100>();
            fishItem.SetFishDepth(depth);
            fishItem.GroupFishKind = groupKind;
            fishItem.SetGroupFishScale();

            if (isRed)
            {
                fishItem.SetRedFish();
            }
            fishItem.enabled = false;
            return fish;
        }

        private void OnToggleQuanPing()
        {

        }

        private void OnBtnChat()
        {
        }

        /// <summary>
        /// Each toggle shows exactly one of its two buttons and sets the flag; SetIsJiaSu and
        /// SetIsLock below follow the same pattern.
        /// </summary>
        private void SetIsAutoShot(bool isSetAutoShot)
        {
            if (isSetAutoShot)
            {
                UIBtn_AutoShot.gameObject.SetActive(false);
                UIBtn_CancelAutoShot.gameObject.SetActive(true);
                IsAutoShot = true;
            }
            else
            {
                UIBtn_AutoShot.gameObject.SetActive(true);
                UIBtn_CancelAutoShot.gameObject.SetActive(false);
                IsAutoShot = false;
            }
        }

        private void SetIsJiaSu(bool isSetJiaSu)
        {
            if (isSetJiaSu)
            {
                UIBtn_JiaSu.gameObject.SetActive(false);
                UIBtn_CancelJiaSu.gameObject.SetActive(true);
                IsJiaSuShot = true;
            }
            else
            {
                UIBtn_JiaSu.gameObject.SetActive(true);
                UIBtn_CancelJiaSu.gameObject.SetActive(false);
                IsJiaSuShot = false;
            }
        }

        private void SetIsLock(bool isSetLock)
        {
            if (isSetLock)
            {
                UIBtn_Lock.gameObject.SetActive(false);
                UIBtn_CancelLock.gameObject.SetActive(true);
                IsCanLockFish = true;
            }
            else
            {
                UIBtn_Lock.gameObject.SetActive(true);
                UIBtn_CancelLock.gameObject.SetActive(false);
                IsCanLockFish = false;
            }
        }

        private void OnBtnAutoShot()
        {
            SetIsAutoShot(true);
        }

        private void OnBtnCancelAutoShot()
        {
            SetIsAutoShot(false);
        }

        /// <summary>
        /// Asks for confirmation through the game manager's message box and quits only when it is
        /// accepted.
        /// </summary>
        private void OnBtnGameExit()
        {
            m_GameManager.ShowBoxMsg("确定要退出游戏吗？", () =>
            {
                m_GameManager.GameBase_QuitGame();
            }, false);
        }

        private void OnBtnJiaSu()
        {
            SetIsJiaSu(true);
        }

        private void OnBtnCancelJiaSu()
        {
            SetIsJiaSu(false);
        }

        private void OnBtnLock()
        {
            SetIsLock(true);
        }

        private void OnBtnCancelLock()
        {
            SetIsLock(false);
        }

        /// <summary>
        /// Replaces any open panel with the shop prefab and stops auto-shoot so shots do not keep
        /// firing behind it.
        /// </summary>
        private void OnBtnGameShop()
        {

            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(CommonManager.LoadMainGameObject(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Hall/Hall_Shop.u3d", Parent_SecondUI));

            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }

        }

        /// <summary>
        /// Toggles the settlement panel: closes it if open, otherwise replaces any other panel and
        /// loads it.
        /// </summary>
        public void OnBtnJieSuan()
        {
            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }

                StartCoroutine(CreateJieSuan());
            }
        }

        /// <summary>
        /// Loads the settlement panel, stops auto-shoot and then asks the server for settlement
        /// data, so the panel exists before the data arrives.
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

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement>();

            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            assets.assetBundle.Unload(false);

            Debug.Log("请求结算信息 time:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            m_GameManager.SendGameData(180, 268435459);
        }

        /// <summary>
        /// Toggles the settings panel the same way as the settlement panel.
        /// </summary>
        private void OnBtnGameSet()
        {
            if (UI_GameSet != null)
            {
                UI_GameSet.OnClosePress();
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }

                StartCoroutine(CreateGameSet());
            }
        }



        IEnumerator CreateGameSet()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Set.u3d"));
            yield return assets;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet>();
            assets.assetBundle.Unload(false);
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
        }

        /// <summary>
        /// Toggles the help panel the same way as the settlement panel.
        /// </summary>
        public void OnBtnBeiLV()
        {

            if (UI_Help != null)
            {
                UI_Help.OnBtnClosePress();
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }

                StartCoroutine(CreateGameHelp());
            }
        }

        IEnumerator CreateGameHelp()
        {


            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Help.u3d"));
            yield return assets;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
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

        /// <summary>
        /// Opens the PaoDian panel with the manager's config and user data, only when it is hidden.
        /// </summary>
        void OnBtnPaoDianPress()
        {
            if (!UI_PaoDian.gameObject.activeInHierarchy)
            {
                UI_PaoDian.gameObject.SetActive(true);
                UI_PaoDian.ShowInfo(m_GameManager.PaoDian_Config, m_GameManager.PaoDian_UserData);
            }
        }

        /// <summary>
        /// Shows one queued ZouMaDeng message every 10 s, calling itself again through Invoke.
        /// Entries with game ID 0 are dropped and the next is checked in the same call. A parse
        /// error is logged and that message is still removed. An empty queue hides the bar.
        /// </summary>
        public void InvokeMaqMsg()
        {
            if (HallManager.MaqMsgList.Count > 0)
            {
                MSG_MAQ_MSG td_MSG_MAQ_MSG = HallManager.MaqMsgList[0];
                if (td_MSG_MAQ_MSG.iGameID == 0)
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg(); //这一轮的跑马灯消息已经读取过
                    return;
                }
                try
                {
                    string str = CommonManager.ByteArrayToString(td_MSG_MAQ_MSG.szMsgContent);
                    int idx = 0;
                    string messageStr = "";
                    while (true)
                    {
                        // Each "<|" marker has a colour rank in the next character; text before it
                        // is wrapped in that colour and "[-]". The five characters from the marker
                        // are skipped. Example: "ab<|2xxcd<|0yy" gives colour 2 around "ab" and
                        // colour 0 around "cd". Out-of-range ranks use white.
                        var pos = str.IndexOf("<|", idx);
                        if (pos < 0)
                        {
                            break;
                        }
                        var strRank = int.Parse(str.Substring(pos + 2, 1));
                        var strPos = "";
                        if (0 <= strRank && strRank < HallManager.MaqColors.Length)
                        {
                            strPos = HallManager.MaqColors[strRank];
                        }
                        else
                        {
                            strPos = "[ffffff]";
                        }

                        var tmpStr = str.Substring(idx, pos - idx);
                        messageStr = messageStr + strPos + tmpStr + "[-]";
                        idx = pos + 5;
                    }
                    // A message with no markers is shown unchanged.
                    if (string.IsNullOrEmpty(messageStr))
                    {
                        messageStr = str;
                    }

                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = messageStr;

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

            Invoke("InvokeMaqMsg", 10);
        }


        void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;

            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }

        /// <summary>
        /// Flips the right bar and then the left bar, so one click moves both.
        /// </summary>
        void ClickRightRetractBtn()
        {
            is_retract_right_btn = !is_retract_right_btn;

            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }
        /// <summary>
        /// The parent's first TweenPosition plays when retracting and the second when expanding.
        /// The button's rotation and position tweens follow is_retract_right_btn.
        /// </summary>
        void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {

            TweenPosition[] _position = _parent.GetComponents<TweenPosition>();

            if (_is_retract)
            {
                _position[0].ResetToBeginning();
                _position[0].Play();
            }
            else
            {
                _position[1].ResetToBeginning();
                _position[1].Play();
            }
            if (_btn == null)
            {
                return;
            }

            TweenRotation rotation = _btn.GetComponent<TweenRotation>();
            TweenPosition position = _btn.GetComponent<TweenPosition>();
            if (is_retract_right_btn)
            {
                if (rotation != null)
                    rotation.Play();
                if (position != null)
                    position.Play();
            }
            else
            {
                if (rotation != null)
                    rotation.PlayReverse();
                if (position != null)
                    position.PlayReverse();
            }
        }

        /// <summary>
        /// Runs last in Start: hooks touch gestures, shows the newbie guide if needed and loads
        /// combo sounds.
        /// </summary>
        void OptimizeInit()
        {
            EventRegister(true);
            ShowNewbieGuide();
            StartCoroutine(LoadDoubleHitAudioCilp());
        }

        /// <summary>
        /// Adds the FishInputManager on first use; passing false unhooks the same handlers, which
        /// OnDestroy does.
        /// </summary>
        void EventRegister(bool _register)
        {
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

        /// <summary>
        /// Does nothing until OptimizeInit has created the input manager; it needs MyPlayerGroup
        /// set and a "Button_Colliders" child beside Parent_GameUI.
        /// </summary>
        public void InitInputManager()
        {
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.FindChild("Button_Colliders").gameObject);
            }
        }

        /// <summary>
        /// A left swipe lowers the cannon level and a right swipe raises it, with the wrap-around
        /// of ChangeGunLevel.
        /// </summary>
        void MoveMouseChangePao(bool _is_left)
        {
            if (MyPlayerGroup == null)
            {
                return;
            }
            if (_is_left)
            {
                ChangeGunLevel(false);
            }
            else
            {
                ChangeGunLevel(true);
            }
        }

        void TouchLongTime()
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

        /// <summary>
        /// While a fish is locked, the speed toggle only reacts in a frame where a bullet was just
        /// sent.
        /// </summary>
        void TouchFast(bool _is_fast)
        {
            if (MyPlayerGroup.FollowTargetFish != null && !is_shot_bullet)
            {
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

        /// <summary>
        /// Toggles only when the swipe matches the current state, e.g. with the bars retracted a
        /// swipe reporting true expands them.
        /// </summary>
        void TouchRetractMove(bool _is_left)
        {
            if (is_retract_right_btn == _is_left)
            {
                ClickRightRetractBtn();
            }
        }
        public void SetIsPressMouse(bool _is_press)
        {
            IsPressMouse = _is_press;
        }

        /// <summary>
        /// Shows the guide once per room: the PlayerPrefs key is the room's name ID plus
        /// "_NewGuide", 0 by default, and HideNewbieGuide stores 1.
        /// </summary>
        void ShowNewbieGuide()
        {
            int has_guide = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (has_guide == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        IEnumerator CreateNewbieGuide()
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

        void HideNewbieGuide(GameObject _go)
        {
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }

        /// <summary>
        /// Plays a combo sound at counts 2, 6 and 10, using clip 8 for 10, on the first idle
        /// KillAudio source; if all are busy it stays silent. The count always goes on to the seat.
        /// </summary>
        public void DoubleHit(int _count)
        {
            if (_count == 2 || _count == 6 || _count == 10)
            {
                AudioClip _clip = (_count > 8) ? double_hit_clip_dic[8] : double_hit_clip_dic[_count];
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
            MyPlayerGroup.DoubleHit(_count);
        }

        /// <summary>
        /// Collects up to four KillAudio sources under "AudioManger", then loads kill2 to kill8 one
        /// bundle at a time into the clip table keyed by that number.
        /// </summary>
        IEnumerator LoadDoubleHitAudioCilp()
        {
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
                WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/kill" + i + ".u3d"));
                yield return assets;
                AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
                double_hit_clip_dic.Add(i, audioClip);
                assets.assetBundle.Unload(false);
            }
        }

        public GameObject GetParticleByName(string _name)
        {
            if (Dic_Assets_Particle.ContainsKey(_name))
            {
                return Dic_Assets_Particle[_name] as GameObject;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Shows a message on the existing box, or downloads the box first; messages sent during
        /// that download are dropped.
        /// </summary>
        public void ShowBoxMsg(string msg)
        {
            if (UI_ShowBox == null)
            {
                StartCoroutine(CreateShowBox(msg));
            }
            else
            {
                UI_ShowBox.ShowBoxMsg(msg, () => { });
            }


        }

        IEnumerator CreateShowBox(string msg)
        {
            if (is_loading_show_box)
            {
                yield break;

            }
            is_loading_show_box = true;

            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowMsgBox.u3d"));
            yield return assets;

            // The box also becomes CurrentBoxObj, so opening another panel destroys it.
            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            NGUITools.SetLayer(CurrentBoxObj, LayerMask.NameToLayer("Ngui"));
            assets.assetBundle.Unload(false);
            UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox>();

            UI_ShowBox.ShowBoxMsg(msg, () => { });
            is_loading_show_box = false;

        }



        void OnDestroy()
        {
            EventRegister(false);
            myInstance = null;
        }

        /// <summary>
        /// Falls back to a scene search when the cache is empty, which happens before first use and
        /// after OnDestroy.
        /// </summary>
        public static GameUIManager_40000100 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000100)) as GameUIManager_40000100;
                }
                return myInstance;
            }
        }

        /// <summary>
        /// Links a killed RED_BOMB fish ID to its last local position for CreateCircleFish.
        /// </summary>
        public struct BaiFaBaiZhong
        {
            public uint dwFishID;
            public Vector3 Fish_point;
        }
    }

}
