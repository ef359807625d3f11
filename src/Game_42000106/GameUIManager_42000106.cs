/*
 * Runs the in-game screen of a six-seat fish shooting table in Unity with NGUI. It builds the seat
 * panels, loads fish prefabs, particles and sounds from asset bundles, and reads mouse, keyboard
 * and touch input to aim and fire. It also turns server hit and spawn messages into fish objects,
 * death effects and flying coins. Update drives the per-frame timers, lock shortcuts, idle exit
 * countdown, cannon rotation and shooting, and sends shoot and lock messages through the game
 * manager. FishList is the shared set of live fish: CreateFish adds to it, while DestroyFish, bomb
 * clears and scene changes remove from it. A competition mode adds countdowns, pooled formation
 * fish and reward effects, and reaches the rest of the code through the pending and current game
 * state.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game_Fish;
namespace Game_42000106
{
	public class GameUIManager_42000106:MonoBehaviour
	{
		#region 文件引用
		/// <summary>
		/// Seat panel prefabs. Awake builds seats 3 to 5 along the top from the Up prefab and seats
		/// 0 to 2 along the bottom from the Down prefab.
		/// </summary>
		public GameObject Pre_PlayerGroup_Up;
		public GameObject Pre_PlayerGroup_Down;
		public GameObject Pre_MoneyAniDown;
		public GameObject Pre_MoneyAniUp;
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
		public AudioSource Audio_BigEffect;
		public AudioSource Audio_Wave;
		public AudioSource Audio_Gun;
		/// <summary>
		/// Sources for fish death sounds. GetFishAudioPathByFishKind plays on the first idle one
		/// and plays nothing when all are busy.
		/// </summary>
		public AudioSource[] Audio_DeadFishs;
		
		/// <summary>
		/// Live fish that take part in hits, locking and clears. CreateFish adds to it when asked,
		/// and DestroyFish removes from it. Loops that may destroy fish while walking the list,
		/// such as DestroyBombFishs and InvokeChangeSceneEnd, iterate a copy.
		/// </summary>
		public List<Fish_42000106> FishList = new List<Fish_42000106>();
		/// <summary>
		/// Fish prefabs indexed by fish kind. InitAsset fills slots 1 to 22, and CreateFish,
		/// CreateGroupFish and PreLoadFishZhen look a prefab up directly by btFishKind.
		/// </summary>
		private Object[] Assets_Fish = new Object[32];
		private Dictionary<string, Object> Dic_Assets_FishDead = new Dictionary<string, Object>();
		/// <summary>
		/// Particle prefabs keyed by their asset name. InitAsset fills it, and the hit, bomb and
		/// competition reward effects read it.
		/// </summary>
		public Dictionary<string,Object> Dic_Assets_Particle = new Dictionary<string, Object>();
		
		/// <summary>
		/// Six seat panels indexed by seat direction, created in Awake. Index 0 to 2 is the bottom
		/// row; index 3 to 5 is the top row, turned 180 degrees.
		/// </summary>
		public UIPlayerGroup_42000106[] PlayerGroups;
		#endregion

		#region 公共变量
		public Transform Parent_GameUI;
		public Transform Parent_FirstUI;
		public Transform Parent_SecondUI;
		public Transform Parent_Fish;
		public Transform Trans_WaterWave;
		public UISlider BackgroundSlider;
		public UILabel UILbl_RoomName;
		/// <summary>
		/// Seconds left of the background wipe started by ChangeSence. Update counts it down and
		/// ends the scene change when it reaches zero.
		/// </summary>
		private float ChangeSceneTime=0;
		[HideInInspector]
		public bool IsLock=true;
		/// <summary>
		/// Cooldown until the next shot is allowed. IsPlayShotGun sets it to 0.17 or 0.095 seconds,
		/// and Update lowers it each frame.
		/// </summary>
		private float ShotGunIntervalTime=0;
		[HideInInspector]
		public float FishStopTime=0;
		[HideInInspector]
		public uint FishStopID=0;
		public float TurnGunRate = 3f;
		[HideInInspector]
		public UIPlayerGroup_42000106 MyPlayerGroup;
		private Vector3 MouseDiretion;
		/// <summary>
		/// Index of the last background track, kept so PlayBackgroundMusic can try to pick a
		/// different one. It is -1 before the first pick.
		/// </summary>
		private int OldBGAudioIndex=-1;
		public Camera UICamera;
		public Camera FishCamera;
		/// <summary>
		/// Set by the auto-shot buttons and the long-touch gesture. While true, Update tries to
		/// fire every frame that the cooldown allows.
		/// </summary>
		public bool IsAutoShot=false;
		/// <summary>
		/// Recomputed every frame in Update. It is true while Space is held with chat closed, while
		/// the mouse is pressed, or while auto-shot is on.
		/// </summary>
		public bool IsShotAction = false;
		public CameraShake ShakeControl;
		/// <summary>
		/// CreateCircleFish searches this list for the formation's fish ID and removes the match.
		/// InvokeChangeSceneEnd clears it.
		/// </summary>
		private List<Fish_42000106> DeadRedFishList=new List<Fish_42000106>();
		// Counts bomb clears; a running ring formation ends when this changes.
		private int CircleFishRound=0;
 
		[HideInInspector]
		public UISettlement UI_Settlement;
		[HideInInspector]
		public UIChat UI_Chat;
		[HideInInspector]
		public UIGameSet_42000106 UI_GameSet;
		[HideInInspector]
		public UIHelp_42000106 UI_Help;
		public UIHelp_42000106 UI_Beilv;
		/// <summary>
		/// The popup currently open under Parent_SecondUI. Opening settlement, settings,
		/// multiplier, help or competition destroys it first, and the auto-shot button closes it
		/// instead of turning auto-shot on.
		/// </summary>
		private GameObject CurrentBoxObj;
        [HideInInspector]
        public bool IsYuZhenNote = false;
        /// <summary>
        /// Mirrors the lock toggle button set by OnBtnLockFish. Turning it off also releases any
        /// current lock.
        /// </summary>
        public bool IsCanLockFish = true;
        [HideInInspector]
        public bool IsPressMouse = false;
		#endregion
		private Dictionary<string, AudioClip> FishAudio = new Dictionary<string,AudioClip>();
		private Dictionary<int,Texture> BgTexture=new Dictionary<int,Texture>();
		#region 倒计时退出
		/// <summary>
		/// Seconds since the last shot action. Once it reaches the configured no-operation tip
		/// time, the exit note is shown.
		/// </summary>
		private float ShotTimeOut=0;
		/// <summary>
		/// Seconds the exit note has been shown. It is subtracted from the configured exit time to
		/// get the countdown, and any shot action resets it.
		/// </summary>
		private float ExitTimeOut=0;
		#endregion

		#region 定屏
		private GameObject Obj_DingEffect;
		#endregion
		
		#region 声音
		/// <summary>
		/// ID of the fish last locked with W or Up, so the next press moves on to a higher ID.
		/// </summary>
		private uint BigFishID=0;
		/// <summary>
		/// ID of the kind 21 fish last locked with S or Down, used the same way as BigFishID.
		/// </summary>
		private uint RedFishID=0;
		/// <summary>
		/// Last mouse position used for aiming. RotationGun leaves the angle alone while the mouse
		/// has not moved, so an angle set with the arrow keys is kept.
		/// </summary>
		private Vector3 OldMouseVect;
		private Vector3 NewMouseVect;
		private bool IsJiaSuShot = false;
		public AudioClip AudioClip_HitCoin;
		public AudioClip AudioClip_Shot;
		public AudioClip AudioClip_Shot2;
		public AudioClip AudioClip_SwitGun;
		private AudioClip AudioClip_BigEffect;
		private UIShowBox UI_ShowBox;
		#endregion

		#region
		[HideInInspector]
		public int WuKon_Num;
		#endregion
		#region 倍率层级
		/// <summary>
		/// Running depth counter handed out by GetFishLayer in steps of 2.
		/// </summary>
		private int FishLayer = 1;//1-7,20
		#endregion
		#region 加速
		/// <summary>
		/// Speed mode from the speed buttons or the fast-touch gesture. Like holding D, it shortens
		/// the shot cooldown.
		/// </summary>
		public bool isSpeed;
		#endregion
        
        #region abc
        /// <summary>
        /// Length in seconds of the competition phase; WaitCompetitionCountDown resets it to 60. It
        /// feeds the on-screen timer, the ring rotation time, and the stop time of fish whose
        /// FishKindGroup2 is 99 or 100.
        /// </summary>
        private int competition_count_down = 60;
        /// <summary>
        /// Seconds until a competition starts, set through SetCompetitionStartCountDown or
        /// ReceiveGameState. While it is above zero, IsPlayShotGun refuses to fire.
        /// </summary>
        private int competition_start_count_down = 0;
        /// <summary>
        /// Realtime when the competition note appeared. WaitComOver measures the remaining wait
        /// from it.
        /// </summary>
        private float start_wait_com_over_time;
        [HideInInspector]
        public UICompetition UI_Competition;
        public AudioClip AudioClip_CountDown;
        public AudioClip AudioClip_CompetitionRewards;
        public GameObject Obj_CompetitionNote;
        public UILabel UILbl_CompetitionCountDown;
        public UIButton UIBtn_Competition;
        public AudioSource Audio_CountDown;
        public AudioSource Audio_CompetitionReward;
        #endregion
        
        #region 赛事煤球
        private ParticleSystem particle_coin_boom;// 金币_teshu
        public Transform particle_coin_boom_parent;
        public GameObject competition_reward;
        private UICompetition_Reward ui_competition_reward;
        private Object competition_fish;
        private Object competition_little_boss_fish;
        private Object competition_big_boss_fish;
        public UIButton button_left;
        public UIButton button_right;
        public GameObject left_btn_parent;
        public GameObject right_btn_parent;
        /// <summary>
        /// Retract states of the left and right button panels, flipped by ClickLeftRetractBtn and
        /// ClickRightRetractBtn.
        /// </summary>
        private bool is_retract_left_btn = false;
        private bool is_retract_right_btn = false;
        #endregion
        
        #region 优化
        /// <summary>
        /// Set when a shot message is sent this frame and cleared at the start of each Update.
        /// TouchFast reads it.
        /// </summary>
        private bool is_shot_bullet = false;
        /// <summary>
        /// Non-null while a death sound bundle downloads. GetFishAudioPathByFishKind waits for it
        /// to clear, so only one such download runs at a time.
        /// </summary>
        private WWW AudioAssets;
        private AudioClip audioClip_Wave;
        /// <summary>
        /// Non-null while DownLoadBackgroundIMG downloads. A second call during that time returns
        /// without loading.
        /// </summary>
        private WWW BGAssets;
        /// <summary>
        /// Touch gesture source added in EventRegister. Its events drive cannon switching,
        /// auto-shot, speed mode and panel retracting.
        /// </summary>
        private FishInputManager input_manager;
        #endregion
        
        #region abc update
        /// <summary>
        /// Read by IsPlayShotGun, ChangeSence and WaitCompetitionCountDown.
        /// </summary>
        public void SetCompetitionStartCountDown(int _time)
        {
            competition_start_count_down = _time;
        }
        /// <summary>
        /// State written into the game manager when the current scene change ends. A value of
        /// GameState_FishCompetition also switches ChangeSence, Update and CreateFish into
        /// competition behaviour.
        /// </summary>
        public GameState_42000106 ChangeSceneOverState
        {
            get
            {
                return change_scene_over_state;
            }
            set
            {
                change_scene_over_state = value;
            }
        }
        private GameState_42000106 change_scene_over_state = GameState_42000106.GameState_Init;
        /// <summary>
        /// Hands out a new drawing depth on each read, 2 above the last, so newer fish draw on top.
        /// At 2000 it resets to 0 and renumbers every fish in FishList by reading itself again, and
        /// each nested read takes the plus-2 branch. The first plain fish gets 2 and the next gets
        /// 4. A fish with a group fish gives the fresh value to the inner fish and that value minus
        /// 3 to itself. The value returned is the last one handed out during renumbering.
        /// </summary>
        public int GetFishLayer
        {
            get
            {
                if(FishLayer>=2000)
                {
                    FishLayer = 0;
                    foreach (Fish_42000106 tempFish in FishList)
                    {
                        if(tempFish.GroupFish1!=null)
                        {
                            Fish_42000106 tempGroupFish = tempFish.GroupFish1.GetComponent<Fish_42000106>();
                            int tempLayer = GetFishLayer;
                            tempGroupFish.GetComponent<Fish_42000106>().SetFishDepth(tempLayer);
                            tempFish.SetFishDepth(tempLayer-3);
                        }
                        else
                        {
                            tempFish.SetFishDepth(GetFishLayer);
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
        /// <summary>
        /// Builds the six seat panels before Start runs. Bottom seats 0, 1 and 2 sit at x -380, -30
        /// and 320. Top seats 3, 4 and 5 sit at x 320, -30 and -380 and are turned 180 degrees, so
        /// seat 3 shares the x of seat 2 across the table. Each panel's Init and Direction take its
        /// array index, which is the direction HandleHitFish uses to pick a panel.
        /// </summary>
        private void Awake()
        {
            int temp_count = 3;//人数
            PlayerGroups = new UIPlayerGroup_42000106[temp_count * 2];
            for (int i = 0; i < temp_count; i++)
            {
                float size = 0;
				if (i == 0) {
					size = -380f;
				} else if (i == 1) {
					size = -30f;
				} else if (i == 2) {
					size = 320f;
				}
                Transform temp_Up = (Instantiate(Pre_PlayerGroup_Down) as GameObject).transform;
                temp_Up.parent = Parent_GameUI;
                temp_Up.localPosition = new Vector3(size,0f,0f);
                temp_Up.localScale = Vector3.one;
                temp_Up.localEulerAngles = Vector3.zero;
                temp_Up.name = "Player_"+i;
                PlayerGroups[i]= temp_Up.GetComponent<UIPlayerGroup_42000106>();
                PlayerGroups[i].Init(i);
                PlayerGroups[i].Direction = i;
            }
            for (int i = 0; i < temp_count; i++)
            {
                float size = 0;
                if (i == 0)
                {
                    size = 320f;
                }
                else if (i == 1)
                {
                    size = -30f;
                }
                else if (i == 2)
                {
                    size = -380f;
                }
                Transform temp_Up = (Instantiate(Pre_PlayerGroup_Up) as GameObject).transform;
                temp_Up.parent = Parent_GameUI;
                temp_Up.localPosition = new Vector3(size, 0f, 0f);
                temp_Up.localScale = Vector3.one;
                temp_Up.localEulerAngles = new Vector3(0,0,180);
                temp_Up.name = "Player_" + (i+temp_count);
                PlayerGroups[i+temp_count] = temp_Up.GetComponent<UIPlayerGroup_42000106>();
                PlayerGroups[i + temp_count].Init(i + temp_count);
                PlayerGroups[i + temp_count].Direction = i + temp_count;
            }
        }

		/// <summary>
		/// Switches off collisions between fish and between bullets, hides the overlays, starts
		/// music and fish loading in coroutines, and builds the object pools. OptimizeInit runs
		/// last; it creates the input manager that Send_LockFish calls when a lock is set.
		/// </summary>
		private void Start()
		{
			OnBtnLockFish_ok();
            InitEvent();
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));
			Obj_ZouMaDeng.SetActive(false);
			BackgroundSlider.thumb.gameObject.SetActive(false);
			Obj_YuZhenNote.SetActive(false);
			Obj_ExitNote.SetActive(false);
            StartCoroutine(PlayBackgroundMusic());
			StartCoroutine(InitAsset());
			GamePoolManager_42000106.Instance.InitAsset();
			GamePoolManager_42000106.Instance.InitBulletPool();
			GamePoolManager_42000106.Instance.InitNetPool();
			GamePoolManager_42000106.Instance.InitMoneyGoldPool();
			GamePoolManager_42000106.Instance.InitMoneyNumPool();
            if (GameSet.IsOpenHelpOnStart)
            {
                OnBtnHelp();
            }
            if (GameSet.QualityLevel == 0)
            {
                Obj_SceneWave.SetActive(false);
            }

            // 优化初始化
            OptimizeInit();
		}
		
		#region 加载资源
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <returns>The background music.</returns>
        public IEnumerator PlayBackgroundMusic()
        {
            float bgvolume = 0;
            bgvolume = GameSet.BGMusicVolume;
            // Tries up to five random picks from 0 to 2 for a track different from the last one.
            // If all five repeat it, OldBGAudioIndex stays and the same track plays again. For
            // example, with last track 1, the picks 1, 1, 2 stop at 2.
            for (int i = 0; i < 5; i++)
            {
                int index = Random.Range(0, 3);
                if (index != OldBGAudioIndex)
                {
                    OldBGAudioIndex = index;
                    break;
                }
            }

            // Unload(false) releases the bundle but keeps the loaded clip, so the assigned music
            // keeps playing.
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/BG" + OldBGAudioIndex + ".u3d"));
            yield return assets;
            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio_GameBG.clip = audioClip;
            Audio_GameBG.volume = bgvolume;
            Audio_GameBG.Play();
            assets.assetBundle.Unload(false);
        }
		private IEnumerator InitAsset()
		{
            Debug.Log("开始初始化鱼 111111");
			// Fish prefabs come in three bundles. FishA holds kinds 1 to 14, FishB holds kinds 15
			// and 16, and FishC holds kinds 17 to 22 plus the Fish_17B prefab used for
			// FishKindGroup2 98 fish. Each Assets_Fish slot matches the kind number through the D2
			// name format, for example Fish_07 goes to slot 7.
			WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishA.u3d"));
			yield return assets;
			Object obj_Fish;
			#region 加载小鱼
			for (int i = 1; i <= 14; i++)
			{
				Assets_Fish[i] = obj_Fish = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}",i));
				yield return obj_Fish;
			}
            // Both competition boss prefabs reuse the kind 10 fish; CreateFish scales them by 1.8.
            competition_little_boss_fish = Assets_Fish[10];
            competition_big_boss_fish = Assets_Fish[10];
            
			assets.assetBundle.Unload(false);
			#endregion
			
			#region 加载中鱼
			assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishB.u3d"));
			yield return assets;
			Assets_Fish[15] = obj_Fish = assets.assetBundle.Load("Fish_15");
			yield return obj_Fish;
			Assets_Fish[16] = obj_Fish = assets.assetBundle.Load("Fish_16");
			yield return obj_Fish;
			assets.assetBundle.Unload(false);
			#endregion
			
			#region 加载大鱼
			assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishC.u3d"));
			yield return assets;
			#region Boss  17,18,19,20,21,22
			for (int i = 17; i <= 22; i++)
			{
				Assets_Fish[i] = obj_Fish = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));
				yield return obj_Fish;
			}
            competition_fish = assets.assetBundle.Load("Fish_17B");
			assets.assetBundle.Unload(false);
			#endregion
			#endregion
			
			#region 加载音乐
			#region 大奖
			assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/BigEffect.u3d"));
			yield return assets;
			AudioClip_BigEffect = assets.assetBundle.mainAsset as AudioClip;
			assets.assetBundle.Unload(false);
			#endregion
			#endregion
			
			#region 加载效果
			assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Particles.u3d"));
			yield return assets;
			// Each particle is loaded as a GameObject and stored under its own name.
			List<string> particleNameList=new List<string>();
			particleNameList.Add("Particle_Boom");
			particleNameList.Add("Particle_Hainabaichuan");
			particleNameList.Add("Particle_Tooth");
            particleNameList.Add("Particle_CoinBoom_Big");
            particleNameList.Add("Particle_CoinBoom");
			for (int i = 0; i < particleNameList.Count; i++)
			{
				Object obj_Particle=null;
				obj_Particle = assets.assetBundle.Load(particleNameList[i],typeof(GameObject));
				yield return obj_Particle;
				Dic_Assets_Particle.Add(particleNameList[i], obj_Particle);
			}
			assets.assetBundle.Unload(false);
			#endregion
            Debug.Log("初始化资源完成!!!!");
            // The game manager starts listening for data only after every bundle above has loaded.
            m_GameManager.GameBase_StartListenData();
		}
		#region 按钮事件
		/// <summary>
		/// Each toggle pair is wired crosswise. The button shown while a mode is on calls the
		/// handler that turns it off, and its partner turns it on. SetIsAutoShot, OnBtnLockFish and
		/// the speed handlers swap which button of the pair is active.
		/// </summary>
		private void InitEvent()
		{
			EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnCancelAutoShot);
			EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnAutoShot);
			EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
			EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
			EventDelegate.Set(UIBtn_Help.onClick, OnBtnHelp);
			EventDelegate.Set(UIBtn_LoackFish.onClick, OnBtnCanSelLockFish);
			EventDelegate.Set(UIBtn_CancelLockFish.onClick, OnBtnLockFish_ok);
			EventDelegate.Set(UIBtn_Speed.onClick,OnBtnCancelSpeed);
			EventDelegate.Set(UIBtn_CancelSpeed.onClick, OnBtnSpeed);
			EventDelegate.Set(UIBtn_beilv.onClick, OnBtnBeilv);
            EventDelegate.Set(UIBtn_Competition.onClick, OnBtnCompetition);

            EventDelegate.Set(button_left.onClick, ClickLeftRetractBtn);
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
		}
		#endregion
		#endregion

		#region 每帧更新

	    void Update()
	    {
            // Cleared every frame so TouchFast only sees shots sent in the current frame.
            is_shot_bullet = false;
		    // 改变场景
		    if (ChangeSceneTime > 0)
		    {
		        ChangeSceneTime -= Time.deltaTime;
		        // The wipe moves the slider from 1 toward 0 at 0.25 per second, so the 4 seconds
		        // set in ChangeSence cover the whole width. When the timer ends, the thumb tween
		        // plays. Outside a competition, InvokeChangeSceneEnd then runs one second later;
		        // in a competition, WaitCompetitionCountDown calls it instead.
		        BackgroundSlider.value -= 0.25f*Time.deltaTime;
		        if (ChangeSceneTime <= 0)
		        {
		            BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
		            BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
		            BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
		            const float time = 1;
		            if (change_scene_over_state != GameState_42000106.GameState_FishCompetition)
		            {
		                Invoke("InvokeChangeSceneEnd", time);
		            }
		        }
		    }

		    // 锁定停止时间
		    if (FishStopTime > 0)
		    {
		        FishStopTime -= Time.deltaTime;
		    }

		    // 鼠标松开
		    if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
		    {
                IsPressMouse = false;
		    }

		    // 跑电时间
		    if (m_GameManager.PaoDianLeftTime > 0)
		    {
		        m_GameManager.PaoDianLeftTime -= Time.deltaTime;
		    }

		    // 射击冷却
		    if (ShotGunIntervalTime > 0)
		    {
		        ShotGunIntervalTime -= Time.deltaTime;
		    }

		    //主玩家
		    if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
		    {
		        // Escape releases any lock and then toggles the settlement popup through
		        // OnBtnJieSuan.
		        if (Input.GetKeyDown(KeyCode.Escape))
		        {
		            if (MyPlayerGroup.FollowTargetFish != null)
		            {
		                Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
		            }
		            OnBtnJieSuan();
		        }
		        if (m_GameManager.CurrentGameState != GameState_42000106.GameState_Jiesuan && UI_Chat == null)
		        {
		            //快捷锁定  w s
		            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
		            {
		                // Quick lock works only outside settlement and with chat closed. W or Up
		                // cycles through fish of kinds 14 to 20 in list order: it locks the first
		                // fish whose ID is above the last one locked, or else wraps to the first
		                // fish. With IDs 5, 9, 12 and BigFishID 9, a press locks 12; the next
		                // press finds nothing above 12 and locks 5.
		                List<Fish_42000106> bigFishList = new List<Fish_42000106>();
		                for (int j = 0; j < FishList.Count; j++)
		                {
		                    //鲨鱼 珊瑚
		                    if (FishList[j].FishData.btFishKind >= 14 && FishList[j].FishData.btFishKind <= 20)
		                    {
		                        bigFishList.Add(FishList[j]);
		                    }
		                }
		                bool isChange = false;
		                for (int j = 0; j < bigFishList.Count; j++)
		                {
		                    if (bigFishList[j].FishData.dwFishID > BigFishID)
		                    {
		                        isChange = true;
		                        BigFishID = bigFishList[j].FishData.dwFishID;
		                        Send_LockFish(true, bigFishList[j].FishData.dwFishID, bigFishList[j]);
		                        break;
		                    }
		                }
		                if (!isChange && bigFishList.Count > 0)
		                {
		                    BigFishID = bigFishList[0].FishData.dwFishID;
		                    Send_LockFish(true, bigFishList[0].FishData.dwFishID, bigFishList[0]);
		                }
		            }
		            else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		            {
		                // S or Down does the same for kind 21 fish, tracked by RedFishID.
		                List<Fish_42000106> redFishList = new List<Fish_42000106>();
		                for (int j = 0; j < FishList.Count; j++)
		                {
		                    if (FishList[j].FishData.btFishKind == 21)
		                    {
		                        redFishList.Add(FishList[j]);
		                    }
		                }
		                bool isChange = false;
		                for (int j = 0; j < redFishList.Count; j++)
		                {
		                    if (redFishList[j].FishData.dwFishID > RedFishID)
		                    {
		                        isChange = true;
		                        RedFishID = redFishList[j].FishData.dwFishID;
		                        Send_LockFish(true, redFishList[j].FishData.dwFishID, redFishList[j]);
		                        break;
		                    }
		                }
		                if (!isChange && redFishList.Count > 0)
		                {
		                    RedFishID = redFishList[0].FishData.dwFishID;
		                    Send_LockFish(true, redFishList[0].FishData.dwFishID, redFishList[0]);
		                }
		            }
		        }
		        if (UI_Chat == null)
		        {
		            // Releasing any quick-lock key drops the lock, so these locks last only while
		            // the key is held.
		            if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.W) ||
		                Input.GetKeyUp(KeyCode.UpArrow))
		            {
		                if (MyPlayerGroup.FollowTargetFish != null)
		                {
		                    Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
		                }
		            }
		        }
		        //射击动作
		        IsShotAction = (UI_Chat == null && Input.GetKey(KeyCode.Space)) || IsPressMouse || IsAutoShot;
		        //没有操作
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
		        // Idle exit. After iClientNotOperateTipTimes seconds without a shot action, the
		        // exit note appears and a second timer starts. The label shows iClientExitTimes
		        // minus the whole seconds elapsed, for example 30 - 12 = 18 after 12.7 seconds,
		        // and the game quits when this reaches zero. Any shot action hides the note and
		        // resets both timers.
		        if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
		        {
		            if (ExitTimeOut <= 0)
		            {
		                ExitTimeOut = 0;
		                Obj_ExitNote.SetActive(true);
		            }

		            ExitTimeOut += Time.deltaTime;
		            int newValue = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
		            if (newValue <= 0)
		            {
		                m_GameManager.GameBase_QuitGame();
		                return;
		            }
		            UILbl_ExitTime.text = newValue.ToString();
		        }

		        //旋转炮台
		        RotationGun();

		        if (IsShotAction)
		        {
		            IsPlayShotGun();
		        }
		        //改变子弹消耗
		        if (UI_Chat == null)
		        {
		            // Scroll down, comma, minus or PageDown steps the cannon level down; scroll
		            // up, period, equals or PageUp steps it up. Both wrap at the ends.
		            if ((Input.GetAxis("Mouse ScrollWheel") < 0) || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) ||
		                Input.GetKeyDown(KeyCode.PageDown))
		            {
		                ChangGunCode(true);
		            }
		            else if ((Input.GetAxis("Mouse ScrollWheel") > 0) || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) ||
		                     Input.GetKeyDown(KeyCode.PageUp))
		            {
		                ChangGunCode(false);
		            }
		        }

		        //最大
		        if (Input.GetKeyDown(KeyCode.Home))
		        {
		            // Home jumps to the highest configured level and End to level 0. The second
		            // argument tells the seat whether that level's show number is the Double
		            // skill.
		            m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
		            MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
		                                         m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == (int)SkillsType.Double);
		        }
		        //最小
		        else if (Input.GetKeyDown(KeyCode.End))
		        {
		            m_GameManager.MyGunLevel = 0;
		            MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
		                                         m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == (int)SkillsType.Double);
		        }
		    }
		}

	    /// <summary>
	    /// 旋转炮台
	    /// </summary>
	    public void RotationGun()
	    {
	        // Aims the own cannon. Nothing changes while the pointer is over a collider tagged
	        // paozuo or while a fish is locked. The arrow keys turn the gun 40 degrees per second
	        // but keep only angles in 0 to 90 or 270 to 360, with a few degrees of slack. Unity
	        // reports z in 0 to 360, so a step from 88 to 92 is refused. Otherwise the gun points
	        // from the seat centre toward the mouse; Vector3.Angle is unsigned, so the result
	        // minus 90 lies between -90 and 90.
	        Ray ray = UICamera.camera.ScreenPointToRay(Input.mousePosition);
	        RaycastHit hit;
	        if (Physics.Raycast(ray, out hit, 100) && hit.transform.tag == "paozuo")
	        {
	            return;
	        }
	        if (MyPlayerGroup.FollowTargetFish == null)
	        {
	            if (Input.GetKey(KeyCode.LeftArrow))
	            {
	                float angles = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
	                angles += Time.deltaTime*40;
	                if ((angles >= -5 && angles <= 90) || (angles >= 270 && angles <= 365))
	                {
	                    MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angles);
	                }
	            }
	            else if (Input.GetKey(KeyCode.RightArrow))
	            {
	                float angles = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
	                angles -= Time.deltaTime*40;
	                if ((angles >= -5 && angles <= 90) || (angles >= 270 && angles <= 365))
	                {
	                    MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angles);
	                }
	            }
	            else
	            {
	                NewMouseVect = Input.mousePosition;
	                if (NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width && NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height &&
	                    !NewMouseVect.Equals(OldMouseVect))
	                {
	                    OldMouseVect = NewMouseVect;
	                    Vector3 endPoint = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0);
	                    MouseDiretion =
	                        (endPoint -
	                         new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, endPoint.z)).normalized;
	                    float rote = Vector3.Angle(MouseDiretion, Vector3.right);
	                    MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, rote - 90);
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// 切换炮弹等级
	    /// </summary>
	    /// <param name="UpOrDown"></param>
	    public void ChangGunCode(bool UpOrDown)
	    {
		    // UpOrDown true steps the level down and false steps it up, wrapping around. With 10
		    // levels, down from 0 gives 9 and up from 9 gives 0. The switch sound plays on every
		    // call.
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
	            MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
	                                         m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == (int)SkillsType.Double);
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
	            MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
	                                         m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == (int)SkillsType.Double);
	        }
	    }
	    private void PlayerChangGunCodeAudio()
		{
			Audio_Gun.volume=GameSet.GameMusicVolume;
			Audio_Gun.PlayOneShot(AudioClip_SwitGun);
		}
	    /// <summary>
	    /// 射击
	    /// </summary>
	    public void IsPlayShotGun()
	    {
	        // Fires one bullet only when every gate passes: not in settlement, no YuZhen note, the
	        // competition start countdown at zero, the cooldown over, and enough money to start.
	        // The shot also needs money of at least the cannon value and fewer own bullets on
	        // screen than nBulletCountInSereen; otherwise nothing happens. Only a failed
	        // start-money check shows a message and turns auto-shot off.
	        if (m_GameManager.CurrentGameState != GameState_42000106.GameState_Jiesuan)
	        {
	            if (!IsYuZhenNote && competition_start_count_down <= 0)
                {
                    if (ShotGunIntervalTime <= 0)
                    {
                        if (m_GameManager.IsEnoughMoneyOnStart)
                        {
                            if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel] &&
                                MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                            {
                                // Bullet IDs count up and restart after passing 60000, so after
                                // 60001 the next ID is 1. The same ID goes to the local bullet and
                                // to the server message.
                                if (GameManager_42000106.Instance.BulletIDControl > 60000)
                                {
                                    GameManager_42000106.Instance.BulletIDControl = 0;
                                }
                                GameManager_42000106.Instance.BulletIDControl++;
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

                                MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == (int)SkillsType.Double,
                                                      GameManager_42000106.Instance.BulletIDControl,
                                                      m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel],
                                                      MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0);
                                if (UI_Chat == null)
                                {
                                    // Holding D or speed mode gives 0.095 seconds between shots,
                                    // otherwise 0.17. With chat open, the interval is always 0.17.
                                    if (Input.GetKey(KeyCode.D)||isSpeed)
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
                                CMD_C_UserShoot tempMsg = new CMD_C_UserShoot();
                                tempMsg.byCannonLevelIndex = m_GameManager.MyGunLevel;
                                tempMsg.dwBulletID = GameManager_42000106.Instance.BulletIDControl;
                                // The angle is sent in tenths of a degree as a short, so 45.26
                                // degrees becomes 453.
                                tempMsg.fAngle = (short)(Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10));
                                is_shot_bullet = true;
                                m_GameManager.SendGameData(tempMsg, (int)MainGameType.Game1, (int)GameMsgS2CSub.Sub_S_UserHit);
                            }
                        }
                        else
                        {
                            ShowBoxMsg(string.Format("您的富贵豆低于{0}无法进行射击！", m_GameManager.ConfigData.iClientLessMoneyTip));
                            SetIsAutoShot(false);
                        }
                    }
                }
	        }
	    }

	    /// <summary>
	    /// 锁定鱼
	    /// </summary>
	    /// <param name="isLock"></param>
	    /// <param name="fishID"></param>
	    public void Send_LockFish(bool isLock, uint fishID,Fish_42000106 lockFish)
	    {
	        // Sets the local lock target first (null when releasing), then tells the server.
	        // Setting a lock also resets the fast-touch state of the input manager.
	        MyPlayerGroup.SetLockFish(lockFish);
	        CMD_C_LockFish temp = new CMD_C_LockFish();
	        temp.btLock = isLock ? (byte)1 : (byte)0;
	        temp.dwFishID = fishID;
	        if (isLock)
	        {
	            input_manager.ResetFastTouch();
	        }
	        m_GameManager.SendGameData(temp, (int)MainGameType.Game1, (int)GameMsgS2CSub.Sub_S_LockFish);
	    }
		#endregion
		
		#region 处理击中消息
		/// <summary>
		/// Applies one server hit result. The chair is mapped to a seat direction, and directions
		/// outside 0 to 5 are ignored. The seat's money changes only outside competition, and the
		/// hit sound plays only for the own seat when game volume is above zero. The fish with the
		/// hit ID gets a death effect by kind. Kind 19 and 21 effects also run at the net capture
		/// point when that fish is no longer in FishList.
		/// </summary>
		public void HandleHitFish(CMD_S_HitFish hitFishMsg,List<HitSubFishItem> hitFishItemList)
		{
			Fish_42000106 tempFish = null;
			int direct = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
			if (direct < 0 || direct > 5)
			{
				return;
			}
			if (PlayerGroups[direct].gameObject.activeInHierarchy)
			{
				if (!CurrentStateIsCompetition)
				{
					PlayerGroups[direct].ChangeMoney(hitFishMsg.iFishScore);
				}
			}
			if (GameSet.GameMusicVolume>0 && hitFishMsg.wChairID==m_GameManager.MyUserInfo.iDeskStation)
			{
                StartCoroutine(GetFishAudioPathByFishKind(hitFishMsg.btFishKind));
			}
			Vector3 playerGroupPos = PlayerGroups[direct].Trans_Center.position;

			List<MoneyPoint> moneyPointList = new List<MoneyPoint>();
			float effectTime = 0;
			// Random.Range with ints excludes the upper bound, so this is 0 or 1. It is passed on
			// as the effect type.
			int thunderRandInt = Random.Range(0, 2);

			int hitFishItemCount = FishList.Count;
			for (int i = 0; i < hitFishItemCount; i++)
			{
				if (FishList[i] == null)
				{
					continue;    
				}
				if (FishList[i].FishData.dwFishID == hitFishMsg.dwFishID)
				{
					tempFish = FishList[i];
					switch (hitFishMsg.btFishKind)
					{
						case 19://炸弹鱼
						{
							// Kind 19 pays base multiple times cannon value, for example 100 × 10
							// = 1000, with a 3-second effect time. It also stops the ring
							// formation coroutine and starts DestroyBombFishs for the clear.
							int fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
							int tempMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
							effectTime = 3f;
							PlayDeadAnimation(tempFish, playerGroupPos, tempMoney, fishBeiLv, moneyPointList, ref effectTime);
							StopCoroutine("CreateCircleFish");
							CircleFishRound++;
							StartCoroutine(DestroyBombFishs(hitFishMsg, hitFishItemList, playerGroupPos, tempFish.GetFishLocalPosition(), moneyPointList, thunderRandInt, effectTime));
							GameObject tempGo = Instantiate(Dic_Assets_Particle["Particle_Boom"]) as GameObject;
							tempGo.transform.parent = Parent_FirstUI;
							tempGo.transform.position = tempFish.gameObject.transform.position;
							tempGo.transform.localScale = Vector3.one;
							Destroy(tempGo, 5f);
							break;
						}

						case 21://海呐百川
						{
							// Kind 21 also kills every fish of the kind it carries in
							// FishKindGroup1 through DestroyRedFishs, with a 2-second effect time.
							int fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
							int tempMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
							effectTime = 2f;
							PlayDeadAnimation(tempFish, playerGroupPos, tempMoney, fishBeiLv, moneyPointList, ref effectTime);
							GameObject tempGo = Instantiate(Dic_Assets_Particle["Particle_Hainabaichuan"]) as GameObject;
							tempGo.transform.parent = Parent_FirstUI;
							tempGo.transform.position = tempFish.gameObject.transform.position;
							tempGo.transform.localScale = Vector3.one;
							Destroy(tempGo, 5f);
							bool isYellowThunder = false;
							DestroyRedFishs(hitFishMsg, playerGroupPos, tempFish.GetFishLocalPosition(), moneyPointList, thunderRandInt, effectTime - 0.1f, isYellowThunder);
							break;
						}
						case 22://大四喜
						{
							// Kind 22 shows its death and, after 0.2 seconds, a short-lived copy
							// of the FishKindGroup1 fish at the same spot via DaSiHaiDan. Its
							// multiple is the server score divided by the cannon value as an
							// integer, for example 2500 / 100 = 25.
							effectTime = 0.2f;
							int tempBeilv = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
							
							PlayDeadAnimation(tempFish, playerGroupPos, hitFishMsg.iFishScore, tempBeilv, moneyPointList, ref effectTime);
							CMD_S_FishTrace newFishData = new CMD_S_FishTrace();
							newFishData.btFishKind = (byte)hitFishMsg.FishKindGroup1;
							StartCoroutine(DaSiHaiDan(newFishData, tempFish.GetFishLocalPosition(), effectTime));
							break;
						}
						default:
						{
							// Other kinds use the server score. effectTime is 0 here, so
							// PlayDeadAnimation writes the fish's own destroy time back into it.
							int tempBeilv = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
							PlayDeadAnimation(tempFish, playerGroupPos, hitFishMsg.iFishScore, tempBeilv, moneyPointList, ref effectTime);
							break;
						}
					}
					break;
				}
			}
			if (tempFish!=null && tempFish.IsShake)
			{
				ShakeControl.Shake();
			}
			if (hitFishMsg.btFishKind == 19)
			{
				if (tempFish == null)
				{
					ShakeControl.Shake();
					Vector3 tempPoint = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
					effectTime = 3f;
					StartCoroutine(DestroyBombFishs(hitFishMsg, hitFishItemList, playerGroupPos, tempPoint, moneyPointList, thunderRandInt, effectTime));
				}
			}
			else if (hitFishMsg.btFishKind == 21)
			{
				if (tempFish == null)
				{
					Vector3 tempPoint = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
					effectTime = 2f;
					bool isYellowThunder = true;
					DestroyRedFishs(hitFishMsg, playerGroupPos, tempPoint, moneyPointList, thunderRandInt, effectTime, isYellowThunder);
				}
			}
			// Coins fly only if some death added a money point. With no effect time set they use 2
			// seconds, and they wait 0.1 seconds less than the effect time, so 1.5 becomes 1.4. No
			// coins fly in competition or when the hit fish was not found.
			if (moneyPointList.Count > 0)
			{
				if (effectTime == 0)
				{
					effectTime = 2f;
				}
                if (!CurrentStateIsCompetition && tempFish != null)
                {
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, effectTime - 0.1f, tempFish.FishData.btFishKind));
                }
			}
			// When the fish is already gone, a net still shows at the capture point: Trans_Net_2
			// for the Double show number and Trans_Net_3 otherwise. The net returns to its pool
			// after 0.75 seconds.
			if (tempFish == null)
			{
				Transform tempNet;
				if (m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] == (int)SkillsType.Double)
				{
					tempNet = GamePoolManager_42000106.Instance.NetSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_Net_2);
				}
				else
				{
					tempNet = GamePoolManager_42000106.Instance.NetSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_Net_3);
				}
				tempNet.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400, false);
				tempNet.localScale = Vector3.one;
				GamePoolManager_42000106.Instance.NetSpawnPool.Despawn(tempNet, 0.75f);
			}
			// The seat's money popup gets the score and its whole-number multiple; directions
			// above 2 are the top row.
			int itemFishBeilv = (int)(hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex]);
			PlayerGroups[direct].AddMoneyAnimation(hitFishMsg.iFishScore, itemFishBeilv, (direct > 2));
			bool isPlayEffect = false;
			//传奇鱼，Boss
			if (hitFishMsg.btFishKind == 18 || hitFishMsg.btFishKind == 19 || hitFishMsg.btFishKind == 20 || hitFishMsg.btFishKind == 21)
			{
				// Kinds 18 to 21 also show the seat's reward effect and play the big effect sound.
				isPlayEffect = true;
				PlayerGroups[direct].ShowMoneyRewardEffect(hitFishMsg.iFishScore, false);
			}
			if (isPlayEffect)
			{
				Audio_BigEffect.volume = GameSet.GameMusicVolume;
				Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);
			}
		}

		/// <summary>
		/// After the wait, spawns a one-point fish of the given kind at the position without adding
		/// it to FishList. It hides the first sprite, shows the dead sprite, and destroys the fish
		/// after 2.5 seconds.
		/// </summary>
		private IEnumerator DaSiHaiDan(CMD_S_FishTrace newFishData,Vector3 Vect,float waitimer)
		{
			yield return new WaitForSeconds(waitimer);
			List<FishPoint> Fish_Poin=new List<FishPoint>();
			FishPoint fishPoint0 = new FishPoint();
			fishPoint0.MovePoint =Vect;
			Fish_Poin.Add(fishPoint0);
			GameObject FishGone= CreateFish(newFishData, Fish_Poin, 215, false, false, false);
			Fish_42000106 FishGone_fish = FishGone.GetComponent<Fish_42000106>();
			if (FishGone_fish)
			{
				FishGone_fish.UISprite_Fishs[0].enabled = false;
				FishGone_fish.UISprite_FishDead.gameObject.SetActive(true);
			}
			Destroy(FishGone,2.5f);
		}

		/// <summary>
		/// Plays the coin hit sound at once. For kinds 10 and up, it also loads one of twelve death
		/// sounds, Fish0 to Fish11, picked at random. A call that finds AudioAssets set polls every
		/// 0.1 seconds until it clears. The clip then plays on the first idle source in
		/// Audio_DeadFishs, or not at all when every source is busy.
		/// </summary>
		public IEnumerator GetFishAudioPathByFishKind(byte fishKind)
		{
			
			Audio_HitAudio.volume=GameSet.GameMusicVolume;
			Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);
			string deadFishAudioPath = string.Empty;
			if (fishKind >= 10)
			{
				int randInt = Random.Range(0, 12);
				deadFishAudioPath = "Fish" + randInt;
			}
			if (!string.IsNullOrEmpty(deadFishAudioPath))
			{
				if (AudioAssets!=null)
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

		/// <summary>
		/// Kills every fish whose kind equals the hit's FishKindGroup1, working on a copy because
		/// DestroyFish removes from FishList. Visible fish play their death and pay base multiple
		/// times cannon value; hidden fish are destroyed at once. Queued spawn data of that kind is
		/// then dropped from FishByteDataList, and the index steps back after each removal so no
		/// entry is skipped.
		/// </summary>
		private void DestroyRedFishs(CMD_S_HitFish hitFishMsg, Vector3 tagetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime,bool isYellowThunder)
		{
			
			List<Fish_42000106> tempFishList = new List<Fish_42000106>(FishList);
			for (int i = 0; i < tempFishList.Count; i++)
			{
				Fish_42000106 tempFish = tempFishList[i];
				if (tempFish.FishData.btFishKind == hitFishMsg.FishKindGroup1)
				{
					tempFish.enabled = false;
					if (tempFish.IsCanSeen)
					{
						int tempMoney = 0;
						int fishBeiLv = 0;
						fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
						tempMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
						PlayDeadAnimation(tempFish, tagetPos, tempMoney, fishBeiLv, moneyPointList, ref effectTime);
					}
					else
					{
                        DestroyFish(tempFish, 0);
					}
				}
			}
			for (int i = 0; i < GameManager_42000106.Instance.FishByteDataList.Count; i++)
			{
				GameManager_42000106.FishDataS tempData = GameManager_42000106.Instance.FishByteDataList[i];
				if (tempData.tempMsg.btFishKind == hitFishMsg.FishKindGroup1)
				{
					GameManager_42000106.Instance.FishByteDataList.Remove(GameManager_42000106.Instance.FishByteDataList[i]);
					i--;
				}
			}
		}

		/// <summary>
		/// Clears the screen after 0.02 seconds, except in competition. Every fish except those
		/// with FishKindGroup2 98 is removed. Visible fish pay the score the server listed for
		/// their ID, or base multiple times cannon value when not listed; kinds 21 and 22 are
		/// valued by the kind they carry. Hidden fish are destroyed at once. Kind 22 deaths use
		/// their own 0.2-second timer, so the shared effect time is not changed by them. Both
		/// queued spawn lists are then emptied and WuKon_Num is reset.
		/// </summary>
		private IEnumerator DestroyBombFishs(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList,Vector3 tagetPos, Vector3 fishLocalPos, List<MoneyPoint> moneyPointList, int effectType, float effectTime)
		{
			yield return new WaitForSeconds(0.02f);
			if (CurrentStateIsCompetition)
			{
				yield break;
			}
			GameObject swordObj = Instantiate(Dic_Assets_Particle["Particle_Tooth"]) as GameObject;
			swordObj.transform.parent = Parent_FirstUI;
			swordObj.transform.position = Vector3.zero;
			swordObj.transform.localScale = Vector3.one;
			Destroy(swordObj, 5f);
			List<Fish_42000106> tempFishList = new List<Fish_42000106>(FishList);
			for (int i = 0; i < tempFishList.Count; i++)
			{
				Fish_42000106 tempFish = tempFishList[i];
				if (tempFish.FishData.FishKindGroup2 == 98)
				{
					continue;
				}
				FishList.Remove(tempFish);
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
								CMD_S_FishTrace newFishData = new CMD_S_FishTrace();
								newFishData.btFishKind = (byte)tempFish.FishData.FishKindGroup1;
								StartCoroutine(DaSiHaiDan(newFishData, tempFish.GetFishLocalPosition(), 0.2f));
								float timerHD = 0.2f;
								PlayDeadAnimation(tempFish, tagetPos,hitFishItemList[j].iFishScore, tempBeilv, moneyPointList, ref timerHD);
							}
							else
							{
								PlayDeadAnimation(tempFish, tagetPos, hitFishItemList[j].iFishScore, tempBeilv, moneyPointList, ref effectTime);
							}
						}
					}
					if (!hasValue)
					{
						int tempMoney = 0;
						int fishBeiLv = 0;
						if (tempFish.FishData.btFishKind == 21 || tempFish.FishData.btFishKind==22)
						{
							fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.FishKindGroup1 - 1].nBaseMultiple;
							tempMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
						}
						else
						{
							fishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
							tempMoney = fishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
						}
						if (tempFish.FishData.btFishKind == 22)
						{
							CMD_S_FishTrace newFishData = new CMD_S_FishTrace();
							newFishData.btFishKind = (byte)tempFish.FishData.FishKindGroup1;
							StartCoroutine(DaSiHaiDan(newFishData, tempFish.GetFishLocalPosition(), 0.2f));
							float timerHD = 0.2f;
							PlayDeadAnimation(tempFish, tagetPos, tempMoney, fishBeiLv, moneyPointList, ref timerHD);
						}
						else
						{
							PlayDeadAnimation(tempFish, tagetPos, tempMoney, fishBeiLv, moneyPointList, ref effectTime);
						}
					}
				}
				else
				{
					DestroyFish(tempFish, 0);
				}
			}
			m_GameManager.FishByteDataList.Clear();
			m_GameManager.SpecailFishByteDataList.Clear();
			WuKon_Num = 0;
		}

		/// <summary>
		/// Switches a fish to its death look. With a dead sprite, every normal sprite is hidden
		/// before the dead sprite is shown. Kinds 19 and 21 without one only hide their first
		/// sprite. Other fish queue their default animation clip if they have one.
		/// </summary>
		private void AddFishDeadAnimation(Fish_42000106 fishItem, bool isGroupFish)
		{
			if (fishItem.UISprite_FishDead != null)
			{
				//必须先隐藏
				foreach (var tempUISprite in fishItem.UISprite_Fishs)
				{
					if (tempUISprite)
					{
						tempUISprite.enabled = false;
					}
					
				}
				fishItem.UISprite_FishDead.gameObject.SetActive(true);
			}
			else
			{
				int fishKind=0;
				//海呐百川
				fishKind = fishItem.FishData.btFishKind;
				if (fishKind == 21 || fishKind == 19)
				{
					//美术通过UISprite来实现这样逻辑
					fishItem.UISprite_Fishs[0].enabled = false;
				}
				else
				{
					if (fishItem.gameObject.GetComponent<Animation>() != null)
					{
						if (fishItem.gameObject.GetComponent<Animation>().clip != null)
						{
							fishItem.gameObject.GetComponent<Animation>().PlayQueued(fishItem.gameObject.GetComponent<Animation>().clip.name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows one death and its rewards. The fish and any inner group fish move to depth 2350;
		/// the group fish is enabled only for that call. A positive amount spawns a pooled number
		/// label at the fish, and a positive multiple adds a money point for the coin flight. Kind
		/// 19 is destroyed at once; other fish after destroyTime, or, when that is 0, after the
		/// animation length plus 0.3 seconds, or 1.5 seconds without an animation. The chosen time
		/// is written back through ref so callers can reuse it.
		/// </summary>
		private void PlayDeadAnimation(Fish_42000106 fishItem,Vector3 tagetPos, int totalMoney, int beiLv, List<MoneyPoint> moneyPointList, ref float destroyTime)
		{
			fishItem.SetFishDepth(2350);		//让鱼更高
			//MARK: 播放鱼的死亡动画
			AddFishDeadAnimation(fishItem, false);
			if (!fishItem.transform.parent.Equals(Parent_Fish))
			{
				fishItem.transform.parent = Parent_Fish;
			}
			
			if (fishItem.GroupFish1 != null)
			{
				Fish_42000106 groupFish = fishItem.GroupFish1.GetComponent<Fish_42000106>();
				groupFish.enabled = true;
				groupFish.SetFishDepth(2350);
				groupFish.enabled = false;
				AddFishDeadAnimation(groupFish, true);
			}

			if (fishItem.gameObject.animation!=null)
			{
				fishItem.gameObject.animation.PlayQueued(fishItem.gameObject.animation.clip.name);
			}
			if (totalMoney > 0)
			{
				//MARK 生成金币
				Transform temp_money_assets = GamePoolManager_42000106.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_MoneyNum);
				Vector3 tempVect = fishItem.GetFishLocalPosition();
				temp_money_assets.localPosition = new Vector3(tempVect.x, tempVect.y, -1100);
				// Label size by kind: up to 6 gives 0.45, up to 10 gives 0.6, up to 14 gives 0.8,
				// and larger kinds are full size.
				if (fishItem.FishData.btFishKind <= 6)
				{
					temp_money_assets.localScale = Vector3.one * 0.45f;
				}
				else if (fishItem.FishData.btFishKind <= 10)
				{
					temp_money_assets.localScale = Vector3.one * 0.6f;
				}
				else if (fishItem.FishData.btFishKind <= 14)
				{
					temp_money_assets.localScale = Vector3.one * 0.8f;
				}
				else
				{
					temp_money_assets.localScale = Vector3.one;
				}
				temp_money_assets.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString();

				temp_money_assets.animation.PlayQueued(temp_money_assets.animation.clip.name);
				GamePoolManager_42000106.Instance.GoldNumSpawnPool.Despawn(temp_money_assets, temp_money_assets.animation.clip.length);
			}
			if (beiLv > 0)
			{
				MoneyPoint moneyPoint = new MoneyPoint();
				moneyPoint.FishPos = fishItem.GetFishLocalPosition();
				moneyPoint.TargetPos = tagetPos;
				moneyPoint.FishBeilv = beiLv;
				moneyPointList.Add(moneyPoint);
			}
			
			if (fishItem.FishData.btFishKind == 19)
			{
				DestroyFish(fishItem, 0);
			}
			else if (destroyTime > 0)
			{
				DestroyFish(fishItem, destroyTime);
				fishItem.DestroyFishTime = destroyTime;
			}
			else
			{
				if (fishItem.gameObject.animation !=null)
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
		/// Marks the fish dead and still, takes it out of FishList, and releases the own lock if
		/// this was the locked fish. The object is destroyed now, or after time seconds and stays
		/// visible until then.
		/// </summary>
		public void DestroyFish(Fish_42000106 fishItem, float time)
		{
			fishItem.IsCanMove = false;
			fishItem.FishStopID = 0;
			fishItem.IsDead = true;
			FishList.Remove(fishItem);
			if (fishItem.Equals(Instance.MyPlayerGroup.FollowTargetFish))
			{
				Instance.Send_LockFish(false, fishItem.FishData.dwFishID,null);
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
		/// After the wait, spawns coins for each money point. A multiple under 10 gives that many
		/// small coins 50 apart. A multiple of 10 or more gives big coins 70 apart, counted by
		/// FishID: 2 for kind 10, up to 11 for kinds 18 and 20, and 3 for unlisted kinds. Offsets
		/// start at minus half the row length along (1, 0.3, 1): three big coins sit at -105, -35
		/// and 35, and four small ones at -100, -50, 0 and 50. Each coin flies to the target at its
		/// own depth.
		/// </summary>
		private IEnumerator CreateMoneyGameObjectList(List<MoneyPoint> moneyPointList, float waitTime, int FishID)
		{
			yield return new WaitForSeconds(waitTime);
			for (int i = 0; i < moneyPointList.Count; i++)
			{
				MoneyPoint moneyPoint = moneyPointList[i];
				int moneyNum=moneyPoint.FishBeilv;
				if (moneyPoint.FishBeilv >= 10)
				{
					moneyNum = 3;
					switch (FishID)
					{
						case 10:
							moneyNum = 2;
							break;
						case 11:
							moneyNum = 3;
							break;
						case 12:
							moneyNum = 3;
							break;
						case 13:
							moneyNum = 4;
							break;
						case 14:
							moneyNum = 5;
							break;
						case 15:
							moneyNum = 5;
							break;
						case 16:
							moneyNum = 6;
							break;
						case 17:
							moneyNum = 8;
							break;
						case 18:
							moneyNum = 11;
							break;
						case 20:
							moneyNum = 11;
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
						moneyTrans = GamePoolManager_42000106.Instance.Money5Assets;
						distance = 70 * j - moneyNum * 70 / 2;
					}
					else
					{
						moneyTrans = GamePoolManager_42000106.Instance.Money1Assets;
						distance = 50 * j - moneyNum * 50 / 2;
					}
					Transform moneyGoTrans = GamePoolManager_42000106.Instance.GoldSpawnPool.Spawn(moneyTrans);
					moneyGoTrans.localScale = Vector3.one;
					moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;

					MoneyGold_42000106 moneyGold = moneyGoTrans.GetComponent<MoneyGold_42000106>();
					moneyGold.Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z));
				}
			}
		}

		private void PlaySplitAnimation(Fish_42000106 fishItem, int effectType)
		{
			GameObject splitObj;
			if (effectType == 0)
			{
				splitObj = Instantiate(Dic_Assets_Particle["Particle_PopoBlue"]) as GameObject;
			}
			else
			{
				splitObj = Instantiate(Dic_Assets_Particle["Particle_PopoGreen"]) as GameObject;
			}
			splitObj.transform.parent = Parent_FirstUI;
			splitObj.transform.localScale = Vector3.one;
			splitObj.transform.position = fishItem.gameObject.transform.position;
			Destroy(splitObj, 5f);
		}

		#endregion
	    
		private void PlayThunder(Vector3 sourceVect, Vector3 targetVect, int randInt, float effectTime, bool isYellow)
		{
			Vector3 direct = targetVect - sourceVect;
			Transform newTrans;
			if (isYellow)
			{
				newTrans = GamePoolManager_42000106.Instance.ThunderSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_ThunderYellow);
			}
			else if (randInt == 0)
			{
				newTrans = GamePoolManager_42000106.Instance.ThunderSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_ThunderBlue);
			}
			else
			{
				newTrans = GamePoolManager_42000106.Instance.ThunderSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_ThunderPink);
			} 
			newTrans.localScale = Vector3.one;
			newTrans.localPosition = sourceVect;
			float angles = Vector3.Angle(direct, Vector3.right);
			float realAngles = targetVect.y > sourceVect.y ? angles : -angles;
			newTrans.localEulerAngles = new Vector3(0, 0, realAngles);
			EffectThunder_42000106 thunderController = newTrans.GetComponent<EffectThunder_42000106>();
			thunderController.StartEffect((int)direct.magnitude, effectTime);
		}
		
		#region 范围背景&切换场景

		/// <summary>
		/// Finishes a scene change. It applies the pending state, makes the new background the
		/// visible one, clears the fish stop and its effect, and destroys every fish through a copy
		/// of the list. It then resets the counters, restarts the music, reloads the fish XML and
		/// frees unused assets.
		/// </summary>
		private void InvokeChangeSceneEnd()
		{
			m_GameManager.CurrentGameState = change_scene_over_state;
			BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
			BackgroundSlider.thumb.gameObject.SetActive(false);
            FishStopID = 0;
            FishStopTime = 0;
			if (Obj_DingEffect!=null)
			{
				Destroy (Obj_DingEffect);
			}
            List<Fish_42000106> tempFishList = new List<Fish_42000106>(FishList);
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
	        System.GC.Collect();
		}

		/// <summary>
		/// Starts a scene change to background imgIndex. In a competition it first starts the start
		/// countdown and the formation preload, then waits half the start countdown in whole
		/// seconds (15 gives 7). It then runs the optional action and sets the 4-second wipe that
		/// Update plays. Finally it loads the background into the slider's back widget, hides the
		/// thumb during competitions, and plays the wave sound.
		/// </summary>
		public IEnumerator ChangeSence(int imgIndex,System.Action _action = null)
		{
            if (change_scene_over_state == GameState_42000106.GameState_FishCompetition)
            {
                StartCoroutine(WaitCompetitionCountDown());
                StartCoroutine(PreLoadFishZhen());
                yield return new WaitForSeconds((int)(competition_start_count_down / 2));
            }
            if (_action != null)
            {
                _action();
            }
            ChangeSceneTime = 4f;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return assets;
            if (assets != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = assets.assetBundle.mainAsset as Texture;
                BackgroundSlider.value = 1;
                BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
                BackgroundSlider.thumb.gameObject.SetActive(!(change_scene_over_state==GameState_42000106.GameState_FishCompetition));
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
        /// Sets the background image without the wipe. BGAssets serves as a busy flag and is
        /// cleared after each load, including a failed one.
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
		#endregion
	
		#region 生成 鱼，洞  
	    public void CreateFish()
	    {
	    }
        /// <summary>
        /// Builds rings around the server centre. Each fish gets two points: the centre and a spot
        /// 10 units away, found by rotating the left vector by 360/n degrees per fish. With 8 fish
        /// per ring, fish 2 is turned 90 degrees to (0, -1) and heads for the centre plus (0, -10).
        /// Rings with no fish are skipped, and one frame passes between rings.
        /// </summary>
        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID)
        {
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            FishPoint fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = (float)(msg.nSpead * 0.01);
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                float angle = (360.0f / (float)msg.nFishCountEveryCircle);
                for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                {
                    List<FishPoint> fishPointList = new List<FishPoint>();
                    fishPointList.Add(fishPoint0);
                    float degAngle = angle * j * Mathf.Deg2Rad;
                    float sinDegAngle = Mathf.Sin(degAngle);
                    float cosDegAngle = Mathf.Cos(degAngle);
                    Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle,
                                                    beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                    //MARK    10  是半径
                    Vector3 newPoint = newDirect * 10 + centerPoint;

                    FishPoint fishPoint1 = new FishPoint();
                    fishPoint1.MovePoint = newPoint;
                    fishPoint1.MoveSpeed = (float)(msg.nSpead * 0.01);

                    fishPointList.Add(fishPoint1);

                    CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                    // FishID holds the IDs ring by ring, nFishCountEveryCircle per ring.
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
		/// <summary>
		/// 创建鱼阵
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="depth"></param>
		public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
		{
			// Works like the YuZhen rings, with three differences. IDs count from dwStartFishID,
			// and the fish matching dwRedFishID becomes kind 21 carrying the ring kind. If
			// DeadRedFishList holds the formation's fish, it first waits 21 polls of 0.1 seconds.
			// The centre is the live fish with dwFishID when found, otherwise the server point.
			// Rings spawn only in normal play, 1.2, 1.5 or 2 seconds apart by kind.
			int circleRound = CircleFishRound;
			Fish_42000106 redFish = DeadRedFishList.Find(item =>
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

			#region 计算路线
			#region 计算蝴蝶鱼
			float waitTime = 2;
			if (msg.btFishKind <= 4)
			{
				waitTime = 1.2f;
			}
			else if (msg.btFishKind > 4 && msg.btFishKind <= 8)//蝴蝶鱼或者兔子鱼
			{
				waitTime = 1.5f;
			}
			#endregion
			#region 计算鱼路线
			for (int j = 0; j < FishList.Count; j++)
			{
				if (FishList[j].FishData.dwFishID == msg.dwFishID)
				{
					Debug.LogError(" 查找到了这条百发百中的鱼！");
					centerPoint = FishList[j].gameObject.transform.localPosition;
				}
			}
			#endregion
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
				if (m_GameManager.CurrentGameState == GameState_42000106.GameState_InGame)
				{
					float angle = (360 / (float)msg.nFishCountEveryCircle);
					for (int j = 0; j < msg.nFishCountEveryCircle; j++)
					{
						List<FishPoint> fishPointList = new List<FishPoint>();
						fishPointList.Add(fishPoint0);
						float degAngle = angle * j * Mathf.Deg2Rad;
						float sinDegAngle = Mathf.Sin(degAngle);
						float cosDegAngle = Mathf.Cos(degAngle);
						Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle,
						                               beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
						//MARK    10  是半径
						Vector3 newPoint = newDirect * 10 + centerPoint;

						FishPoint fishPoint1 = new FishPoint();
						fishPoint1.MovePoint = newPoint;
						fishPoint1.MoveSpeed = (float)(msg.nSpead * 0.01);

						fishPointList.Add(fishPoint1);

						CMD_S_FishTrace fishData = new CMD_S_FishTrace();

						// Example: with start ID 1000 and 8 fish per ring, ring 1 fish 3 gets 1000
						// + 8 + 3 = 1011.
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
			}
		}

		/// <summary>
		/// Spawns nFishCount fish in a line on the same path. The direction runs from point 1 back
		/// toward point 0, so fish i gets an extra first point nFishDistance × i further back. With
		/// distance 50, the fish with i = 2 starts 100 units behind the first. With fewer than two
		/// points it logs an error and spawns nothing.
		/// </summary>
		public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
		{
			if (pointsList.Count < 2)
			{
				Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
				return;
			}
			Vector3 direct = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
			for (uint i = 0; i < specialTrace.nFishCount; i++)
			{
				CMD_S_FishTrace fishData = new CMD_S_FishTrace();
				fishData.btFishKind = specialTrace.btFishKind;
				fishData.dwFishID = specialTrace.dwStartFishID + i;
				fishData.nInitCount = (short)pointsList.Count;

				List<FishPoint> tempPointsList = new List<FishPoint>(pointsList);
				if (i != 0)
				{
					FishPoint tempPointZero = new FishPoint();
					tempPointZero.MovePoint = direct * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
					tempPointZero.MoveSpeed = pointsList[0].MoveSpeed;
					tempPointsList.Insert(0, tempPointZero);
				}

				CreateFish(fishData, tempPointsList, depth, true, true);
			}
		}


        /// <summary>
        /// 获取鱼的层级
        /// </summary>
        /// <param name="fishKind"></param>
        /// <returns></returns>
        public int GetFishDepthByFishKind(int fishKind)
        {
            // Random.Range with ints excludes the top, so kinds up to 7 get 49 to 51, kinds 8 to
            // 16 and 28 get 47 to 50, kind 29 gets 40, kind 26 gets 11, and all others get 12 or
            // 13.
            if (fishKind <= 7)//小鱼
            {
                return Random.Range(49, 52);
            }
            else if ((fishKind >= 8 && fishKind <= 16) || fishKind == 28)//中鱼
            {
                return Random.Range(47, 51);
            }
            else if (fishKind == 29)//小鱼
            {
                return 40;
            }
            else if (fishKind == 26)//15,16  小炸弹 钻壳
            {
                return 11;
            }
            else
            {
                return Random.Range(12, 14);
            }
        }

        /// <summary>
        /// 获得鱼阵的鱼层级
        /// </summary>
        /// <param name="fishKind"></param>
        /// <returns></returns>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            // Formation fish use the mirrored depth, 60 minus the normal one, so 50 becomes 10;
            // kind 23 is fixed at 10.
            if (fishKind == 23)
            {
                return 10;
            }
            else
            {
                return (60 - GetFishDepthByFishKind(fishKind));
            }
        }

		//点，速度+位置
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList, bool _is_clone = false)
		{
            // Creates one fish and returns its object. It returns null in settlement, before
            // config arrives, and for a non-clone FishKindGroup2 98 fish while the pending state
            // is competition or one already exists. Fish added to FishList take their depth from
            // GetFishLayer. In competition the object comes from the formation pool when possible,
            // scaled 1.8 for FishKindGroup2 99 and 100 and 0.5 otherwise. The box collider width
            // is divided by that scale, so width 2 at 0.5 becomes 4. Moving 99 and 100 fish stop
            // for competition_count_down.
            if(isAddToFishList)
            {
                depth = GetFishLayer;
            }
			if (m_GameManager.CurrentGameState == GameState_42000106.GameState_Jiesuan)
			{
				return null;
			}
			if (!m_GameManager.HasReceiveConfigData)
			{
				return null;
			}
			//深海一锅端
			if (fishData.FishKindGroup2 == 98 && !_is_clone)
			{   
				if (change_scene_over_state == GameState_42000106.GameState_FishCompetition)
				{
					return null;
				}
				Fish_42000106 existFish = FishList.Find(item=>
					{
						return item.FishData.FishKindGroup2 == 98;
					});
				if (existFish != null)
				{
					return null;
				}
			}
			GameObject newFishObj;
            Vector3 vector = Vector3.one;
            if (CurrentStateIsCompetition)
            {
                if (fishData.FishKindGroup2 == 99)
                {
                    newFishObj = GetFishInPool(fishData.btFishKind);
                    if (newFishObj == null) 
                    {
                        newFishObj = Instantiate(competition_little_boss_fish) as GameObject;
                    }
                    vector = Vector3.one * 1.8f;
                }
                else if (fishData.FishKindGroup2 == 100)
                {
                    newFishObj = GetFishInPool(fishData.btFishKind);
                    if (newFishObj == null) 
                    {
                        newFishObj = Instantiate(competition_big_boss_fish) as GameObject;
                    }
                    vector = Vector3.one * 1.8f;
                }
                else
                {
                    newFishObj = GetFishInPool(fishData.btFishKind);
                    if (newFishObj == null)
                    {
                        Debug.LogWarning("没从内存池中拿鱼");
                        newFishObj = Instantiate(Assets_Fish[fishData.btFishKind]) as GameObject;
                    }
                    vector = Vector3.one * 0.5f;
                }
                Vector3 _box_size = newFishObj.GetComponent<BoxCollider>().size;
                newFishObj.GetComponent<BoxCollider>().size = new Vector3(_box_size.x / vector.x, _box_size.y, _box_size.z);
            }
            else if (fishData.FishKindGroup2 == 98)
            {
                newFishObj = Instantiate(competition_fish) as GameObject;
            }
            else
            {
                newFishObj = Instantiate(Assets_Fish[fishData.btFishKind]) as GameObject;
            }
			newFishObj.transform.parent = Parent_Fish;
            newFishObj.layer = LayerMask.NameToLayer("Fish");
			newFishObj.transform.localPosition = pointsList[0].MovePoint;
            newFishObj.transform.localScale = vector;
			newFishObj.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID;
			Fish_42000106 tempFish = newFishObj.GetComponent<Fish_42000106>();
			tempFish.FishPointList = pointsList;
			tempFish.FishData = fishData;
			bool isLocateBottom =false;
			if (fishData.btFishKind == 21)//海呐百川
			{
				isLocateBottom=true;
				if (isAddToFishList)
				{
					// Kind 21 draws a further depth; its inner fish of kind FishKindGroup1 takes
					// that depth and the outer fish sits 3 below it.
					depth = GetFishLayer;
				}
				tempFish.GroupFish1 = CreateGroupFish(fishData.FishKindGroup1, tempFish.Parent_GroupFish1, true, depth);
			}

			if (!isLocateBottom)
			{
				tempFish.SetFishDepth(depth);
			}
			else
			{
				tempFish.SetFishDepth(depth-3);
			}

			if (isInitMove)
			{
				tempFish.InitMoveData();
                if (fishData.FishKindGroup2 == 99 || fishData.FishKindGroup2 == 100)
                {
                    tempFish.SetStopTime(competition_count_down);
                }
			}
			if (isAddToFishList)
			{
				FishList.Add(tempFish);
			}
			return newFishObj;
		}

		/// <summary>
		/// Builds the inner fish of a kind 21 fish at its parent's origin. Its collider and Fish
		/// component are off, so it only follows the parent, and SetGroupFishScale sizes it.
		/// </summary>
		private GameObject CreateGroupFish(byte groupKind, Transform parentTrans, bool isRed, int depth)
		{
			GameObject fishObj = Instantiate(Assets_Fish[groupKind]) as GameObject;
			fishObj.transform.parent = parentTrans;
			fishObj.transform.localPosition = Vector3.zero;
			fishObj.transform.localEulerAngles = Vector3.zero;
			fishObj.collider.enabled = false;
			Fish_42000106 tempFish = fishObj.GetComponent<Fish_42000106>();
			tempFish.SetFishDepth(depth);
			tempFish.GroupFishKind = groupKind;
			tempFish.SetGroupFishScale();
			tempFish.enabled = false;
			return fishObj;
		}
		#endregion

		#region 设置UI 界面
		/// <summary>
		/// UIBtn_AutoShot is the button shown while auto-shot is on, and UIBtn_CancelAutoShot the
		/// one shown while it is off.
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
		/// A click first closes an open settlement or popup and stops there; auto-shot turns on
		/// only when neither is open.
		/// </summary>
		private void OnBtnAutoShot()
		{
			if (UI_Settlement != null)
			{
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

		private void OnBtnCancelAutoShot()
		{
			SetIsAutoShot(false);
		}

		/// <summary>
		/// 结算
		/// </summary>
		public void OnBtnJieSuan()
		{
			// Toggles the settlement. An open one is closed; otherwise any popup is destroyed, the
			// lock released and the settlement loaded.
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
            if (MyPlayerGroup.FollowTargetFish != null)
            {
                Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
            }
			StartCoroutine(CreateJieSuan());
            
		}

		bool is_loading_jiesuan = false;

		/// <summary>
		/// is_loading_jiesuan drops repeat clicks during the download. Auto-shot turns off, and the
		/// settlement request goes to the server only after the panel exists.
		/// </summary>
		private IEnumerator CreateJieSuan()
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
			SetIsAutoShot(false);
			assets.assetBundle.Unload(false);
            Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			m_GameManager.SendGameData((int)MainGameType.Game1, (int)GameMsgS2CSub.Sub_S_Sattlement);
		}

		/// <summary>
		/// Same toggle pattern as help, multiplier and competition: a second click closes the open
		/// panel instead of loading another.
		/// </summary>
		private void OnBtnGameSet()
		{
			if (UI_GameSet != null)
			{
				Loading.Instance.DestroyGameObject(UI_GameSet.gameObject);
				return;
			}
			if (CurrentBoxObj != null)
			{
				Destroy(CurrentBoxObj);
			}
			StartCoroutine(CreateGameSet());
		}

		private IEnumerator CreateGameSet()
		{
			WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Set.u3d"));
			yield return assets;
			CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
			CurrentBoxObj.transform.parent = Parent_SecondUI;
			CurrentBoxObj.transform.localPosition = Vector3.zero;
			CurrentBoxObj.transform.localScale = Vector3.one;
			UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_42000106>();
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
        /// Shows the button matching the state. Turning locking off also tells the server to
        /// release the fish currently followed.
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

		private void OnBtnSpeed()
		{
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

		private void OnBtnBeilv()
		{
			if (UI_Beilv != null)
			{
				UI_Beilv.DestroyGameObject();
				return;
			}
			if (CurrentBoxObj != null)
			{
				Destroy(CurrentBoxObj);
			}
			StartCoroutine(CreateBeilv());
		}
		
		
		private IEnumerator CreateBeilv()
		{
			WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishBase.u3d"));
			yield return assets;
			CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
			CurrentBoxObj.transform.parent = Parent_SecondUI;
			CurrentBoxObj.transform.localPosition = Vector3.zero;
			CurrentBoxObj.transform.localScale = Vector3.one;
			UI_Beilv = CurrentBoxObj.GetComponent<UIHelp_42000106>();
			assets.assetBundle.Unload(false);
			SetIsAutoShot(false);
		}


		#region  帮助
		public void OnBtnHelp()
		{
			if (UI_Help != null)
			{
				UI_Help.DestroyGameObject();
				return;
			}
			if (CurrentBoxObj != null)
			{
				Destroy(CurrentBoxObj);
			}
			StartCoroutine(CreateGameHelp());
		}
		
		
		private IEnumerator CreateGameHelp()
		{
			WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishBase.u3d"));
			yield return assets;
			CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
			CurrentBoxObj.transform.parent = Parent_SecondUI;
			CurrentBoxObj.transform.localPosition = Vector3.zero;
			CurrentBoxObj.transform.localScale = Vector3.one;
			UI_Help = CurrentBoxObj.GetComponent<UIHelp_42000106>();
			assets.assetBundle.Unload(false);
			SetIsAutoShot(false);
		}
		#endregion
		#endregion

        #region 赛事

        public void OnBtnCompetition()
        {
            if (UI_Competition != null)
            {
                UI_Competition.DestroyGameObject();
                return;
            }
            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
            }
            StartCoroutine(CompetitionLoad());
        }

        private IEnumerator CompetitionLoad()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishGame_Group.u3d"));
            yield return assets;
            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Competition = CurrentBoxObj.GetComponent<UICompetition>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }

        /// <summary>
        /// Shows the competition button when iIsOpen is 1 and re-lays the left buttons around it.
        /// It also stores the rule for UICompetition, refreshes an open panel, and shows the
        /// waiting note while iWaitComOverTime is positive.
        /// </summary>
        public void CompetitionRule(CMD_S_CompetitionRule _rule)
        {
            if (_rule.iIsOpen == 1)
            {
                UIBtn_Competition.gameObject.SetActive(true);
            }
            else
            {
                UIBtn_Competition.gameObject.SetActive(false);
            }
            LeftButtonLayout();
            UICompetition.CompetitionRuleData = _rule;
            if (UI_Competition != null)
            {
                UI_Competition.RefreshUI();
            }
            SetCompetitionNote(_rule.iWaitComOverTime>0);
        }

        /// <summary>
        /// Counts the start countdown down once a second with a tick sound, showing it on a reward
        /// panel built once. At 1 second the panel hides; if the right side is retracted, this
        /// waits until left_btn_parent's second TweenPosition finishes. It stops early if the
        /// pending state leaves competition. Otherwise, at zero it starts the competition timer and
        /// ends the scene change at once.
        /// </summary>
        private IEnumerator WaitCompetitionCountDown()
        {
            competition_count_down = 60;
            if (ui_competition_reward == null)
            {
                GameObject _reward_panel = Instantiate(competition_reward) as GameObject;
                _reward_panel.transform.parent = Parent_SecondUI;
                _reward_panel.transform.localPosition = Vector3.zero;
                _reward_panel.transform.localScale = Vector3.one;
                ui_competition_reward = _reward_panel.GetComponent<UICompetition_Reward>();
                ui_competition_reward.Show(competition_start_count_down);
            }

            while (competition_start_count_down > 0)
            {
                if (change_scene_over_state != GameState_42000106.GameState_FishCompetition)
                {
                    yield break;
                }
                competition_start_count_down--;
                ui_competition_reward.UpdateTime(competition_start_count_down);
                if (AudioClip_CountDown != null)
                {
                    Audio_CountDown.volume = GameSet.GameMusicVolume;
                    Audio_CountDown.PlayOneShot(AudioClip_CountDown);
                }
                if (competition_start_count_down == 1 && ui_competition_reward != null)
                {
                    if (is_retract_right_btn)
                    {
                        ClickRightRetractBtn();
                        TweenPosition _tweenr = left_btn_parent.GetComponents<TweenPosition>()[1];
                        _tweenr.AddOnFinished(()=> {
                            ui_competition_reward.Hide(UIBtn_Competition.gameObject);
                            _tweenr.onFinished.Clear();
                        });
                    }
                    else
                    {
                        ui_competition_reward.Hide(UIBtn_Competition.gameObject);
                    }
                    
                }
                yield return new WaitForSeconds(1);
            }
            StartCoroutine(CompetitionStart());
            InvokeChangeSceneEnd();
        }

        /// <summary>
        /// Runs the competition timer on UILbl_CompetitionCountDown. An active label means a timer
        /// is already running, so a second start returns. Every seat switches to competition mode.
        /// Time comes from realtimeSinceStartup, so timeScale does not slow it. A tick plays each
        /// second while fewer than 10 seconds remain, for example from 9 down to 0 after a 60
        /// start.
        /// </summary>
        private IEnumerator CompetitionStart()
        {
            if (UILbl_CompetitionCountDown.gameObject.activeSelf)
            {
                yield break;
            }
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                PlayerGroups[i].SetIsCompetition(true);
            }
            float _start_time = Time.realtimeSinceStartup;
            float _has_pass_time = Time.realtimeSinceStartup - _start_time;

            UILbl_CompetitionCountDown.gameObject.SetActive(true);
            UILbl_CompetitionCountDown.transform.localScale = Vector3.one;
            UILbl_CompetitionCountDown.GetComponent<TweenScale>().Play();
            while (competition_count_down > _has_pass_time) 
            {
                UILbl_CompetitionCountDown.text = Mathf.Max(0, (int)(competition_count_down - _has_pass_time)).ToString();
                if (competition_count_down - _has_pass_time < 10)
                {
                    Audio_CountDown.volume = GameSet.GameMusicVolume;
                    Audio_CountDown.PlayOneShot(AudioClip_CountDown);
                }
                yield return new WaitForSeconds(1);
                _has_pass_time = Time.realtimeSinceStartup - _start_time;
            }
            UILbl_CompetitionCountDown.gameObject.SetActive(false);
        }

        private bool CurrentStateIsCompetition
        {
            get
            {
                return m_GameManager.CurrentGameState == GameState_42000106.GameState_FishCompetition;
            }
        }

        /// <summary>
        /// Finds each seat's reward by user ID; a result with userID 0 counts as none. Winners show
        /// their rank and get coins flying from the centre to their seat, counted as for FishID 13.
        /// Every seat then leaves competition mode, the pending state returns to init, and the
        /// formation pool is cleared 5 seconds later.
        /// </summary>
        public void CompetitionOver(List<One_AwardCompetition> _reward_list)
        {
            bool _is_play_reward_effect = false;
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                UIPlayerGroup_42000106 _ui_player = PlayerGroups[i];

                One_AwardCompetition _temp_com_reward = _reward_list.Find(a =>
                {
                    if (_ui_player.UserInfo == null)
                    {
                        return false;
                    }
                    return _ui_player.UserInfo.uiUserID == a.userID;
                });
                if (_temp_com_reward.userID != 0)
                {
                    _ui_player.ShowCompetitionRank(_temp_com_reward);
                    MoneyPoint moneyPoint = new MoneyPoint();
                    moneyPoint.FishPos = Vector3.zero;
                    moneyPoint.TargetPos = _ui_player.Trans_Center.position;
                    moneyPoint.FishBeilv = _temp_com_reward.returnBeas;
                    List<MoneyPoint> moneyPointList = new List<MoneyPoint>();
                    moneyPointList.Add(moneyPoint);
                    StartCoroutine(CreateMoneyGameObjectList(moneyPointList, 0.6f, 13));
                    _is_play_reward_effect = true;
                }
                _ui_player.CompetitionOver();
            }
            ChangeSceneOverState = GameState_42000106.GameState_Init;
            if (_is_play_reward_effect)
            {
                StartCoroutine(InitPartCoinBoom());
            }
            // 清楚鱼阵
            Invoke("ClearFishZhenPool", 5);
        }

        /// <summary>
        /// Half a second later, plays the reward sound and the big coin particle; the particle is
        /// created once and reused.
        /// </summary>
        private IEnumerator InitPartCoinBoom()
        {
            yield return new WaitForSeconds(0.5f);
            Audio_CompetitionReward.volume = GameSet.GameMusicVolume;
            Audio_CompetitionReward.PlayOneShot(AudioClip_CompetitionRewards);
            if (particle_coin_boom == null)
            {
                GameObject _coin_boom = Instantiate(Dic_Assets_Particle["Particle_CoinBoom_Big"]) as GameObject;
                _coin_boom.transform.parent = particle_coin_boom_parent;
                _coin_boom.transform.localScale = Vector3.one;
                _coin_boom.transform.localPosition = Vector3.zero;
                particle_coin_boom = _coin_boom.GetComponent<ParticleSystem>();
            }

            particle_coin_boom.gameObject.SetActive(true);
            particle_coin_boom.Play(true);
        }

        private void PlayTweenAlpha(GameObject _obj, System.Action _action = null)
        {
            TweenAlpha _tweener = _obj.GetComponent<TweenAlpha>();
            if (_tweener == null)
            {
                Debug.LogWarning("_tweener is null");
                return;
            }
            _tweener.Play();
            _tweener.onFinished.Clear();
            _tweener.onFinished.Add(new EventDelegate(() =>
            {
                if(_action != null)
                {
                    _action();
                }
                _tweener.alpha = 1;
            }));
        }

        /// <summary>
        /// Only during a competition: shows the score on the first seat whose user matches.
        /// </summary>
        public void RefreshCompetitionScore(CMD_S_CompetitionScores _data)
        {
            if (change_scene_over_state != GameState_42000106.GameState_FishCompetition)
            {
                return;
            }
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                SUserBaseInfo _user_info = PlayerGroups[i].UserInfo;
                if (_user_info == null)
                {
                    continue;
                }
                if (_user_info.uiUserID == _data.iUserID)
                {
                    PlayerGroups[i].ShowCompetitionScore(_data.iScores);
                    break;
                }
            }
        }

        /// <summary>
        /// Game state 2 updates the start countdown from iCompetitionStartTs, or zeroes it when
        /// only an end time is given. Any other state drops both countdowns, the pending state, the
        /// timer label and the reward panel.
        /// </summary>
        public void ReceiveGameState(CMD_S_GameState _game_state)
        {
            if (_game_state.CurGameState == 2)
            {
                if (_game_state.iCompetitionStartTs != 0)
                {
                    competition_start_count_down = _game_state.iCompetitionStartTs;
                }
                else if (_game_state.iCompetitionEndTs != 0 && competition_start_count_down != 0)
                {
                    competition_start_count_down = 0;
                }
            }
            else
            {
                competition_start_count_down = 0;
                competition_count_down = 0;
                change_scene_over_state = GameState_42000106.GameState_Init;
                UILbl_CompetitionCountDown.gameObject.SetActive(false);
                if (ui_competition_reward != null)
                {
                    Destroy(ui_competition_reward.gameObject);
                    ui_competition_reward = null;
                }
            }
        }

        /// <summary>
        /// Ring fish rotate for the whole competition time during a competition; otherwise their
        /// time is left unchanged.
        /// </summary>
        public void SetRoundFishControlTime(RoundFishControl_42000106 roundControl)
        {
            if (change_scene_over_state == GameState_42000106.GameState_FishCompetition)
            {
                roundControl.SetRotateTime(competition_count_down);
            }
        }

        /// <summary>
        /// A disconnect during a pending or running competition resets the same state as
        /// ReceiveGameState. Every seat is told in any case.
        /// </summary>
        public void CompetitionBreakLine()
        {
            if (competition_start_count_down > 0 || competition_count_down > 0)
            {
                competition_start_count_down = 0;
                competition_count_down = 0;
                change_scene_over_state = GameState_42000106.GameState_Init;
                UILbl_CompetitionCountDown.gameObject.SetActive(false);
                if (ui_competition_reward != null)
                {
                    Destroy(ui_competition_reward.gameObject);
                    ui_competition_reward = null;
                }
            }
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                PlayerGroups[i].CompetitionBreakLine();
            }
        }

        public void CompetitionOtherBreakLine(int _user_id)
        {
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                if (PlayerGroups[i].UserInfo == null)
                {
                    continue;
                }

                if (PlayerGroups[i].UserInfo.uiUserID == _user_id)
                {
                    PlayerGroups[i].CompetitionBreakLine();
                }
            }
        }

        /// <summary>
        /// Does nothing when the note is already in the requested state. Showing it records the
        /// realtime start, starts WaitComOver and puts every seat in competition mode.
        /// </summary>
        public void SetCompetitionNote(bool _active)
        {
            if (Obj_CompetitionNote.activeSelf == _active)
            {
                return;
            }
            Obj_CompetitionNote.SetActive(_active);
            if (_active)
            {
                start_wait_com_over_time = Time.realtimeSinceStartup;
                StartCoroutine(WaitComOver());
                for (int i = 0; i < PlayerGroups.Length; i++)
                {
                    PlayerGroups[i].SetIsCompetition(true);
                }
            }
            else
            {
                start_wait_com_over_time = 0;
            }
        }

        /// <summary>
        /// Shows the seconds left of iWaitComOverTime since the note appeared, updated once a
        /// second; 30 with 12.4 seconds elapsed shows 17. At zero it hides the note.
        /// </summary>
        private IEnumerator WaitComOver()
        {
            int _wait_time = UICompetition.CompetitionRuleData.iWaitComOverTime;
            UILabel _label = Obj_CompetitionNote.transform.FindChild("LabelTime").GetComponent<UILabel>();
            _label.transform.localScale = Vector3.one;
            float _has_pass_time = Time.realtimeSinceStartup - start_wait_com_over_time;
            int _show_time = Mathf.Max(0, (int)(_wait_time - _has_pass_time));
            _label.GetComponent<TweenScale>().Play();
            while (_show_time > 0)
            {
                _has_pass_time = Time.realtimeSinceStartup - start_wait_com_over_time;
                _show_time = Mathf.Max(0, (int)(_wait_time - _has_pass_time));
                _label.text = _show_time.ToString();
                yield return new WaitForSeconds(1);
            }
            SetCompetitionNote(false);
        }
        #endregion

        #region 比赛按钮伸缩

        /// <summary>
        /// Stacks the visible left buttons in a column centred on y 0 at the game-set button's x.
        /// Buttons are 100 apart for four and 120 apart for three or fewer. Four buttons land at
        /// 150, 50, -50 and -150; three at 120, 0 and -120.
        /// </summary>
        private void LeftButtonLayout()
        {
            button_left.gameObject.SetActive(false);
            List<Transform> _temp_list = new List<Transform>();
            if (UIBtn_Competition.gameObject.activeSelf)
            {
                _temp_list.Add(UIBtn_Competition.transform);
            }
            if (UIBtn_GameSet.gameObject.activeSelf)
            {
                _temp_list.Add(UIBtn_GameSet.transform);
            }
            if (UIBtn_beilv.gameObject.activeSelf)
            {
                _temp_list.Add(UIBtn_beilv.transform);
            }
            if (UIBtn_JieSuan.gameObject.activeSelf)
            {
                _temp_list.Add(UIBtn_JieSuan.transform);
            }
            float _distance = 100f;
            if (_temp_list.Count <= 3)
            {
                _distance = 120f;
            }
            Vector3 _start_local = new Vector3(UIBtn_GameSet.transform.localPosition.x, (_temp_list.Count - 1) * _distance / 2, UIBtn_GameSet.transform.localPosition.z);
            for (int i = 0; i < _temp_list.Count; i++)
            {
                _temp_list[i].localPosition = _start_local + Vector3.down * _distance * i;
                _temp_list[i].GetComponent<UIButtonOffset>().enabled = true;
            }
        }

        private void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }

        /// <summary>
        /// Toggling the right panel also toggles the left one, so both move together.
        /// </summary>
        private void ClickRightRetractBtn()
        {
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();
        }

        /// <summary>
        /// The parent's first TweenPosition retracts and the second expands, each replayed from the
        /// start. The button's own rotation and position tweens play forward when
        /// is_retract_right_btn is set and in reverse otherwise.
        /// </summary>
        private void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            UISprite _left_bg = _btn.transform.FindChild("Background").GetComponent<UISprite>();
			TweenPosition[] _pos = _parent.GetComponents<TweenPosition>();
			if (_is_retract)
			{
				_pos[0].ResetToBeginning();
				_pos[0].Play();
			}
			else
			{
				_pos[1].ResetToBeginning();
				_pos[1].Play();
			}
            TweenRotation _btn_part_rot = _btn.GetComponent<TweenRotation>();
            TweenPosition _btn_part_pos = _btn.GetComponent<TweenPosition>();
            if (is_retract_right_btn)
            {
                if (_btn_part_rot != null)
                {
                    _btn_part_rot.Play();
                }
                if (_btn_part_pos != null)
                {
                    _btn_part_pos.Play();
                }
            }
            else
            {
                if (_btn_part_rot != null)
                {
                    _btn_part_rot.PlayReverse();
                }
                if (_btn_part_pos != null)
                {
                    _btn_part_pos.PlayReverse();
                }
            }
        }
        #endregion

        #region 外部调用设置值
        public void SetYuZhenNote(bool _is_active)
        {
            IsYuZhenNote = _is_active;
            Obj_YuZhenNote.SetActive(_is_active);
        }

        #endregion

        #region 鱼阵优化

        private Dictionary<int, List<GameObject>> fish_zhen_pool = new Dictionary<int, List<GameObject>>();

        /// <summary>
        /// Takes the last pooled fish of the kind, activates it and removes it from the pool.
        /// Returns null when the kind has no pool or it is empty.
        /// </summary>
        private GameObject GetFishInPool(int _btFishKind)
        {
            if (fish_zhen_pool.ContainsKey(_btFishKind))
            {
                List<GameObject> _fish_list = fish_zhen_pool[_btFishKind];
                if (_fish_list.Count < 1)
                {
                    return null;
                }
                GameObject fishObj = _fish_list[_fish_list.Count - 1];
                fishObj.SetActive(true);
                _fish_list.Remove(fishObj);
                return fishObj;
            }
            return null;
        }

        /// <summary>
        /// Destroys every pooled fish and empties the pool; fish already taken out are not touched.
        /// </summary>
        private void ClearFishZhenPool()
        {
            List<int> _key_list = new List<int>(fish_zhen_pool.Keys);
            for (int i = 0; i < _key_list.Count; i++)
            {
                List<GameObject> _fish_list = fish_zhen_pool[_key_list[i]];
                for (int j = 0; j < _fish_list.Count; j++)
                {
                    Destroy(_fish_list[j]);
                }
            }
            fish_zhen_pool.Clear();
        }

        /// <summary>
        /// Refills the pool with FishZhenDic's count of inactive fish per kind, one per frame, kept
        /// under the pool manager. A kind becomes available only after all of its fish exist.
        /// </summary>
        private IEnumerator PreLoadFishZhen()
        {
            ClearFishZhenPool();

            List<int> _fish_type_list = new List<int>(m_GameManager.FishZhenDic.Keys);
            for (int i = 0; i < _fish_type_list.Count; i++)
            {
                int _bt_fish_kind = _fish_type_list[i];
                int _fish_count = m_GameManager.FishZhenDic[_bt_fish_kind];

                List<GameObject> _fish_list = new List<GameObject>();
                for (int j = 0; j < _fish_count; j++)
                {
                    GameObject _go = Instantiate(Assets_Fish[_bt_fish_kind]) as GameObject;
                    _go.transform.parent = GamePoolManager_42000106.Instance.transform;
                    _go.SetActive(false);
                    _fish_list.Add(_go);
                    yield return null;
                }

                fish_zhen_pool.Add(_bt_fish_kind, _fish_list);
            }
        }
        #endregion

        #region 优化改善

        /// <summary>
        /// Starts the banner loop only while the banner is hidden, cancelling any scheduled step
        /// and running one now.
        /// </summary>
        public void StartMaqMsg()
		{
            if (Obj_ZouMaDeng.activeInHierarchy == false)
			{
				CancelInvoke("InvokeMaqMsg");
				InvokeMaqMsg();
			}
			
		}

		/// <summary>
		/// Shows the next banner message and schedules itself again in 10 seconds. Messages with
		/// iGameID 0 are dropped, and the next one is tried at once. A shown message is removed
		/// even when parsing throws. With no messages, the banner hides.
		/// </summary>
		public void InvokeMaqMsg()
		{
			if (HallManager.MaqMsgList.Count > 0)
			{
				MSG_MAQ_MSG _temp_msg = HallManager.MaqMsgList[0];
				if (_temp_msg.iGameID == 0)
				{
					HallManager.MaqMsgList.RemoveAt(0);
					InvokeMaqMsg();
					return;
				}
				try
				{
					string _temp_text = CommonManager.ByteArrayToString(_temp_msg.szMsgContent);
					int _current_index = 0;
					string _show_text = string.Empty;
					// Colour markers start with <| followed by one digit. The text before each
					// marker is wrapped in that digit's colour, or white when the digit is out of
					// range, and closed with [-]. Scanning resumes 5 characters after the marker
					// start. A non-digit after <| makes int.Parse throw, which the catch below
					// logs. Text without markers is shown as is.
					while (true)
					{
						int _next_color_index = _temp_text.IndexOf("<|", _current_index);
						if (_next_color_index < 0)
						{
							break;
						}
						int _color_index = int.Parse(_temp_text.Substring(_next_color_index + 2, 1));
						string _color_str = string.Empty;
						if (_color_index >= 0 && _color_index < HallManager.MaqColors.Length)
						{
							_color_str = HallManager.MaqColors[_color_index];
						}
						else
						{
							_color_str = "[ffffff]";
						}
						string _part_text = _temp_text.Substring(_current_index, _next_color_index - _current_index);
						_show_text += _color_str + _part_text + "[-]";
						_current_index = _next_color_index + ("<|" + _color_index).Length + 2;
					}
					if (string.IsNullOrEmpty(_show_text))
					{
						_show_text = _temp_text;
					}
					
					Obj_ZouMaDeng.SetActive(true);
					UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
					UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
					UILbl_ZouMaDeng.text = _show_text;
				}
				catch (System.Exception ex)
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
		 
		#region 优化初始化
		// 优化初始化
		private void OptimizeInit()
		{
			EventRegister(true);
			ShowNewbieGuide();
			StartCoroutine(LoadDoubleHitAudioCilp());
		}
		#region 事件
		/// <summary>
		/// Creates the input manager on first use, then hooks or unhooks its four touch events.
		/// </summary>
		private void EventRegister(bool _register)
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

		public void InitInputManager()
		{
			if (input_manager != null)
			{
				input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.gameObject);
			}
		}

		/// <summary>
		/// A move toward the left clicks the seat's right button; the other way clicks its left
		/// button.
		/// </summary>
		private void MoveMouseChangePao(bool _is_left)
		{
			if (MyPlayerGroup == null)
			{
				return;
			}
			if (_is_left)
			{
				MyPlayerGroup.rightbutton.OnClick();
			}
			else
			{
				MyPlayerGroup.leftbutton.OnClick();
			}
		}

		/// <summary>
		/// A long touch toggles auto-shot. Turning it on goes through OnBtnAutoShot, so an open
		/// popup is closed instead.
		/// </summary>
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

		/// <summary>
		/// While a fish is locked, the speed switch applies only in a frame where a shot was sent;
		/// without a lock it applies at once.
		/// </summary>
		private void TouchFast(bool _is_fast)
		{
			if (MyPlayerGroup.FollowTargetFish != null)
			{
				if (!is_shot_bullet)
				{
					return;
				}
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
		/// Toggles the panels only when the gesture side matches the current right retract state.
		/// </summary>
		private void TouchRetractMove(bool _is_left)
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
		#endregion
		#region 新手指引
		/// <summary>
		/// The guide shows once per room. The PlayerPrefs key is the room name ID plus _NewGuide,
		/// and HideNewbieGuide sets it to 1 when the guide is clicked.
		/// </summary>
		private void ShowNewbieGuide()
		{
			int _show = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
			if (_show == 0)
			{
				StartCoroutine(CreateNewbieGuide());
			}
		}

		private IEnumerator CreateNewbieGuide()
		{
			WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Tips_01.u3d"));
			yield return assets;
			GameObject _go = Instantiate(assets.assetBundle.mainAsset) as GameObject;
			_go.transform.parent = Parent_SecondUI;
			_go.transform.localPosition = new Vector3(0, 0, -2100);
			_go.transform.localScale = Vector3.one;
			UIButton _btn = _go.GetComponent<UIButton>();
			EventDelegate.Set(_btn.onClick, () =>
				{
					HideNewbieGuide(_go);
				});
		}

		private void HideNewbieGuide(GameObject _go)
		{
			PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
			Loading.Instance.DestroyGameObject(_go);
		}
		#endregion
		#region 连击优化
		/// <summary>
		/// Counts above 8 use the kill8 clip. The clip plays on the first idle KillAudio source, or
		/// not at all when all are busy; the seat shows the combo either way.
		/// </summary>
		public void DoubleHit(int _count)
		{
			AudioClip _temp_clip = _count > 8 ? double_hit_clip_dic[8] : double_hit_clip_dic[_count];
			for (int i = 0; i < double_hit_audio_source.Count; i++)
			{
				AudioSource _source = double_hit_audio_source[i];
				if (_source.isPlaying == false)
				{
					_source.volume = GameSet.GameMusicVolume;
					_source.PlayOneShot(_temp_clip);
					break;
				}
			}
			MyPlayerGroup.DoubleHit(_count);
		}
		private List<AudioSource> double_hit_audio_source = new List<AudioSource>();
		private Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();
		/// <summary>
		/// Collects up to four KillAudio sources under AudioManger and loads clips kill2 to kill8,
		/// keyed by their number.
		/// </summary>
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
			for (int j = 2; j <= 8; j++)
			{
				WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/kill" + j + ".u3d"));
				yield return assets;
				AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
				double_hit_clip_dic.Add(j, audioClip);
				assets.assetBundle.Unload(false);
			}
		}
		#endregion
		#endregion
		#endregion

		#region 优化代码

		/// <summary>
		/// Reuses the message box once it exists. The first message loads it, and a message sent
		/// while that load runs is not shown.
		/// </summary>
		public void ShowBoxMsg(string msg)
		{
			if (UI_ShowBox == null)
			{
				StartCoroutine(CreateShowBox(msg));
			}
			else
			{
				UI_ShowBox.ShowBoxMsg(msg, () => { }, false);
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
			CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
			CurrentBoxObj.transform.parent = Parent_SecondUI;
			CurrentBoxObj.transform.localPosition = Vector3.zero;
			CurrentBoxObj.transform.localScale = Vector3.one;
			NGUITools.SetLayer(CurrentBoxObj, LayerMask.NameToLayer("Ngui"));
			assets.assetBundle.Unload(false);
			UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox>();
			UI_ShowBox.ShowBoxMsg(msg, () => { }, false);
			is_loading_show_box = false;
		}
		#endregion
		#region 初始化
		/// <summary>
		/// Shortcut to the game manager singleton used for state, config and sending messages.
		/// </summary>
		public GameManager_42000106 m_GameManager
		{
			get
			{
				return GameManager_42000106.Instance;
			}
		}
		/// <summary>
		/// Unhooks the touch events and clears the cached instance, so a later Instance read
		/// searches again.
		/// </summary>
		private void OnDestroy()
		{
			EventRegister(false);
			myInstance = null;
		}
		private static GameUIManager_42000106 myInstance;
		/// <summary>
		/// Found with FindObjectOfType on first use and cached; null when no such component is in
		/// the scene.
		/// </summary>
		public static GameUIManager_42000106 Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = FindObjectOfType(typeof(GameUIManager_42000106)) as GameUIManager_42000106;
				}
				return myInstance;
			}
		}
		#endregion
	}
}
