/*
 * Runs the client side of a six-seat fish-shooting table. Awake builds the seats, and Start
 * launches coroutines that load fish prefabs, sounds, UI panels and particles from asset bundles.
 * Only when that loading ends does it tell GameManager_40000114 to start listening for data. Each
 * frame, Update turns keyboard, mouse and touch input into aiming, firing, cannon-level changes
 * and fish locks, sending shoot and lock messages through the game manager while it counts down
 * the scene-change, freeze and idle timers. Server hit results enter HandleHitFish, which picks a
 * death treatment by fish kind and collects MoneyPoint entries through PlayDeadAnimation. It then
 * starts coroutines that spawn coins, energy-gun icons and reward effects after the death delay.
 * Fish are built by CreateFish, tracked in FishList and removed by DestroyFish, which also
 * releases the local lock on a fish that goes away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;

namespace Game_40000114
{
    public class GameUIManager_40000114 : MonoBehaviour
    {
        /// <summary>
        /// Live fish on screen. CreateFish adds a fish only when asked to, and DestroyFish removes
        /// it. Hit handling, key locking and eat broadcasts all search this list by fish ID.
        /// </summary>
        public List<Fish_40000114> FishList = new List<Fish_40000114>();		//鱼列表
        /// <summary>
        /// Keyed by fish ID. LiKuiEatFish reads it to update a fish's label, and DestroyFish drops
        /// the entry of any fish it removes.
        /// </summary>
        private Dictionary<UInt32,Fish_40000114> _liKuiFishDic = new Dictionary<UInt32, Fish_40000114>();
        
        /// <summary>
        /// Awake instantiates this prefab three times for seats 3 to 5 and turns each copy 180
        /// degrees.
        /// </summary>
        public GameObject Pre_PlayerGroup_Up;							//座位预制件	
        /// <summary>
        /// Awake instantiates this prefab three times for seats 0 to 2, with no rotation.
        /// </summary>
        public GameObject Pre_PlayerGroup_Down;							//座位预制件	
        public GameObject Obj_YuZhenNote;								//鱼阵下注提醒
        public GameObject Obj_ExitNote;									//退出超时提醒
        public GameObject Obj_SceneWave;								//场景波浪
        public GameObject Obj_ZouMaDeng;								//走马灯
        public UILabel UILbl_ExitTime;									//超时退出时间
        public UILabel UILbl_ZouMaDeng;									//走马灯内容
        public UIButton UIBtn_AutoShot;									//自动开炮
        public UIButton UIBtn_CancelAutoShot;							//取消自动开炮
        public UIButton UIBtn_LoackFish;								//锁定鱼探
        public UIButton UIBtn_CancelLockFish;							//取消锁定鱼探
        public UIButton UIBtn_Speed;									//加速
        public UIButton UIBtn_CancelSpeed;								//取消加速
        public UIButton UIBtn_beilv;									//倍率
        public UIButton UIBtn_JieSuan;									//结算
        public UIButton UIBtn_GameSet;									//设置
        public UIButton UIBtn_Help;										//帮助
        public AudioSource Audio_GameBG;								//游戏背景音乐
        public AudioSource Audio_HitAudio;								//击中鱼币音效
        public AudioSource Audio_ShotAudio;								//射击音效
        public AudioSource Audio_BigEffect;								//财神降临音效
        public AudioSource Audio_Wave;									//切换场景波浪
        public AudioSource Audio_Gun;									//切换炮台音效
        /// <summary>
        /// Pool of sources for death sounds. GetFishAudioPathByFishKind plays on the first idle one
        /// and skips the sound when all are busy.
        /// </summary>
        public AudioSource[] Audio_DeadFishs;							//鱼死亡音效
        [HideInInspector]
        public Texture  Texture_AimBlue;								//蓝白圆圈
        [HideInInspector]
        public Texture  Texture_AimGreen;								//绿色圆圈
        public UIToggle UIToggle_QuanPing;								//全屏横版
        public UIPlayerGroup_40000114[] PlayerGroups;						//所有座位

        public Transform Parent_GameUI;									//游戏界面围住
        public Transform Parent_FirstUI;								//一级UI模组
        public Transform Parent_SecondUI;								//二级UI模组
        public Transform Parent_Fish;									//鱼阵围住
        /// <summary>
        /// Indexed directly by fish kind. InitAsset fills slots 1 to 29, so slot 0 and slots 30 and
        /// 31 stay null. Instantiating a null slot throws, which CreateFish catches before
        /// returning null.
        /// </summary>
        private UnityEngine.Object[] FishAssets = new UnityEngine.Object[32];//所有鱼预制件
        public Transform Trans_WaterWave;								//水纹
        public UISlider BackgroundSlider;								//背景
        public UILabel UILbl_RoomName;									//房间名称
        /// <summary>
        /// Seconds left in the scene-change sweep. ChangeSence sets it to 4 and Update counts it
        /// down.
        /// </summary>
        private float ChangeSceneTime;									//换场景时间
        /// <summary>
        /// Firing cooldown. IsPlayShotGun sets it to 0.095, 0.17 or 2 seconds, Update counts it
        /// down, and no shot leaves until it reaches zero.
        /// </summary>
        private float ShotGunIntervalTime;								//射击时间间隔
        [HideInInspector]
        public float FishStopTime;										//雷达冰冻鱼时间
        [HideInInspector]
        public uint FishStopID;											//是否是发射雷达鱼ID
        [HideInInspector]
        public UIPlayerGroup_40000114 MyPlayerGroup;						//自己所在座位类
        [HideInInspector]
        public bool IsLock = true;										//锁定标识
        public float TurnGunRate = 3f;									//鱼餐炮转动速度
        private Vector3 MouseDiretion;									//设置鼠标方向
        public Camera UICamera;
        public Camera FishCamera;
        /// <summary>
        /// Set only through SetIsAutoShot. Update ORs it into IsShotAction, so auto-fire counts as
        /// activity for the idle timer.
        /// </summary>
        public bool IsAutoShot;											//是否自动射击
        public bool IsShotAction;										//射击动作
        public CameraShake ShakeControl;								//摄像机抖动
        [HideInInspector]
        public UISettlement_40000114 UI_Settlement;						//结算界面
        [HideInInspector]
        public GameObject UI_Chat;										//聊天UI			
        [HideInInspector]
        public UIGameSet_40000114 UI_GameSet;								//游戏设置界面
        [HideInInspector]
        public UIHelp_40000114 UI_Help;									//游戏帮助界面
        public UIHelp_40000114 UI_Beilv;								//倍率说明界面
        /// <summary>
        /// One shared slot for whichever secondary panel (settlement, settings, rates, help,
        /// message box) was opened last. Opening another panel through the button handlers destroys
        /// what is held here first.
        /// </summary>
        private GameObject CurrentBoxObj;
        [HideInInspector]
        public bool IsYuZhenNote;										//鱼阵提示
        [HideInInspector]
        public bool IsPressMouse;										//鼠标按下
        /// <summary>
        /// Starts at -1 so the first random draw in PlayBackgroundMusic always counts as new.
        /// </summary>
        private int OldBGAudioIndex = -1;								//随机背景音乐，但避免重复出现
        [HideInInspector]
        public bool IsCanShoop;											//是否允许开炮
        /// <summary>
        /// Seconds since the last shot action. Reaching the configured tip time brings up the exit
        /// warning.
        /// </summary>
        private float ShotTimeOut;										//射击超时时间
        /// <summary>
        /// Seconds the exit warning has been showing. When it reaches the configured exit time, the
        /// game quits.
        /// </summary>
        private float ExitTimeOut;										//超时退出时间
        private GameObject Obj_DingEffect;
        /// <summary>
        /// ID of the fish last locked with W or Up. The next press looks for a candidate with a
        /// larger ID, which makes repeated presses cycle.
        /// </summary>
        private uint BigFishID;
        private uint RedFishID;
        private Vector3 OldMouseVect;
        private Vector3 NewMouseVect;
        private bool IsJiaSuShot;
        private UIShowBox_40000114 UI_ShowBox;
        public int curBgIndex;

        /// <summary>
        /// CreateCircleFish waits briefly while the formation's fish ID is listed here.
        /// InvokeChangeSceneEnd clears the list.
        /// </summary>
        private List<Fish_40000114> DeadRedFishList = new List<Fish_40000114>();	//获得红色鱼死亡后再创建鱼

        public bool IsCanLockFish = true;								//是否可以选鱼炮（默认不可选）

        /// <summary>
        /// Current depth handed out by GetFishLayer. It stays between 30 and 2000.
        /// </summary>
        private int FishLayer = 30;										//控制鱼的深度层

        /// <summary>
        /// Cache of death clips keyed by bundle name, so each clip is downloaded once.
        /// </summary>
        private Dictionary<string, AudioClip> FishAudio = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Cache of background textures keyed by image index, filled by ChangeSence.
        /// </summary>
        private Dictionary<int, Texture> BgTexture = new Dictionary<int, Texture>();

        /// <summary>
        /// Every read changes state. The getter adds 5 and returns the new value, so reads from 30
        /// give 35, 40, and so on up to 2000. The read that finds 2000 resets to 30 and returns 30.
        /// Each new fish therefore draws over the previous one until the cycle wraps.
        /// </summary>
        public int GetFishLayer				
        {
            get
            {
                if (FishLayer >= 2000)
                {
                    FishLayer = 30;
                }
                else
                {
                    FishLayer += 5;
                }
                return FishLayer;
            }
        }

        /// <summary>
        /// Speed holds the screen's aspect relative to 1440x900, with y fixed at 1. At 1440x900 it
        /// is (1, 1, 0). At 1920x1080 the normalized vector (1.333, 1.2) gives (1.111, 1, 0).
        /// </summary>
        private void Awake()
        {
            Speed = new Vector3((float)Screen.width / 1440f, (float)Screen.height / 900f, 0f).normalized;
            Speed = new Vector3(Speed.x / Speed.y, 1f, 0f);
            // The array always has six seats, and each seat's index doubles as its Direction. Init
            // runs before Direction is assigned.
            PlayerGroups = new UIPlayerGroup_40000114[6];
            for (int i = 0; i < 3; i++)
            {
                float x = 0f;
                if (i == 0)
                {
                    x = -396f;
                }
                else if (i == 1)
                {
                    x = -10f;
                }
                else if (i == 2)
                {
                    x = 365f;
                }
                var  o = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                o.transform.parent = Parent_GameUI;
                o.transform.localPosition = new Vector3(x, 0f, 0f);
                o.transform.localScale = Vector3.one;
                o.transform.localEulerAngles = Vector3.zero;
                o.name = "Player_" + i;
                PlayerGroups[i] = o.GetComponent<UIPlayerGroup_40000114>();
                PlayerGroups[i].Init(i);
                PlayerGroups[i].Direction = i;
            }
            // The upper row counts down, so seat 3 sits at x=365, seat 4 at -10 and seat 5 at
            // -396. Seats 0 to 2 run in the opposite order, from -396 to 365.
            for (int j = 2; j >= 0; j--)
            {
                float x = 0f;
                if (j == 0)
                {
                    x = 365f;
                }
                else if (j == 1)
                {
                    x = -10f;
                }
                else if (j == 2)
                {
                    x = -396f;
                }
                var  o = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                o.transform.parent = Parent_GameUI;
                o.transform.localPosition = new Vector3(x, 0f, 0f);
                o.transform.localScale = Vector3.one;
                // Turning the upper seats 180 degrees makes their guns point down into the play
                // field. Other code tests direction > 2 or direction >= 3 to mirror y for these
                // seats.
                o.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                o.name = "Player_" + (j + 3);
                PlayerGroups[j + 3] = o.GetComponent<UIPlayerGroup_40000114>();
                PlayerGroups[j + 3].Init(j + 3);
                PlayerGroups[j + 3].Direction = j + 3;
            }
        }

        /// <summary>
        /// Putting the lock buttons into their default state comes first. InitEvent then wires the
        /// buttons, and the bundle coroutines start without blocking this frame.
        /// </summary>
        private void Start()
        {
            OnBtnLockFish_ok();
            InitEvent();
            // Fish never collide with other fish and bullets never collide with other bullets;
            // only the mixed collisions stay on.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));
            Obj_ZouMaDeng.SetActive(false);
            BackgroundSlider.thumb.gameObject.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);
            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(InitAsset());
            GamePoolManager_40000114.Instance.InitAsset();
            GamePoolManager_40000114.Instance.InitBulletPool();
            GamePoolManager_40000114.Instance.InitNetPool();
            GamePoolManager_40000114.Instance.InitMoneyGoldPool();
            GamePoolManager_40000114.Instance.InitMoneyNumPool();

            //游戏预加载写这里
            OptimizeInit();
        }

        /// <summary>
        /// 随机播放背景音乐（加载方式采用AssetBundle）
        /// </summary>
        public IEnumerator PlayBackgroundMusic()
        {
            // Tries up to five times to draw a track index (0, 1 or 2) that differs from the last
            // one. If all five draws repeat it, the previous track plays again.
            for (var i = 0; i < 5; i++)
            {
                var index = UnityEngine.Random.Range(0, 3);  //设置背景音乐数量为3
                if (index != OldBGAudioIndex)
                {
                    OldBGAudioIndex = index;
                    break;
                }
            }

            var Dataname = "BG" + OldBGAudioIndex;    //随机一个背景名字
            // Bundle paths are resolved per game ID of the current room, as in every other
            // download in this class.
            var assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/" + Dataname + ".u3d"));
            yield return assets;
            var audioClip = assets.assetBundle.Load(Dataname) as AudioClip;                 //通过assetBundle加载模块
            Audio_GameBG.clip = audioClip;
            Audio_GameBG.volume = GameSet.BGMusicVolume;
            Audio_GameBG.Play();
            // Unload(false) frees the bundle but keeps the loaded clip alive, so playback
            // continues.
            assets.assetBundle.Unload(false);

        }

        /// <summary>
        /// 加载游戏资源
        /// </summary>
        private IEnumerator InitAsset()
        {

            Debug.Log("开始初始化鱼 111111");
            var gameId = NetWServer.Instance.CurrentRoomInfo.uNameID;
            WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/FishA.u3d"));
            yield return aa;
            AssetBundle bundle = aa.assetBundle;
            for (var i = 1; i <= 15; i++)
            {
                FishAssets[i] = bundle.Load("Fish_" + string.Format("{0:D2}", i));
            }
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/FishB.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            for (var i = 16; i <= 25; i++)
            {
                FishAssets[i] = bundle.Load("Fish_" + i);
            }
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/FishC.u3d"));
            yield return aa;

            bundle = aa.assetBundle;
            for (var i = 26; i <= 29; i++)
            {
                FishAssets[i] = bundle.Load("Fish_" + i);
            }
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Audio/Game/HitCoin.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            AudioClip_HitCoin = bundle.Load("HitCoin") as AudioClip;
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Audio/Game/Shot.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            AudioClip_Shot = bundle.Load("Shot") as AudioClip;
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Audio/Game/Shot2.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            AudioClip_Shot2 = bundle.Load("Shot2") as AudioClip;
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/NGUI/JS_Group.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            JS_GroupObject = bundle.Load("JS_Group");
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/NGUI/GameSet_Group.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            GameSet_GroupObject = bundle.Load("GameSet_Group");
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, @"/Prefab/NGUI/FishBase_Group.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            FishBase_GroupObject = bundle.Load("FishBase_Group");
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/NGUI/ShowBox_Group.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            ShowBox_GroupObject = bundle.Load("ShowBox_Group");
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Audio/Game/Gun.u3d"));
            yield return aa;
            bundle = aa.assetBundle;
            // This clip fills the audioClip field used by the gun-change click in
            // PlayerChangGunCodeAudio.
            audioClip = bundle.Load("Gun") as AudioClip;
            bundle.Unload(false);
            aa = new WWW(CommonManager.GetAssetBundleFilePath(gameId, true, "/Prefab/Particles.u3d"));
            yield return aa;
            // The particle bundle stays loaded because GetParticleByName loads prefabs from it on
            // demand. DestroyParticleAB unloads it when this object is destroyed.
            _particleAB = aa.assetBundle;
            
            // The game manager is told to start listening for data only once every earlier
            // download has finished. Fish messages therefore arrive after FishAssets is filled.
            GameManager_40000114.Instance.GameBase_StartListenData();
        }

        private void InitEvent()
        {
            // Each pair of state buttons is cross-wired: the visible button shows the current
            // state, and clicking it switches to the opposite one. SetIsAutoShot(true) shows
            // UIBtn_AutoShot, and clicking that button calls OnBtnCancelAutoShot. The lock and
            // speed pairs work the same way.
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            if(UIBtn_Help)
                EventDelegate.Set(UIBtn_Help.onClick, OnBtnHelp);
            if (UIToggle_QuanPing)
                EventDelegate.Set(UIToggle_QuanPing.onChange, OnToggleQuanPing);
            EventDelegate.Set(UIBtn_LoackFish.onClick, OnBtnCanSelLockFish);
            EventDelegate.Set(UIBtn_CancelLockFish.onClick, OnBtnLockFish_ok);
            EventDelegate.Set(UIBtn_Speed.onClick, OnBtnCancelSpeed);
            EventDelegate.Set(UIBtn_CancelSpeed.onClick, OnBtnSpeed);
            EventDelegate.Set(UIBtn_beilv.onClick, OnBtnBeilv);

            // The right panel button also toggles the left panel through ClickRightRetractBtn, so
            // the left panel has no click binding of its own.
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
        }

        void Update()
        {
            // Cleared every frame. IsPlayShotGun sets it when a shot is sent, and TouchFast reads
            // it to tell whether a shot left this frame.
            is_shot_bullet = false;
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                // The slider drops 0.25 per second, so the value of 1 set in ChangeSence reaches 0
                // exactly as the 4-second timer ends.
                BackgroundSlider.value -= 0.25f * Time.deltaTime;
                m_GameManager.CreateYuZhenFishAhead();
                if (ChangeSceneTime <= 0)
                {
                    // When the sweep ends, the thumb tween plays and a further 1-second end phase
                    // starts. Formation fish keep being pre-created during both phases.
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
                    _isChangeEndStart = true;
                    _changeSceneEndTime = 1f;
                }
            }
            
            if (_isChangeEndStart)
            {
                _changeSceneEndTime -= Time.deltaTime;
                m_GameManager.CreateYuZhenFishAhead();
                if (_changeSceneEndTime <= 0)
                {
                    _isChangeEndStart = false;
                    // The scene switch finishes only after the full 4 + 1 seconds.
                    InvokeChangeSceneEnd();
                }
            }
            

            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }

            // SetIsPressMouse sets the pressed flag. Releasing either the left or the right button
            // clears it here.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                IsPressMouse = false;
            }
            // The game manager's PaoDianLeftTime is counted down here, not in the manager itself.
            if (m_GameManager.PaoDianLeftTime > 0)
            {
                m_GameManager.PaoDianLeftTime -= Time.deltaTime;
            }
            if (ShotGunIntervalTime > 0)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }

            // No input or idle handling runs until a seat belongs to this player and the server
            // configuration has arrived.
            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                //退出按钮
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape releases any lock before toggling the settlement panel.
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }
                    OnBtnJieSuan();
                }

                //按键选锁定鱼
                if (m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && UI_Chat == null)
                {
                    // W or Up locks a hittable, visible fish of kinds 17 to 29. The first
                    // candidate in FishList order whose ID is greater than BigFishID wins; with
                    // none, the first candidate is used. With candidate IDs 12, 30 and 7 in list
                    // order and BigFishID 12, the press locks 30. The next press finds nothing
                    // above 30 and locks 12.
                    if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        var tmpList = new List<Fish_40000114>();
                        for (var i = 0; i < FishList.Count; i++)
                        {
                            if (FishList[i].IsCanHit && FishList[i].IsCanSeen && FishList[i].FishData.btFishKind >= 17 && FishList[i].FishData.btFishKind <= 29)
                            {
                                tmpList.Add(FishList[i]);
                            }
                        }
                        var Exit_Tag = false;
                        for (var j = 0; j < tmpList.Count; j++)
                        {
                            if (tmpList[j].FishData.dwFishID > BigFishID)
                            {
                                Exit_Tag = true;
                                BigFishID = tmpList[j].FishData.dwFishID;
                                Send_LockFish(true, tmpList[j].FishData.dwFishID, tmpList[j]);
                                break;
                            }
                        }
                        if (Exit_Tag == false && tmpList.Count > 0)
                        {
                            BigFishID = tmpList[0].FishData.dwFishID;
                            Send_LockFish(true, tmpList[0].FishData.dwFishID, tmpList[0]);
                        }
                    }
                }

                //松开选鱼键时取消锁定
                if (UI_Chat == null)
                {
                    // Releasing any of the selection keys drops the lock, so a key lock lasts only
                    // while the key is held.
                    if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                    {
                        if (MyPlayerGroup.FollowTargetFish != null)
                        {
                            Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                        }
                    }
                }

                //空格键射击或按下鼠标左键射击
                IsShotAction = UI_Chat == null && Input.GetKey(KeyCode.Space) || IsPressMouse || IsAutoShot;

                //超时退出游戏
                ShotTimeOut += Time.deltaTime;
                // IsShotAction, set just above, groups as (no chat and Space) or mouse pressed or
                // auto-shot. An open chat panel therefore blocks only Space. Any shot action
                // zeroes both idle timers and hides the exit warning if it is showing.
                if (IsShotAction)
                {
                    ShotTimeOut = 0;
                    if (ExitTimeOut > 0)
                    {
                        Obj_ExitNote.SetActive(false);
                    }
                    ExitTimeOut = 0;
                }
                // The check on ExitTimeOut turns the warning on once per idle spell. Remaining
                // time is the configured exit time minus the whole seconds shown. With
                // iClientExitTimes 10 and 3.4 seconds shown, the label reads 7. At 0 the game
                // quits, and the return skips the rest of the frame.
                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    if (ExitTimeOut <= 0)
                    {
                        ExitTimeOut = 0;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;
                    int TmpLeftTime = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (TmpLeftTime <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        return;
                    }
                    UILbl_ExitTime.text = TmpLeftTime.ToString();
                }

                // Aiming runs every frame before firing, so a shot uses this frame's gun angle.
                RotationGun();
                if (IsShotAction)
                {
                    IsPlayShotGun();
                }

                if (UI_Chat == null)
                {
                    //鼠标滚轮换炮台
                    if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))
                    {
                        // Scroll down, comma, minus or PageDown passes true, which lowers the
                        // cannon level. The opposite inputs raise it. Both directions wrap around.
                        ChangGunCode(true);
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))
                    {
                        ChangGunCode(false);
                    }
                }

                //一键加炮、一键减炮
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    // Home jumps to the highest configured level and End to level 0. The same
                    // index feeds both the value list and the display list.
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel]);
                }
                else if (Input.GetKeyDown(KeyCode.End))
                {
                    m_GameManager.MyGunLevel = 0;
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel]);
                }
            }
        }


        // 瞄准方向转动火炮
        public void RotationGun()
        {
            //鼠标点在按钮上不能改变炮台方向
            var ray = UICamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            // A 100-unit ray from the UI camera that hits an object tagged paozuo stops all aiming
            // this frame. Clicking the cannon-base controls therefore never swings the gun.
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100f) && (hit.transform.tag == "paozuo"))
            {
                return;
            }
            // With a locked target, nothing here rotates the gun.
            if (MyPlayerGroup.FollowTargetFish == null)  //没有锁定目标
            {

                // The arrow keys turn the gun 40 degrees per second. A new angle is applied only
                // if it falls in -5 to 90 or 270 to 365, which keeps the barrel within about 90
                // degrees of straight ahead. At 89.5 degrees, adding 0.67 gives 90.17, which is
                // rejected, so the gun stops.
                if (Input.GetKey(KeyCode.LeftArrow))  //左方向键 ：逆时针
                {
                    float tmpAngle = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    tmpAngle += Time.deltaTime * 40;
                    if ((tmpAngle >= -5 && tmpAngle <= 90) || (tmpAngle >= 270 && tmpAngle <= 365))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tmpAngle);
                    }
                }
                else if (Input.GetKey(KeyCode.RightArrow))    //右方向键： 顺时针
                {
                    float tmpAngle = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    tmpAngle -= Time.deltaTime * 40;
                    if ((tmpAngle >= -5 && tmpAngle <= 90) || (tmpAngle >= 270 && tmpAngle <= 365))
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tmpAngle);
                    }
                }
                else     //鼠标选择方向转动  ：有条件转动
                {
                    NewMouseVect = Input.mousePosition;       //获取 鼠标 当前点
                    //不能小于游戏区域
                    if (NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width && NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height && !NewMouseVect.Equals(OldMouseVect))
                    {
                        // Mouse aiming updates only when the pointer is inside the screen and has
                        // moved since the last update. The arrow keys can therefore hold an angle
                        // while the mouse stays still.
                        OldMouseVect = NewMouseVect;

                        Vector3 mousePoint = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0); //获取鼠标的当前坐标
                        MouseDiretion = (mousePoint - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, mousePoint.z)).normalized;
                        // Vector3.Angle is unsigned, from 0 to 180. Subtracting 90 maps a point to
                        // the right to -90, straight up to 0 and left to 90, so the result never
                        // leaves the -90 to 90 range.
                        float AngleOffset = Vector3.Angle(MouseDiretion, Vector3.right);
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, AngleOffset - 90);   //作差
                    }
                }
            }
        }

        // * 向上增加炮台 或 向下減少炮台 *// 
        public void ChangGunCode(bool UpOrDown)
        {
            // The click sound plays before the level changes. UpOrDown true lowers the level and
            // wraps from 0 to the top. False raises it and wraps from the top to 0. With five
            // levels, 0 goes down to 4 and 4 goes up to 0.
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
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel]);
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
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel]);
            }
        }

        private void PlayerChangGunCodeAudio()
        {
            // Plays the gun-change clip that InitAsset loaded into audioClip, at the game-effects
            // volume.
            Audio_Gun.volume = GameSet.GameMusicVolume;
            Audio_Gun.PlayOneShot(audioClip);
        }

        //是否发射炮
        public void IsPlayShotGun()
        {
            // Firing needs shooting to be allowed, no settlement or scene-change state, no
            // formation notice and an expired cooldown. If money is below the cannon value or the
            // on-screen bullet cap is reached, nothing happens and no cooldown is set, so the next
            // frame tries again.
            if (IsCanShoop && m_GameManager.CurrentGameState != GameState.GameState_Jiesuan && !IsYuZhenNote)
            {
                if (ShotGunIntervalTime <= 0)
                {
                    if (m_GameManager.IsEnoughMoneyOnStart)
                    {
                        if ((MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel]) && (MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen))
                        {
                            // Bullet IDs wrap. At 60000 the check fails and the ID becomes 60001;
                            // the next shot resets it to 0 and then 1. IDs therefore run from 1 to
                            // 60001.
                            if (GameManager_40000114.Instance.BulletIDControl > 60000)
                            {
                                GameManager_40000114.Instance.BulletIDControl = 0;
                            }
                            GameManager_40000114.Instance.BulletIDControl += 1;
                            // A PowerFlag of 1 on the seat selects the alternate shot sound.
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
                            // The bullet is shown locally before the server message is sent, using
                            // the same ID and angle as the message.
                            MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel], GameManager_40000114.Instance.BulletIDControl, m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z);
                            // The cooldown is 0.095 seconds while D is held or speed mode is on,
                            // and only when no chat panel is open. It is 0.17 seconds otherwise.
                            ShotGunIntervalTime = (UI_Chat == null) ? (Input.GetKey(KeyCode.D) || isSpeed) ? 0.095f : 0.17f : 0.17f;
                            var data = new CMD_C_UserShoot();
                            data.byCannonLevelIndex = m_GameManager.MyGunLevel;
                            data.dwBulletID = GameManager_40000114.Instance.BulletIDControl;
                            // The angle is sent in tenths of a degree, so 45.27 degrees becomes
                            // 453.
                            data.fAngle = (short)Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10);
                            is_shot_bullet = true;
                            m_GameManager.SendGameData(data, 180, 268435457);
                        }
                    }
                    else
                    {
                        // When the starting money is too low, a message box appears, firing pauses
                        // for 2 seconds and auto-fire is turned off.
                        ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                        ShotGunIntervalTime = 2f;
                        SetIsAutoShot(false);
                    }
                }
            }
        }
        #region 发送锁定鱼数据
        /// <summary>
        /// 发送锁定鱼数据
        /// </summary>
        /// <param name="isLock">是否锁定，当为false时，表示 unlock鱼</param>
        /// <param name="fishID"></param>
        /// <param name="lockFish"></param>
        public void Send_LockFish(bool isLock, uint fishID, Fish_40000114 lockFish)
        {
            // The seat's target is set first; unlocking passes null. Only a lock resets the
            // fast-touch state of the input manager.
            MyPlayerGroup.SetLockFish(lockFish);
            var data = new CMD_C_LockFish();
            data.btLock = (byte)(isLock ? 1 : 0);
            data.dwFishID = fishID;
            if (isLock)
            {
                input_manager.ResetFastTouch();
            }
            m_GameManager.SendGameData(data, 180, 268435465);
        }
        #endregion

        #region 处理捕获鱼
        /// <summary>
        /// 处理捕获鱼
        /// </summary>
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            // The chair is mapped to a seat direction, and any result outside 0 to 5 ends the
            // method before anything changes. FishDeathTime starts at 1.8 and is passed by ref, so
            // PlayDeadAnimation can replace it. The later coin and reward coroutines read the
            // final value.
            Fish_40000114 deadOne = null;
            var direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            if(direction < 0 || direction > 5)
                return;
            if (PlayerGroups[direction].gameObject.activeInHierarchy)
            {
                PlayerGroups[direction].ChangeMoney(hitFishMsg.iFishScore);
            }
            // Hit and death sounds play only for this player's own hits and only when effects
            // volume is above zero.
            if (GameSet.GameMusicVolume > 0 && hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
            {
                StartCoroutine(GetFishAudioPathByFishKind(hitFishMsg.btFishKind));
            }
            var dstTargetPos = PlayerGroups[direction].Trans_Center.position;
            var moneyPointList = new List<MoneyPoint>();
            var FishDeathTime = 1.8f;
            var random = UnityEngine.Random.Range(0, 2);
            // Only the first fish with the hit ID is handled, because of the break after the
            // switch.
            for (var i = 0; i < (FishList.Count); i++)
            {
                if (FishList[i] == null)
                {
                    continue;
                }
                if (FishList[i].FishData.dwFishID == hitFishMsg.dwFishID)
                {
                    deadOne = FishList[i];
                    switch (hitFishMsg.btFishKind)
                    {
                        //死炸弹鱼
                        case 17:
                        case 18:
                        case 24:
                        case 25:
                        case 27:
                            // The coin multiple is score divided by the cannon value used for the
                            // hit, in integer division. A score of 5000 at cannon value 100 gives
                            // 50.
                            var Tmp_Val8 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(deadOne, dstTargetPos, hitFishMsg.iFishScore, Tmp_Val8, moneyPointList, ref FishDeathTime);
                            playtexiao(deadOne.gameObject.transform.position, "Particle_BoomCoin");
                            break;
                        //死冰冻鱼
                        case 21:
                            // Kind 21 takes its multiple from the base-multiple table, at index
                            // kind minus 1. DestroyRedFishs then kills every fish of the kind in
                            // FishKindGroup1, 0.1 seconds earlier than this fish.
                            var TmpBeilv8 = m_GameManager.ConfigData.fishTypeBaseMul[deadOne.FishData.btFishKind - 1].nBaseMultiple;
                            FishDeathTime = 1.8f;
                            PlayDeadAnimation(deadOne, dstTargetPos, hitFishMsg.iFishScore, TmpBeilv8, moneyPointList, ref FishDeathTime);
                            playtexiao(deadOne.gameObject.transform.position, "Particle_Ice");
                            var tmpFish8 = true;
                            DestroyRedFishs(hitFishMsg, dstTargetPos, deadOne.GetFishLocalPosition(), moneyPointList, random, FishDeathTime - 0.1f, tmpFish8);
                            break;
                        //闪电连鱼
                        case 22:
                        //锁链鱼
                        case 23:
                        //分列鱼
                        case 28:
                            // These kinds get a 2-second death so their child fish stay visible
                            // longer.
                            FishDeathTime = 2f;
                            var Tmp_Val = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(deadOne, dstTargetPos, hitFishMsg.iFishScore, Tmp_Val, moneyPointList, ref FishDeathTime);
                            var tmpFishData = new CMD_S_FishTrace();
                            tmpFishData.btFishKind = hitFishMsg.FishKindGroup1;
                            playtexiao(deadOne.gameObject.transform.position, "Particle_BoomCoin");
                            break;
                        case 19:
                        case 26:
                            // For kinds 19 and 26, the fish sends the server a list of every
                            // visible, living fish of kind 10 or below within 450 units. It then
                            // returns at once. No death animation, coin or money animation runs
                            // for this hit here.
                            var childFishKind = 10;
                            var distance = 450f;
                            if (hitFishMsg.btFishKind == 27)
                            {
                                distance = 550f;
                                childFishKind = 17; //0-16是六组小鱼
                            }
                            var tmpList = new List<uint>();
                            var tmpData = new CMD_C_PartBombKilledList();
                            tmpData.dwBombFishID = deadOne.FishData.dwFishID;
                            foreach (var item in FishList)
                            {
                                if (!item.IsCanSeen || item.IsDead)
                                {
                                    continue;
                                }
                                if (item && item.FishData.btFishKind <= childFishKind && Vector3.Distance(item.transform.localPosition, deadOne.transform.localPosition) < distance)
                                {
                                    tmpList.Add(item.FishData.dwFishID);
                                }
                            }
                            // The message is the header struct followed by 4 bytes per fish ID,
                            // written in BitConverter's machine byte order. Three IDs add 12 bytes
                            // after the header.
                            tmpData.nListCount = (short)tmpList.Count;
                            var bytes = new byte[tmpList.Count * 4];
                            var pos = 0;
                            foreach (var fishId in tmpList)
                            {
                                var tmpBytes = BitConverter.GetBytes(fishId);
                                Array.Copy(tmpBytes, 0, bytes, pos * 4, 4);
                                pos++;
                            }
                            var byteMsg = DataParse.StructToBytes(tmpData);
                            var allByte = new byte[byteMsg.Length + bytes.Length];
                            Array.Copy(byteMsg, 0, allByte, 0, byteMsg.Length);
                            Array.Copy(bytes, 0, allByte, byteMsg.Length, bytes.Length);
                            m_GameManager.SendGameData(allByte, 180, 268435469);
                            return;
                        //死定屏鱼
                        case 20:
                            var Tmp_Val2 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(deadOne, dstTargetPos, hitFishMsg.iFishScore, Tmp_Val2, moneyPointList, ref FishDeathTime);
                            playtexiao(deadOne.gameObject.transform.position, "Particle_Ding");
                            // The freeze lasts 10 seconds, and every current fish is stamped with
                            // the ID of the fish that caused it.
                            FishStopTime = 10;
                            FishStopID = hitFishMsg.dwFishID;
                            for (var i5 = 0; i5 < FishList.Count; i5++)
                            {

                                FishList[i5].FishStopID = FishStopID;
                            }
                            break;
                        //死大四海鱼
                        case 29:
                            // Kind 29 dies after 0.2 seconds. DaSiHaiDan then spawns a fish of the
                            // kind in FishKindGroup1 in the same place and plays that fish's
                            // death. An energy gun goes to the hitting chair only when btPropMark
                            // is 1.
                            FishDeathTime = 0.2f;
                            var Tmp_Val3 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            var tmpFishData2 = new CMD_S_FishTrace();
                            tmpFishData2.btFishKind = hitFishMsg.FishKindGroup1;
                            StartCoroutine(DaSiHaiDan(deadOne, dstTargetPos, hitFishMsg.iFishScore, Tmp_Val3, moneyPointList, tmpFishData2, deadOne.GetFishLocalPosition(), FishDeathTime, hitFishMsg.btPropMark == 1 ? hitFishMsg.wChairID : -1, direction));
                            break;
                        //死魔术师鱼
                        case 99:
                            var Tmp_Val10 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            FishDeathTime = 1.8f;
                            PlayDeadAnimation(deadOne, dstTargetPos, hitFishMsg.iFishScore, Tmp_Val10, moneyPointList, ref FishDeathTime);
                            playtexiao(deadOne.gameObject.transform.position, "Particle_BOOM1");
                            break;
                        //死其他鱼
                        default:
                            var Tmp_Val4 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(deadOne, dstTargetPos, hitFishMsg.iFishScore, Tmp_Val4, moneyPointList, ref FishDeathTime);
                            break;
                    }
                    break;
                }
            }
            int ii;
            Vector3 TargetPos;
            List<Fish_40000114> tmpList1;
            int i1;
            if (deadOne != null)
            {
                // Large fish shake the camera.
                if (deadOne.IsShake)
                {
                    ShakeControl.Shake();
                }
            }
            else
            {
                // The hit fish has not been spawned yet, so its queued spawn data is removed and
                // it never appears.
                for (ii = 0; ii < GameManager_40000114.Instance.FishByteDataList.Count; ii++)
                {
                    var tmpData = GameManager_40000114.Instance.FishByteDataList[ii];
                    if (tmpData.tempMsg.dwFishID == hitFishMsg.dwFishID)
                    {
                        GameManager_40000114.Instance.FishByteDataList.Remove(GameManager_40000114.Instance.FishByteDataList[ii]);
                    }
                }
            }
            // For kind 99 the death time is 2.5 seconds if the fish was not found, with its
            // position taken from the net coordinates, and 1.5 seconds if it was found. Each
            // listed sub-fish that still exists dies after a 1-second wait in waitorforkillfish.
            if (hitFishMsg.btFishKind == 99)
            {
                if (deadOne == null)
                {
                    ShakeControl.Shake();
                    TargetPos = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    FishDeathTime = 2.5f;
                }
                else
                {
                    FishDeathTime = 1.5f;
                    TargetPos = deadOne.GetFishLocalPosition();
                }
                foreach (var fishItem in hitFishItemList)
                {
                    // The loop works on a copy because the delayed kills remove fish from
                    // FishList.
                    tmpList1 = new List<Fish_40000114>(FishList);
                    foreach (var item in tmpList1)
                    {
                        if (item != null)
                        {
                            if (fishItem.dwFishID == item.FishData.dwFishID)
                            {
                                StartCoroutine(waitorforkillfish(item, dstTargetPos, hitFishMsg.byCannonLevelIndex, FishDeathTime, 1f));
                            }
                        }
                        else
                        {
                            for (i1 = 0; i1 < GameManager_40000114.Instance.FishByteDataList.Count; i1++)
                            {
                                var tmpData = GameManager_40000114.Instance.FishByteDataList[i1];
                                if (tmpData.tempMsg.dwFishID == fishItem.dwFishID)
                                {
                                    GameManager_40000114.Instance.FishByteDataList.Remove(GameManager_40000114.Instance.FishByteDataList[i1]);
                                }
                            }
                        }
                    }
                }
            }
            #region 播放死亡动画并创建金币
            // Points only exist if a death animation reported a positive multiple. Every point
            // added before this line comes from the switch, after deadOne was found. Coins start
            // 0.1 seconds before the death time ends.
            if (moneyPointList.Count > 0)
            {
                if (FishDeathTime == 0)
                {
                    FishDeathTime = 1.5f;
                }
                StartCoroutine(CreateMoneyGameObjectList(moneyPointList, FishDeathTime - 0.1f, deadOne.FishData.btFishKind));
                // For kind 21 the energy gun starts at the dead fish itself. For other kinds it
                // starts at the first money point.
                if (hitFishMsg.btFishKind != 21)
                {
                    if (hitFishMsg.btPropMark == 1)
                    {
                        StartCoroutine(CreateEnergyGun(FishDeathTime - 0.1f, hitFishMsg.wChairID, moneyPointList[0].FishPos));
                    }
                }
                else
                {
                    if (hitFishMsg.btPropMark == 1 && deadOne)
                    {
                        StartCoroutine(CreateEnergyGun(FishDeathTime - 0.1f, hitFishMsg.wChairID, deadOne.GetFishLocalPosition()));
                    }
                }
            }
            #endregion
            // For a hit on a fish that is not on screen, the player's net still flashes at the
            // capture point for 0.75 seconds.
            if (deadOne == null)
            {
                var tmpNetTrans = GamePoolManager_40000114.Instance.NetSpawnPool.Spawn(GamePoolManager_40000114.Instance.GetNetTransformByIndex(direction, m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex]));
                tmpNetTrans.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400, false);
                tmpNetTrans.localScale = Vector3.one;
                GamePoolManager_40000114.Instance.NetSpawnPool.Despawn(tmpNetTrans, 0.75f);
            }

            var powerMoney = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            // The multiple is score divided by cannon value. The last argument is true for the
            // upper seats 3 to 5.
            PlayerGroups[direction].AddMoneyAnimation(hitFishMsg.iFishScore, powerMoney, direction > 2);
            // Kinds 17 and up show the big reward effect after the death time. Kind 29 is left out
            // because DaSiHaiDan shows its own.
            if (hitFishMsg.btFishKind >= 17 && hitFishMsg.btFishKind != 29)
            {
                StartCoroutine(ShowMoneyRewardEffect(direction, hitFishMsg.iFishScore, FishDeathTime));
            }
        }
        #endregion
        private void playtexiao(Vector3 weizhi, string psName)
        {
            // The particle prefab comes from the bundle kept open by InitAsset, and the copy is
            // destroyed after 5 seconds.
            var pre = Instantiate(GetParticleByName(psName)) as GameObject;
            pre.transform.parent = Parent_FirstUI;
            pre.transform.position = weizhi;
            pre.transform.localScale = Vector3.one;
            Destroy(pre, 5.0f);
        }


        /// <summary>
        /// The reward sound and the seat's reward display wait until the fish's death time has
        /// passed.
        /// </summary>
        private IEnumerator ShowMoneyRewardEffect(int direction, int iFishScore, float times)
        {
            yield return new WaitForSeconds(times);
            StartCoroutine(PlayBigEffectAoudio());
            PlayerGroups[direction].ShowMoneyRewardEffect(iFishScore, true);
        }

        IEnumerator DaSiHaiDan(Fish_40000114 fishItem, Vector3 targetPos, int totalMoney, int beiLv,
            List<MoneyPoint> moneyPointList, CMD_S_FishTrace newFishData, Vector3 Vect, float waitimer,
            int energyChairId = -1, int direction = 0)
        {
            // Disabling the script stops the fish's own updates while the destroy timer runs.
            fishItem.enabled = false;
            Destroy(fishItem.gameObject, waitimer);
            yield return new WaitForSeconds(waitimer);
            waitimer = 2.5f;
            var Fish_Poin = new List<FishPoint>();
            Fish_Poin.Add(new FishPoint() { MovePoint = Vect });
            // The replacement uses depth 215, gets no movement setup and is not added to FishList.
            // Only btFishKind of newFishData is set by the caller.
            var FishGone = CreateFish(newFishData, Fish_Poin, 215, false, false);
            var FishGone_fish = FishGone.GetComponent<Fish_40000114>();
            if (FishGone_fish && FishGone_fish.UISprite_FishDead)
            {
                FishGone_fish.UISprite_Fishs[0].enabled = false;
                FishGone_fish.UISprite_FishDead.gameObject.SetActive(true);
            }
            // Errors here are logged and swallowed, so PlayDeadAnimation below still runs. That
            // call appends the replacement's money point after the money check here.
            try
            {
                if (moneyPointList.Count > 0)
                {
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, waitimer - 0.1f, FishGone_fish.FishData.btFishKind));
                    if (energyChairId != -1)
                    {
                        StartCoroutine(CreateEnergyGun(waitimer - 0.1f, energyChairId, moneyPointList[0].FishPos));
                    }
                }
                if (newFishData.btFishKind >= 17)
                {
                    playtexiao(FishGone_fish.gameObject.transform.position, "Particle_BoomCoin");
                    StartCoroutine(ShowMoneyRewardEffect(direction, totalMoney, waitimer - 0.1f));
                }
                if (FishGone_fish.IsShake)
                {
                    ShakeControl.Shake();
                }
            }
            catch (Exception err)
            {
                Debug.Log(err.Message);
            }
            PlayDeadAnimation(FishGone_fish, targetPos, totalMoney, beiLv, moneyPointList, ref waitimer);
        }

        /// <summary>
        /// After the wait, fish that were already destroyed are skipped. The payout is base
        /// multiple times cannon value, so base 20 at cannon value 100 pays 2000. Coins start right
        /// at the death time, using a list of their own.
        /// </summary>
        IEnumerator waitorforkillfish(Fish_40000114 fish_List, Vector3 targetPos, byte byCannonLevelIndex, float fishDeadTime, float timeswait)
        {
            yield return new WaitForSeconds(timeswait);
            if (fish_List)
            {
                var fishBeilv = m_GameManager.ConfigData.fishTypeBaseMul[fish_List.FishData.btFishKind - 1].nBaseMultiple;
                var totalMoney = fishBeilv * m_GameManager.ConfigData.nCannonLevelValList[byCannonLevelIndex];
                var moneyPointList_ = new List<MoneyPoint>();
                PlayDeadAnimation(fish_List, targetPos, totalMoney, fishBeilv, moneyPointList_, ref fishDeadTime);
                var FishDeathTime_ = fishDeadTime;
                StartCoroutine(CreateMoneyGameObjectList(moneyPointList_, FishDeathTime_, fish_List.FishData.btFishKind));
            }
        }

        /// <summary>
        /// 财神降临音效
        /// </summary>
        /// <returns></returns>
        IEnumerator PlayBigEffectAoudio()
        {
            // The clip is downloaded on the first call and kept in audioClip_BigEffect; later
            // calls play the cached clip.
            if (audioClip_BigEffect == null)
            {
                var aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/BigEffect.u3d"));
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

        /// <summary>
        /// Filled by InitAsset: the coin-hit clip and the two shot clips.
        /// </summary>
        private AudioClip AudioClip_HitCoin;
        private AudioClip AudioClip_Shot;
        private AudioClip AudioClip_Shot2;

        public IEnumerator GetFishAudioPathByFishKind(byte fishKind)
        {
            // The coin-hit sound plays on every call. Only kinds 10 and up add a death voice,
            // picked at random from Fish0 to Fish11, since Random.Range excludes 12.
            Audio_HitAudio.volume = GameSet.GameMusicVolume;
            Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);
            var deadFishAudioPath = string.Empty;
            if (fishKind >= 10)
            {
                deadFishAudioPath = "Fish" + UnityEngine.Random.Range(0, 12);
            }
            if (!string.IsNullOrEmpty(deadFishAudioPath))
            {

                // AudioAssets works as a busy flag. While another death-clip download runs, this
                // call checks every 0.1 seconds until it is cleared.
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
                    // The first use of a name downloads it and stores it in FishAudio, and the
                    // flag is cleared only after loading.
                    AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Dead/" + deadFishAudioPath + ".u3d"));
                    yield return AudioAssets;

                    var bundle = AudioAssets.assetBundle;

                    audioClip_Fish = bundle.Load(deadFishAudioPath) as AudioClip;
                    FishAudio.Add(deadFishAudioPath, audioClip_Fish);
                    bundle.Unload(false);
                    AudioAssets = null;
                }
                
                // The clip plays on the first idle dead-fish source. If all are busy, the sound is
                // dropped.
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

        //炸死红鱼能得到的鱼
        void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 targetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime, bool isYellowThunder)
        {
            // The loop walks a copy because PlayDeadAnimation leads to DestroyFish, which removes
            // fish from FishList. Every fish of kind FishKindGroup1 stops. A visible one dies with
            // base multiple times cannon value, and a hidden one is destroyed at once.
            var tmpList = new List<Fish_40000114>(FishList);
            for (int i = 0; i < tmpList.Count; i++)
            {
                Fish_40000114 fishItem = tmpList[i];
                if (fishItem.FishData.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    fishItem.enabled = false;
                    if (fishItem.IsCanSeen)
                    {
                        var fishSumMoney = 0;
                        var fishBeilv = 0;
                        fishBeilv = m_GameManager.ConfigData.fishTypeBaseMul[fishItem.FishData.btFishKind - 1].nBaseMultiple;
                        fishSumMoney = fishBeilv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                        //播放死亡动画
                        PlayDeadAnimation(fishItem, targetPos, fishSumMoney, fishBeilv, moneyPointList, ref effectTime);
                    }
                    else
                    {
                        DestroyFish(fishItem, 0);
                    }
                }
            }
            // Queued spawns of the same kind are dropped too, and i-- keeps the index on the
            // element that moved into the removed slot.
            for (int i = 0; i < GameManager_40000114.Instance.FishByteDataList.Count; i++)
            {
                var tmpFishByteData = GameManager_40000114.Instance.FishByteDataList[i];
                if (tmpFishByteData.tempMsg.btFishKind == hitFishMsg.FishKindGroup1)
                {
                    GameManager_40000114.Instance.FishByteDataList.Remove(GameManager_40000114.Instance.FishByteDataList[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// Swaps the normal sprites for the dead sprite. A fish without a dead sprite is left
        /// unchanged.
        /// </summary>
        void AddFishDeadAnimation(Fish_40000114 fishItem, bool isGroupFish)
        {
            if (fishItem.UISprite_FishDead != null)
            {
                foreach (var item in fishItem.UISprite_Fishs)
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
        /// 播放死亡动画
        /// </summary>
        /// <param name="fishItem">鱼</param>
        /// <param name="targetPos">鱼死亡后产生的中心点</param>
        /// <param name="totalMoney">鱼死亡一条的总最终奖金=炮倍率*鱼倍率</param>
        /// <param name="beiLv">鱼倍率</param>
        /// <param name="moneyPointList">装载金币个数的列表</param>
        /// <param name="destroyTime">鱼死亡动画结束时间</param>
        void PlayDeadAnimation(Fish_40000114 fishItem, Vector3 targetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
        {
            // Depth 2300 draws the dying fish above living ones; its child fish get 2500.
            fishItem.SetFishDepth(2300);
            AddFishDeadAnimation(fishItem, false);
            if (fishItem == null)
            {
                return;
            }
            if (!fishItem.transform.parent.Equals(Parent_Fish))
            {
                fishItem.transform.parent = Parent_Fish;
            }
            if (fishItem.GroupFish1 != null || fishItem.GroupFish2s.Length > 0)
            {
                //分列鱼
                if (fishItem.GroupFish1)
                {
                    // A child's component is enabled only long enough to set its depth, then
                    // disabled again so the child does not act on its own.
                    var tmp = fishItem.GroupFish1.GetComponent<Fish_40000114>();
                    if (tmp)
                    {
                        tmp.enabled = true;
                        tmp.SetFishDepth(2500);
                        tmp.enabled = false;
                        AddFishDeadAnimation(tmp, true);
                    }
                }
                for (var i = 0; i < fishItem.GroupFish2s.Length; i++)
                {
                    if (fishItem.GroupFish2s[i])
                    {
                        var tmp = fishItem.GroupFish2s[i].GetComponent<Fish_40000114>();
                        if (tmp)
                        {
                            tmp.enabled = true;
                            tmp.SetFishDepth(2500);
                            tmp.enabled = false;
                            AddFishDeadAnimation(tmp, true);
                        }
                    }
                }
            }
            if (totalMoney > 0)
            {
                //播放金币奖励文字表现
                var goldNumber = GamePoolManager_40000114.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000114.Instance.Trans_MoneyNum);
                // The score label scales with kind: 0.45 up to kind 6, 0.6 up to 10, 0.8 up to 14
                // and 1 above that. It returns to the pool when its animation clip ends.
                var fishLocalPos = fishItem.GetFishLocalPosition();
                goldNumber.localPosition = new Vector3(fishLocalPos.x, fishLocalPos.y, -1100f);
                if (fishItem.FishData.btFishKind <= 6)
                {
                    goldNumber.localScale = Vector3.one * 0.45f;
                }
                else if (fishItem.FishData.btFishKind <= 10)
                {
                    goldNumber.localScale = Vector3.one * 0.6f;
                }
                else if (fishItem.FishData.btFishKind <= 14)
                {
                    goldNumber.localScale = Vector3.one * 0.8f;
                }
                else
                {
                    goldNumber.localScale = Vector3.one;
                }
                goldNumber.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();
                goldNumber.GetComponent<Animation>().PlayQueued(goldNumber.GetComponent<Animation>().clip.name);
                GamePoolManager_40000114.Instance.GoldNumSpawnPool.Despawn(goldNumber, goldNumber.GetComponent<Animation>().clip.length);
            }
            //作为返回值
            if (beiLv > 0)
            {
                // This appended point is the way the method reports its result: callers later turn
                // it into coins.
                var moneyPoint = new MoneyPoint();
                moneyPoint.FishPos = fishItem.GetFishLocalPosition();
                moneyPoint.TargetPos = targetPos;
                moneyPoint.FishBeilv = beiLv;
                moneyPointList.Add(moneyPoint);
            }
            //销毁鱼
            if (destroyTime > 0)
            {
                DestroyFish(fishItem, destroyTime);
                fishItem.DestroyFishTime = destroyTime;
            }
            else
            {
                if (fishItem.gameObject.GetComponent<Animation>() != null)
                {
                    destroyTime = fishItem.gameObject.GetComponent<Animation>().clip.length + 0.3f;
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
        /// <param name="fishItem">销毁的鱼</param>
        /// <param name="time">几秒后销毁</param>
        public void DestroyFish(Fish_40000114 fishItem, float time)
        {
            // A null fish is ignored, which LiKuiEatFish relies on when the eaten fish is not
            // found. The fish is frozen, marked dead and taken out of both collections before it
            // is destroyed.
            if (fishItem)
            {
                fishItem.IsCanMove = false;
                fishItem.FishStopID = 0;
                fishItem.IsDead = true;
                FishList.Remove(fishItem);
                if (_liKuiFishDic.ContainsKey(fishItem.FishData.dwFishID))
                    _liKuiFishDic.Remove(fishItem.FishData.dwFishID);
                // The player's lock is released if it was on this fish, so the seat never follows
                // a destroyed object.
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

        /// <summary>
        /// 生成获得能量炮的表现
        /// </summary>
        /// <param name="waitTime"></param>
        /// <param name="chairId"></param>
        /// <param name="fishPos"></param>
        /// <returns></returns>
        IEnumerator CreateEnergyGun(float waitTime, int chairId, Vector3 fishPos)
        {
            // The icon waits out the death time and gives up if the chair maps to no seat. It is
            // flipped upside down for the upper seats 3 to 5.
            yield return new WaitForSeconds(waitTime);

            var direction = m_GameManager.GetFishPlayerDirection(chairId);
            if(direction < 0 || direction > 5)
                yield break;
            var icon = Instantiate(GamePoolManager_40000114.Instance.EnergyGunIcon) as Transform;
            icon.parent = Parent_GameUI;
            icon.localPosition = new Vector3(fishPos.x, fishPos.y, -1800);
            icon.localScale = Vector3.one;
            var isReversal = direction >= 3;
            if (isReversal)
            {
                icon.Rotate(new Vector3(180, 0, 0));
            }
            // The icon rises while slowing at 3333 units per second squared, covering about 150
            // units in roughly 0.3 seconds. It then falls, speeding up until it reaches 900, which
            // takes about 121 units.
            var speed = 1000f;
            var acc = 3333f;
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
            yield return new WaitForSeconds(0.5f);
            // The tween target is the first gun's local position, plus those of up to two parents.
            // For upper seats y is mirrored. The icon is destroyed when the tween ends, and the
            // seat gets the same duration.
            var tp = icon.GetComponent<TweenPosition>();
            tp.from = icon.localPosition;
            var targetPos = PlayerGroups[direction].Obj_Gun_List[0].transform.localPosition;
            if (PlayerGroups[direction].Obj_Gun_List[0].transform.parent)
            {
                targetPos += PlayerGroups[direction].Obj_Gun_List[0].transform.parent.localPosition;
            }
            if (PlayerGroups[direction].Obj_Gun_List[0].transform.parent.parent)
            {
                targetPos += PlayerGroups[direction].Obj_Gun_List[0].transform.parent.parent.localPosition;
            }
            tp.to = new Vector3(targetPos.x, targetPos.y * (isReversal ? -1 : 1), -1800);
            tp.enabled = true;
            icon.GetComponent<TweenScale>().enabled = true;
            Destroy(icon.gameObject, tp.duration);
            PlayerGroups[direction].SetEnergyGun(tp.duration);
        }

        /// <summary>
        /// 生成金币飞向座位效果
        /// </summary>
        /// <param name="moneyPointList">要转换金币个数的数值放置的列表</param>
        /// <param name="waitTime">动画持续时间</param>
        IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime, int FishID)
        {
            // Below multiple 10, one single coin appears per unit, spaced 50 apart. From 10 up,
            // the count is ceil(multiple / 5), capped at 12, using the 5-coin prefab spaced 70
            // apart. A multiple of 40 gives 8 coins at offsets -280 to 210, and a multiple of 100
            // is capped at 12.
            yield return new WaitForSeconds(waitTime);
            for (var i = 0; i < moneyPointList.Count; i++)
            {
                var moneyPoint = moneyPointList[i];
                var moneyNum = moneyPoint.FishBeilv;
                if (moneyNum >= 10)
                {
                    moneyNum = (int)Mathf.Ceil(moneyNum / 5f);
                    moneyNum = (moneyNum > 12) ? 12 : moneyNum;
                }
                var newDirect = new Vector3(1f, 0.3f, 1f);
                for (var j = 0; j < moneyNum; j++)
                {
                    var distance = 0;
                    Transform moneyTrans = null;
                    if (moneyPoint.FishBeilv >= 10)
                    {
                        moneyTrans = GamePoolManager_40000114.Instance.Money5Assets;
                        distance = 70 * j - (moneyNum * 70) / 2;
                    }
                    else
                    {
                        moneyTrans = GamePoolManager_40000114.Instance.Money1Assets;
                        distance = 50 * j - (moneyNum * 50) / 2;
                    }
                    var moneyGoTrans = GamePoolManager_40000114.Instance.GoldSpawnPool.Spawn(moneyTrans);
                    moneyGoTrans.localScale = Vector3.one;
                    // Coins line up along (1, 0.3) from the fish, then z is forced to -1100 to
                    // draw above the fish. Each coin flies to the seat's target while keeping its
                    // own world z.
                    moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;
                    moneyGoTrans.localPosition = new Vector3(moneyGoTrans.localPosition.x, moneyGoTrans.localPosition.y, -1100);

                    moneyGoTrans.GetComponent<MoneyGold_40000114>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));
                }
            }
        }

        /// <summary>
        /// 切换场景结束后的处理
        /// </summary>
        void InvokeChangeSceneEnd()
        {
            // The new background becomes the foreground and the thumb resets. The freeze, the
            // freeze effect and the per-scene counters are cleared. Music, fish data and the
            // formation then start fresh, and unused assets are released.
            m_GameManager.CurrentGameState = GameState.GameState_FishZhen;
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
            BackgroundSlider.thumb.gameObject.SetActive(false);
            BackgroundSlider.thumb.gameObject.transform.localPosition = new Vector3(568, 0, 0);
            FishStopID = 0;
            FishStopTime = 0;
            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }
            WuKon_Num = 0;
            DeadRedFishList.Clear();
            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(m_GameManager.LoadFishXml(0f));
            m_GameManager.CreateYuZhenFishRestAndStart();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        //切换场景
        public IEnumerator ChangeSence(int imgIndex)
        {
            // Textures are cached by index, so each background downloads once.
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

                var tmp =bundle.Load("Backgroud_" + imgIndex) as Texture;
                BackgroundSlider.backgroundWidget.mainTexture = tmp;
                BgTexture.Add(imgIndex, tmp);
                bundle.Unload(false);
            }
            BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
            BackgroundSlider.thumb.gameObject.SetActive(true);
            // The settlement state keeps shooting and non-formation fish creation off for the
            // whole sweep. Update watches ChangeSceneTime to finish the switch.
            GameManager_40000114.Instance.CurrentGameState = GameState.GameState_Jiesuan;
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
        //加载背景
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            
            // Sets the foreground texture directly with no sweep and no caching, for showing a
            // background without a transition.
            curBgIndex = imgIndex;
            WWW aa = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return aa;

            var bundle = aa.assetBundle;

            BackgroundSlider.foregroundWidget.mainTexture = bundle.Load("Backgroud_" + imgIndex) as Texture;
            bundle.Unload(false);
        }

        /// <summary>
        /// 创建圆形鱼阵-鱼阵
        /// </summary>
        /// <param name="msg"></param>
        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID, float aheadTime = 0)
        {
            // Each fish path starts at the centre and runs to a point 10 units away along its own
            // ring direction. Rings with zero fish are skipped.
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            var fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            var tmpTag = aheadTime > 0 ? true : false;
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                var beginDirect = Vector3.left;
                var angle = 360f / msg.nFishCountEveryCircle; //角度
                var tmpFishList = new List<Fish_40000114>();
                for (var j = 0; j < msg.nFishCountEveryCircle; j++)
                {
                    var fishPointList = new List<FishPoint>(); //创建移动路径
                    fishPointList.Add(fishPoint0);
                    // The start direction, left (-1, 0), is rotated by angle times j. With 8 fish
                    // per ring, j=2 gives 90 degrees and a direction of (0, -1).
                    var degAngle = angle * j * Mathf.Deg2Rad;//弧度值
                    var sinDegAngle = Mathf.Sin(degAngle);//弧度值的正弦值
                    var cosDegAngle = Mathf.Cos(degAngle);//弧度值的余弦值
                    //方向*角度
                    var newDirect = new Vector3((beginDirect.x * cosDegAngle) - (beginDirect.y * sinDegAngle), (beginDirect.x * sinDegAngle) + (beginDirect.y * cosDegAngle), beginDirect.z);
                    //半径
                    var newPoint = newDirect * 10 + centerPoint;
                    var fishPoint1 = new FishPoint();
                    fishPoint1.MovePoint = newPoint;
                    fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                    fishPointList.Add(fishPoint1);
                    CMD_S_FishTrace fishData = default(CMD_S_FishTrace);
                    // FishID holds the IDs of all rings, ring after ring.
                    fishData.dwFishID = FishID[i * msg.nFishCountEveryCircle + j];
                    fishData.btFishKind = msg.btFishKind;
                    fishData.FishKindGroup1 = 0;
                    fishData.FishKindGroup2 = 0;
                    fishData.FishKindGroup3 = 0;
                    fishData.FishKindGroup4 = 0;
                    fishData.nInitCount = 2;
                    if (!m_GameManager.isReconnectInYuZhen)
                    {
                        var fishGO = CreateFish(fishData, fishPointList, depth, true, true, true);
                        if(fishGO)
                        {
                            var fish = fishGO.GetComponent<Fish_40000114>();
                            // With a head start, each ring's fish are created as not ready, then
                            // all switched to ready together once the ring is complete. Creation
                            // pauses 0.05 seconds per fish while head-start time remains.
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
                // After a reconnect during a formation, no fish are created, but the loop still
                // advances and yields once per ring.
                if (!m_GameManager.isReconnectInYuZhen)
                {
                    var tmpCount = tmpFishList.Count;
                    for (var i9 = 0; i9 < tmpCount; i9++)
                    {
                        tmpFishList[i9].YuZhenReady();
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// 创建圆形鱼阵
        /// </summary>
        /// <param name="msg"></param>
        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            // If this formation's fish ID is in DeadRedFishList, the loop waits 21 times 0.1
            // seconds, about 2.1 seconds, before continuing.
            var redFish = DeadRedFishList.Find((Fish_40000114 item) => { return item.FishData.dwFishID == msg.dwFishID; });
            int tempCount = 0;
            while (redFish != null)
            {
                if (tempCount > 20) break;//  防止意外死循环
                tempCount++;
                yield return new WaitForSeconds(0.1f);
            }

            DeadRedFishList.Remove(redFish);
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            var waitTime = 2f;
            // Kinds up to 4 wait 1.2 seconds between rings, kinds 5 to 8 wait 1.5 seconds and
            // larger kinds 2 seconds.
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }
            for (int i = 0; i < FishList.Count; i++)
            {
                // 在这里查找本身的结算中心点
                if (FishList[i].FishData.dwFishID == msg.dwFishID)
                {
                    // The centre moves to a live fish with the formation's ID, if there is one.
                    Debug.LogError(" 查找到了这条百发百中的鱼！");
                    centerPoint = FishList[i].gameObject.transform.localPosition;
                }
            }
            var fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                var beginDirect = Vector3.left;
                // Rings are spawned only in the GameState_None state. Otherwise the loop finishes
                // without creating anything.
                if (m_GameManager.CurrentGameState == GameState.GameState_None)
                {
                    // Fish are spread evenly around the ring: with 7 fish the step is about 51.4
                    // degrees.
                    var angle = 360f / msg.nFishCountEveryCircle; //角度
                    for (var j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        var fishPointList = new List<FishPoint>(); //创建移动路径
                        fishPointList.Add(fishPoint0);
                        var degAngle = angle * j * Mathf.Deg2Rad; //弧度值
                        var sinDegAngle = Mathf.Sin(degAngle); //弧度值的正弦值
                        var cosDegAngle = Mathf.Cos(degAngle); //弧度值的余弦值
                        //方向*角度
                        var newDirect = new Vector3((beginDirect.x * cosDegAngle) - (beginDirect.y * sinDegAngle), (beginDirect.x * sinDegAngle) + (beginDirect.y * cosDegAngle), beginDirect.z);
                        //半径
                        var newPoint = newDirect * 10 + centerPoint;
                        var fishPoint1 = new FishPoint();
                        fishPoint1.MovePoint = newPoint;
                        fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                        fishPointList.Add(fishPoint1);
                        CMD_S_FishTrace fishData = default(CMD_S_FishTrace);
                        // IDs are sequential: start + ring * count + j. The fish whose ID equals
                        // dwRedFishID becomes kind 21 and carries the ring's kind as its group.
                        fishData.dwFishID = (uint) ((long) msg.dwStartFishID + (i * msg.nFishCountEveryCircle) + j);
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
            }
        }
        /// <summary>
        /// 创建特殊鱼
        /// </summary>
        /// <param name="specialTrace"></param>
        /// <param name="pointsList"></param>
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {
            // The queue needs at least two path points to get a direction. With fewer, an error is
            // logged and no fish is created.
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            // The direction points from the second point back to the first, so extra start points
            // are placed behind the path's start.
            var dir = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;//第一个位置和第二个位置相减得到方向
            for (uint i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = specialTrace.dwStartFishID + i;
                fishData.nInitCount = (short)pointsList.Count;
                var newFishPointList = new List<FishPoint>(pointsList);
                // Fish i gets an extra start point i × nFishDistance behind the start, which makes
                // the fish trail in single file. With a distance of 80, fish 2 starts 160 units
                // back.
                if (i != 0)// 从第二条鱼开始在路径前插入起点
                {
                    //point是坐标点
                    FishPoint point = new FishPoint();
                    //这里*i就是每一条鱼间距应该有多远,pointList[0]是开头
                    point.MovePoint = dir * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
                    point.MoveSpeed = pointsList[0].MoveSpeed;
                    newFishPointList.Insert(0, point);
                }
                CreateFish(fishData, newFishPointList, depth, true, true);
            }
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound. Kinds up to 7 get 49 to 51, kinds
        /// 8 to 16 and kind 28 get 47 to 50, kind 29 gets 40 and all others 12 or 13.
        /// </summary>
        public int GetFishDepthByFishKind(int fishKind)
        {
            if (fishKind <= 7)
            {
                return UnityEngine.Random.Range(49, 52);
            }
            if ((fishKind > 7 && fishKind <= 16) || fishKind == 28)
            {
                return UnityEngine.Random.Range(47, 51);
            }
            if (fishKind == 29)
            {
                return 40;
            }
            if (fishKind == 28)
            {
                return 11;
            }
            
            return UnityEngine.Random.Range(12, 14);
        }

        /// <summary>
        /// Kind 23 is fixed at 10. Other kinds mirror the normal depth around 60, so kind 5 (49 to
        /// 51) gives 9 to 11.
        /// </summary>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            if (fishKind == 23)
            {
                return 10;
            }
            return 60 - GetFishDepthByFishKind(fishKind);
        }

        /// <summary>
        /// 创建鱼
        /// </summary>
        /// <param name="fishData">鱼数据</param>
        /// <param name="pointsList">路径点</param>
        /// <returns></returns>
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList, bool isYuZhen = false)
        {
            // When the fish joins FishList, the depth argument is replaced by the next
            // GetFishLayer value.
            if (isAddToFishList)
            {
                depth = GetFishLayer;
            }
            // Fish are not created during settlement unless they belong to a formation, nor before
            // the configuration has arrived. Both cases return null.
            if (m_GameManager.CurrentGameState == GameState.GameState_Jiesuan && !isYuZhen)
            {
                return null;
            }
            if (!m_GameManager.HasReceiveConfigData)
            {
                return null;
            }
            GameObject fish_Object;
            try
            {
                fish_Object = Instantiate(FishAssets[fishData.btFishKind]) as GameObject;
            }
            catch (System.Exception)
            {
                Debug.Log(fishData.btFishKind);
                return null;
            }
            fish_Object.transform.parent = Parent_Fish;
            fish_Object.layer = LayerMask.NameToLayer("Fish");
            // The fish starts at its first path point.
            fish_Object.transform.localPosition = new Vector3(pointsList[0].MovePoint.x, pointsList[0].MovePoint.y, pointsList[0].MovePoint.z);

            fish_Object.transform.localScale = Vector3.one;
            fish_Object.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID;
            var fishItem = fish_Object.GetComponent<Fish_40000114>();
            fishItem.FishPointList = pointsList;
            fishItem.FishData = fishData;
            fishItem.isYuZhenYu = isYuZhen;

            bool tmpTag = false;
            if (fishData.btFishKind == 22)
            {
                //闪电连鱼
                tmpTag = true;
                // Composite kinds get child fish in their slot transforms. Kind 22 gets three
                // (group1, group2, group2), kind 23 gets four, kind 21 one red child and kind 28
                // six. The child array takes its length from the prefab's slot array.
                fishItem.GroupFish2s = new GameObject[fishItem.Parent_GroupFish2s.Length];
                fishItem.GroupFish2s[0] = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish2s[0],false, depth);
                fishItem.GroupFish2s[1] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[1],false, depth);
                fishItem.GroupFish2s[2] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[2],false, depth);
            }
            else if (fishData.btFishKind == 23)
            {
                //锁链鱼
                tmpTag = true;
                fishItem.GroupFish2s = new GameObject[fishItem.Parent_GroupFish2s.Length];
                fishItem.GroupFish2s[0] = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish2s[0], false, depth);
                fishItem.GroupFish2s[1] = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish2s[1],false, depth);
                fishItem.GroupFish2s[2] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[2],false, depth);
                fishItem.GroupFish2s[3] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[3], false, depth);
            }
            else if (fishData.btFishKind == 21)
            {
                //魔术师鱼
                tmpTag = true;
                // Kind 21 draws a second GetFishLayer value, so FishLayer advances twice for it.
                if (isAddToFishList)
                {
                    depth = GetFishLayer;
                }
                fishItem.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish1,true, depth);
            }
            else if (fishData.btFishKind == 28)
            {
                //分裂鱼
                tmpTag = true;
                fishItem.GroupFish2s = new GameObject[fishItem.Parent_GroupFish2s.Length];
                fishItem.GroupFish2s[0] = CreateGroupFish(fishData.FishKindGroup1, fishItem.Parent_GroupFish2s[0], false, depth);
                fishItem.GroupFish2s[1] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[1],false, depth);
                fishItem.GroupFish2s[2] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[2],false, depth);
                fishItem.GroupFish2s[3] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[3],false, depth);
                fishItem.GroupFish2s[4] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[4], false, depth);
                fishItem.GroupFish2s[5] = CreateGroupFish(fishData.FishKindGroup2, fishItem.Parent_GroupFish2s[5], false, depth);
            }

            // Composite bodies sit 3 below their children's depth so the children draw on top.
            if (!tmpTag)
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
                FishList.Add(fishItem);
            return fish_Object;
        }

        private GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
        {
            // Kinds with an empty asset slot give a null child. Collider and script are turned
            // off, so only the parent can be hit or move.
            if(FishAssets[groupKind])
            {
                var groupFish = Instantiate(FishAssets[groupKind]) as GameObject;
                groupFish.transform.parent = parentTrans;
                groupFish.transform.localPosition = Vector3.zero;
                groupFish.GetComponent<Collider>().enabled = false;
                var groupFishData = groupFish.GetComponent<Fish_40000114>();
                groupFishData.SetFishDepth(depth);
                groupFishData.GroupFishKind = groupKind;
                groupFishData.SetGroupFishScale();
                groupFishData.enabled = false;
                return groupFish;
            }
            return null;
        }

        //设置全屏模式
        private void OnToggleQuanPing()
        {
        }

        //设置是否是自动射击
        private void SetIsAutoShot(bool isSetAutoShot)
        {
            // The visible button shows the current auto-fire state.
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
        private void OnBtnAutoShot()
        {
            // An open settlement or other panel is closed instead, and auto-fire only turns on
            // once nothing is open.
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

        // *加载结算界面* //
        public void OnBtnJieSuan()
        {
            // Acts as a toggle: a click closes an open settlement panel, and otherwise replaces
            // any other panel with a new one.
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
        // *结算界面协程加载* //
        IEnumerator JieSuanLoad()
        {
            // Yielding the new GameObject makes the coroutine wait one frame. The panel is then
            // attached, auto-fire is turned off and the settlement request is sent.
            yield return CurrentBoxObj = Instantiate(JS_GroupObject) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement_40000114>();
            SetIsAutoShot(false);
            m_GameManager.SendGameData(180, 268435459);
        }

        //打开游戏设置界面
        void OnBtnGameSet()
        {
            // Toggle: a panel that is still alive is closed, and any other open panel is replaced
            // by the settings panel.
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
                StartCoroutine(GameSetLoad());
            }
        }
        /// <summary>
        /// Waits one frame like JieSuanLoad, then attaches the panel and stops auto-fire.
        /// </summary>
        IEnumerator GameSetLoad()
        {
            yield return CurrentBoxObj = Instantiate(GameSet_GroupObject) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_40000114>();
            SetIsAutoShot(false);
        }
        //是否锁定鱼
        private void OnBtnLockFish_ok()
        {
            OnBtnLockFish(true);
        }
        private void OnBtnCanSelLockFish()
        {
            OnBtnLockFish(false);
        }

        /// <summary>
        /// Turning locking off also releases any current lock.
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

        //加速
        private void OnBtnSpeed()
        {
            // isSpeed lowers the firing cooldown in IsPlayShotGun from 0.17 to 0.095 seconds.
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

        //倍率说明界面
        private void OnBtnBeilv()
        {
            // Same toggle pattern as the settings panel, using the rates panel.
            if (UI_Beilv != null)
            {
                UI_Beilv.OnBtnClosePress();
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                StartCoroutine(BeilvLoad());
            }
        }
        IEnumerator BeilvLoad()
        {
            yield return CurrentBoxObj = Instantiate(FishBase_GroupObject) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Beilv = CurrentBoxObj.GetComponent<UIHelp_40000114>();
            SetIsAutoShot(false);
        }

        //打开游戏帮助界面
        public void OnBtnHelp()
        {
            // Same toggle pattern, using the help prefab held in Help_GroupObject.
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
                StartCoroutine(HelpLoad());
            }
        }
        IEnumerator HelpLoad()
        {
            yield return CurrentBoxObj = Instantiate(Help_GroupObject) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Help = CurrentBoxObj.GetComponent<UIHelp_40000114>();
            SetIsAutoShot(false);
        }
        //触发走马灯
        public void StartMaqMsg()
        {
            // Starts the marquee chain only when it is hidden. The pending Invoke is cancelled
            // first so two chains never run.
            if (!Obj_ZouMaDeng.activeInHierarchy)
            {
                CancelInvoke("InvokeMaqMsg");
                InvokeMaqMsg();
            }
        }
        //播放一次走马灯
        public void InvokeMaqMsg()
        {
            // Messages with game ID 0 are dropped. The recursive call schedules the next run
            // itself, and the return keeps exactly one Invoke pending.
            if (HallManager.MaqMsgList.Count > 0)
            {
                var tmp = HallManager.MaqMsgList[0];
                if (tmp.iGameID == 0)
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg();
                    return;
                }
                try
                {
                    var msg = CommonManager.ByteArrayToString(tmp.szMsgContent);
                    var index = 0;
                    var str = string.Empty;
                    while (true)
                    {
                        // Each 5-character marker such as <|2|> takes a colour from the digit at
                        // offset 2, using white when the digit is out of range. The text before
                        // the marker gets that colour followed by "[-]". With "Hi<|1|>", str
                        // becomes MaqColors[1] + "Hi" + "[-]". Text without markers is shown
                        // unchanged.
                        var startIndex = msg.IndexOf("<|", index);
                        if (startIndex < 0)
                        {
                            break;
                        }
                        var color = int.Parse(msg.Substring(startIndex + 2, 1)); //颜色色值放在第3位，字符串<|5|>
                        string colorStr = string.Empty;
                        if (color >= 0 && color < HallManager.MaqColors.Length)
                        {
                            colorStr = HallManager.MaqColors[color];
                        }
                        else
                        {
                            colorStr = "[ffffff]"; //将默认的颜色设置为白色
                        }
                        var tempStr = msg.Substring(index, startIndex - index);
                        str = str + colorStr + tempStr + "[-]";
                        index = startIndex + 5;
                    }
                    if (string.IsNullOrEmpty(str))
                    {
                        str = msg;
                    }
                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = str;
                }
                catch (Exception err)
                {
                    Debug.LogError(err.ToString());
                }
                // The front message is removed even when parsing failed, so a bad entry cannot
                // stall the queue.
                HallManager.MaqMsgList.RemoveAt(0);
            }
            else
            {
                Obj_ZouMaDeng.SetActive(false);
            }
            // The queue is checked again every 10 seconds, and the marquee hides once it is empty.
            Invoke("InvokeMaqMsg", 10f);
        }

        #region Define

        bool is_retract_left_btn = false;																	// 是否侧滑伸出左侧面板
        bool is_retract_right_btn = false;																	// 是否侧滑伸出右侧面板
        /// <summary>
        /// Reset every frame by Update and set when a shot is sent this frame.
        /// </summary>
        bool is_shot_bullet = false;																		// 是否发射子弹

        UIButton button_left;																				// 左侧按钮
        public UIButton button_right;																		// 右侧按钮
        public GameObject left_btn_parent;																	// 左侧按钮预制体
        public GameObject right_btn_parent;																	// 右侧按钮预制体

        UnityEngine.Object JS_GroupObject;																	// 结算 预制体
        UnityEngine.Object Help_GroupObject;																// 帮助 预制体
        UnityEngine.Object GameSet_GroupObject;																// 游戏设置 预制体
        UnityEngine.Object FishBase_GroupObject;															// 倍率 预制体
        UnityEngine.Object ShowBox_GroupObject;																// 警告 预制体

        /// <summary>
        /// Screen aspect relative to 1440x900, computed in Awake.
        /// </summary>
        public Vector3 Speed;
        /// <summary>
        /// Marks the 1-second end phase after the scene sweep.
        /// </summary>
        bool _isChangeEndStart;
        float _changeSceneEndTime = 0f;
        AudioClip audioClip;
        AudioClip audioClip_BigEffect;
        /// <summary>
        /// Download in progress for GetFishAudioPathByFishKind; non-null means busy.
        /// </summary>
        WWW AudioAssets = null;
        AudioClip audioClip_Wave;
        [HideInInspector]
        public int WuKon_Num = 0;																			//死亡鱼数目
        public bool isSpeed = false;
        /// <summary>
        /// Created on demand by EventRegister; its touch events drive the handlers below.
        /// </summary>
        FishInputManager input_manager;
        bool _isPressedEnter;
        bool _isPressedAlt;
        #endregion

        /// <summary>
        /// 点击左侧按钮“伸缩”
        /// </summary>
        void ClickLeftRetractBtn()
        {
            // The left panel has no button of its own, so PlayRetractParentAni gets null and
            // animates only the panel.
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }

        /// <summary>
        /// 点击右侧按钮“伸缩”
        /// </summary>
        void ClickRightRetractBtn()
        {
            // The right button moves both panels at once: the right one here and the left one
            // through ClickLeftRetractBtn.
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }

        /// <summary>
        /// 判断播放父级拉伸动画
        /// </summary>
        /// <param name="_parent">父级</param>
        /// <param name="_is_retract">是否伸缩</param>
        void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            // Needs at least two TweenPosition components: the first extends the panel and the
            // second retracts it. The button's own tweens follow the right panel's flag.
            TweenPosition[] _tp = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                _tp[0].ResetToBeginning();
                _tp[0].Play();
            }
            else
            {
                _tp[1].ResetToBeginning();
                _tp[1].Play();
            }
            if (_btn == null)
            {
                return;
            }
            TweenRotation _tr = _btn.GetComponent<TweenRotation>();
            TweenPosition _tp_btn = _btn.GetComponent<TweenPosition>();
            if (is_retract_right_btn)
            {
                if (_tr != null)
                {
                    _tr.Play();
                }
                if (_tp_btn != null)
                {
                    _tp_btn.Play();
                }
            }
            else
            {
                if (_tr != null)
                {
                    _tr.PlayReverse();
                }
                if (_tp_btn != null)
                {
                    _tp_btn.PlayReverse();
                }

            }
        }

        #region New OPTIMIZE
        void OptimizeInit()
        {
            // Handlers are registered before the guide and the combo sounds load.
            EventRegister(true);
            ShowNewbieGuide();
            StartCoroutine(LoadDoubleHitAudioCilp());
        }

        /// <summary>
        /// 事件注册 / 取消
        /// </summary>
        /// <param name="_register">true为注册 / false为取消</param>
        void EventRegister(bool _register)
        {
            // The input component is added the first time. Registering twice would add each
            // handler twice.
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
        /// 初始化输入管理
        /// </summary>
        public void InitInputManager()
        {
            // Must run after MyPlayerGroup is set, since it passes the seat's object to the input
            // manager.
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.gameObject);
            }
        }

        /// <summary>
        /// 滑动改变炮管
        /// </summary>
        /// <param name="_is_left">是否向左</param>
        void MoveMouseChangePao(bool _is_left)
        {
            // A swipe clicks the seat's left or right button, so it behaves like a tap on the
            // cannon controls.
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

        /// <summary>
        /// 长按触摸
        /// </summary>
        void TouchLongTime()
        {
            // A long press toggles auto-fire through the same handlers as the buttons, including
            // their panel-closing step.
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
        /// 快速滑动触摸
        /// </summary>
        void TouchFast(bool _is_fast)
        {
            // While a lock is active, speed swipes are ignored unless a shot left this frame.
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
        /// 滑动改变伸缩面板
        /// </summary>
        void TouchRetractMove(bool _is_left)
        {
            // The panel toggles only when its flag equals the swipe direction, so repeated swipes
            // the same way do not flip it back.
            if (is_retract_right_btn == _is_left)
            {
                ClickRightRetractBtn();
            }
        }

        /// <summary>
        /// 设置是否按下鼠标左键
        /// </summary>
        /// <param name="_is_press">是否按下</param>
        public void SetIsPressMouse(bool _is_press)
        {
            // Update clears this again when a mouse button is released.
            IsPressMouse = _is_press;
        }

        /// <summary>
        /// 显示新手提示
        /// </summary>
        void ShowNewbieGuide()
        {
            // The stored flag is per game ID. Hiding the guide stores 1, and it never shows again
            // for that game.
            int _first = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (_first == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        IEnumerator CreateNewbieGuide()
        {
            // Expects a child named Tips_01 under Parent_FirstUI. Clicking it hides the guide and
            // records that it was seen.
            Transform _tips = Parent_FirstUI.FindChild("Tips_01");
            _tips.gameObject.SetActive(true);
            UIButton _btn = _tips.GetComponent<UIButton>();
            EventDelegate.Set(_btn.onClick, () => { HideNewbieGuide(_tips.gameObject); });
            yield return new WaitForEndOfFrame();
        }

        void HideNewbieGuide(GameObject _go)
        {
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }


        /// <summary>
        /// 击中鱼的数量
        /// </summary>
        /// <param name="_count">击中数量</param>
        public void DoubleHit(int _count)
        {
            // Only counts 2, 6 and 10 play a sound, and counts above 8 use clip 8. The sound goes
            // to the first idle source. The seat is told about every count.
            if (_count == 2 || _count == 6 || _count == 10)
            {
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
            MyPlayerGroup.DoubleHit(_count);
        }

        /// <summary>
        /// Up to four sources taken from the children KillAudio1 to KillAudio4, skipping any that
        /// are missing.
        /// </summary>
        List<AudioSource> double_hit_audio_source = new List<AudioSource>();
        /// <summary>
        /// Combo clips keyed 2 to 8, filled by LoadDoubleHitAudioCilp.
        /// </summary>
        Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();
        /// <summary>
        /// The local AudioAssets hides the field of the same name, so these downloads never make
        /// GetFishAudioPathByFishKind wait.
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
                WWW AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/kill" + i + ".u3d"));
                yield return AudioAssets;

                var bundle = AudioAssets.assetBundle;

                // Each combo bundle's main asset is taken as the clip, so no name lookup is
                // needed.
                AudioClip audioClip_kill = bundle.mainAsset as AudioClip;
                double_hit_clip_dic.Add(i, audioClip_kill);
                bundle.Unload(false);
                AudioAssets = null;
            }
        }

        public void ShowBoxMsg(string msg)
        {
            // The message box is created once and reused while it exists; the new box is also
            // stored in CurrentBoxObj. The callback passed here does nothing.
            if (UI_ShowBox == null)
            {
                CurrentBoxObj = Instantiate(ShowBox_GroupObject) as GameObject;
                CurrentBoxObj.transform.parent = Parent_SecondUI;
                CurrentBoxObj.transform.localPosition = Vector3.zero;
                CurrentBoxObj.transform.localScale = Vector3.one;
                UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox_40000114>();
            }
            UI_ShowBox.ShowBoxMsg(msg, () => { });
        }

        /// <summary>
        /// 利刃鱼吃鱼
        /// </summary>
        /// <param name="eatFishData"></param>
        public void LiKuiEatFish(CMD_S_LIKUI_EATFISH_BROADCAST eatFishData)
        {
            // The eating fish's label shows its new base multiple if it is registered. The eaten
            // fish is destroyed at once; if it is not found, DestroyFish gets null and does
            // nothing.
            Fish_40000114 liKuiFish;
            if (_liKuiFishDic.TryGetValue(eatFishData.dwLiKuiFishID, out liKuiFish) && liKuiFish)
            {
                liKuiFish.SetLabelNumText(eatFishData.iLiKuiBaseMul);
            }
            Fish_40000114 toDestoryFish = null;
            foreach (Fish_40000114 tmpFish in FishList)
            {
                if (tmpFish.FishData.dwFishID == eatFishData.dwEatFishID)
                {
                    toDestoryFish = tmpFish;
                    break;
                }
            }
            DestroyFish(toDestoryFish, 0);
        }
        #region Particle
        AssetBundle _particleAB;
        /// <summary>
        /// Loads the prefab named psName plus "_Prefab" from the kept particle bundle. Returns null
        /// when the bundle is not loaded or has no such prefab.
        /// </summary>
        public GameObject GetParticleByName(string psName)
        {
            GameObject go = null;
            if (_particleAB)
            {
                go = _particleAB.Load(psName + "_Prefab") as GameObject;
            }
            return go;
        }

        /// <summary>
        /// Unloads the particle bundle and clears the singleton, so Instance searches the scene
        /// again.
        /// </summary>
        void OnDestroy()
        {
            DestroyParticleAB();
            myInstance = null;
        }

        public void DestroyParticleAB()
        {
            if (_particleAB)
            {
                // Unload(true) also destroys objects loaded from the bundle, which is why it runs
                // only on teardown.
                _particleAB.Unload(true);
            }
            _particleAB = null;
        }
        #endregion

        /// <summary>
        /// Shortcut to the game manager's singleton.
        /// </summary>
        public GameManager_40000114 m_GameManager
        {
            get
            {
                return GameManager_40000114.Instance;
            }
        }

        #region Single
        private static GameUIManager_40000114 myInstance;
        /// <summary>
        /// GameUIManager的实例
        /// </summary>
        public static GameUIManager_40000114 Instance
        {
            // Found lazily with FindObjectOfType on first use and after OnDestroy has cleared it.
            get
            {
                if (myInstance == null)
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000114)) as GameUIManager_40000114;
                return myInstance;
            }
        }
        #endregion
        #endregion

    }
}
