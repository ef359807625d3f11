/*
 * Runs the table screen of the fishing game. It builds four player seats and turns mouse, keyboard
 * and touch input into gun rotation, rate changes and shots sent to the server. It also runs the
 * idle-exit and scene-change timers and spawns formation fish through the fish manager. Update is
 * the hub: it ticks every timer, and once the local seat and the server config exist it reads
 * input, aims and fires. Popups for settlement, settings, help, messages and competition are
 * opened from encrypted asset bundles and share one CurrentBoxObj slot. Competition mode adds
 * countdown coroutines, driven by change_scene_over_state and two counters that server messages
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game;
using Game_Fish;
using UnityEngine;


namespace Game_42000116
{

    /// <summary>
    /// Other scripts reach this component through the static Instance property. Shared game data,
    /// such as gun level, config and game state, lives on GameManager_42000116 and is read through
    /// m_GameManager.
    /// </summary>
    public class GameUIManager_42000116 : MonoBehaviour
    {
        public GameObject Pre_PlayerGroup_Up;          //上边角色pre
        public GameObject Pre_PlayerGroup_Down;        //下边角色pre
        public GameObject Obj_YuZhenNote;              //渔阵到来Note
        public GameObject Obj_ExitNote;                // 退出
        public GameObject Obj_ZouMaDeng;               //走马灯

        [HideInInspector]
        public bool IsLock = true;                    //锁定
        public UILabel UILbl_ExitTime;
        public UILabel UILbl_ZouMaDeng;
        public UIButton UIBtn_AutoShot;                //自动button
        public UIButton UIBtn_CancelAutoShot;          //取消自动button
        public UIButton UIBtn_LoackFish;               //锁定开button
        public UIButton UIBtn_CancelLockFish;          //锁定关button
        public UIButton UIBtn_Speed;
        public UIButton UIBtn_CancelSpeed;             //取消快速
        public UIButton UIBtn_beilv;
        public UIButton UIBtn_JieSuan;                 //结算button
        public UIButton UIBtn_GameSet;                 //游戏设置

        /// <summary>
        /// Awake fills this with four seats. Indices 0 and 1 form the bottom row; indices 2 and 3
        /// form the top row, which is rotated 180 degrees.
        /// </summary>
        [HideInInspector]
        public UIPlayerGroup_42000116[] PlayerGroups;   //位置信息
        public Transform Parent_GameUI;                 //生成主Ui预制体
        public Transform Parent_FirstUI;                //生成弹出框第一层 
        public Transform Parent_SecondUI;               //生成弹出框第二层
        public Transform Parent_Fish;

        //大厅房间信息
        public UILabel UILbl_RoomName;                  //房间名字

        /// <summary>
        /// Seconds left in the first stage of a scene change. ChangeSence sets it to 4 and Update
        /// counts it down. When it runs out, Update starts a further one-second wait before calling
        /// InvokeChangeSceneEnd.
        /// </summary>
        private float ChangeSceneTime = 0;              //切换场景时间
        /// <summary>
        /// Cooldown before the next shot. IsPlayShotGun refuses to fire while it is positive and
        /// sets it again after each shot.
        /// </summary>
        private float ShotGunIntervalTime = 0;          //发射子弹间隔
        /// <summary>
        /// Counted down in Update and reset, together with FishStopID, when a scene change ends.
        /// </summary>
        [HideInInspector]
        public float FishStopTime = 0;                            //停止红鱼
        [HideInInspector]
        public uint FishStopID = 0;

        [HideInInspector]
        public UIPlayerGroup_42000116 MyPlayerGroup;

        [HideInInspector]
        public bool IsCanRotateGun = true;              //是否能够炮台旋转

        [HideInInspector]
        public bool IsCanChangeGunRate = true;          //是否能切换倍率

        [HideInInspector]
        public bool IsCanAutoUpdateScore = true;        //是否能自动更新分数

        [HideInInspector]
        public bool IsCanUseLockFish = true;            //是否能使用锁定 
        public float TurnGunRate = 3f;                  //炮台偏移角度

        private Vector3 MouseDiretion;                    //鼠标向量
        public Camera UICamera;
        public Camera FishCamera;
        /// <summary>
        /// CreateCircleFish looks here for a fish whose ID matches the incoming formation;
        /// InvokeChangeSceneEnd clears the list.
        /// </summary>
        private List<Fish_42000116> DeadRedFishList = new List<Fish_42000116>(); //已死亡红鱼



        public bool IsAutoShot = false;
        /// <summary>
        /// Recomputed every Update as pressed mouse OR auto-shot. Any frame where it is true resets
        /// both idle-exit timers.
        /// </summary>
        public bool IsShotAction = false;
        public CameraShake ShakeControl;

        public ChangeSceneControl_42000116 changeSceneControl;



        [HideInInspector]
        public UISettlement_42000116 UI_Settlement;      //结算弹出框脚本
        [HideInInspector]
        public UIGameSet_42000116 UI_GameSet;            //游戏配置弹出框脚本
        [HideInInspector]
        public UIHelp_42000116 UI_Beilv;                 //帮助

        /// <summary>
        /// Holds whichever popup was loaded last. Every popup opener destroys the previous one
        /// before loading its own, so at most one of these popups is alive at a time.
        /// </summary>
        private GameObject CurrentBoxObj=null;

        public bool IsCanLockFish = true;

        [HideInInspector]
        public bool IsYuZhenNote = false;
        /// <summary>
        /// Set from outside through SetIsPressMouse. Update clears it when either the left or right
        /// mouse button is released.
        /// </summary>
        [HideInInspector]
        public bool IsPressMouse = false;             //鼠标左键是否点击
        /// <summary>
        /// First gate checked in IsPlayShotGun. DisableShotGun clears it and also switches
        /// auto-shot off.
        /// </summary>
        [HideInInspector]
        public bool IsCanShoop = false;               //是否能射击

        /// <summary>
        /// Seconds until automatic score updates are re-enabled. DisableAutoUpdateScore can only
        /// raise it, never lower it.
        /// </summary>
        private float _autoUpdateScoreCountDown = 0;

        /// <summary>
        /// Seconds since the last frame with a shot action. Update compares it with the config's
        /// idle tip time.
        /// </summary>
        private float ShotTimeOut = 0;              // 发射炮弹间隔时间，为了自动退出
        /// <summary>
        /// Seconds the exit warning has been visible. The label shows iClientExitTimes minus the
        /// whole-second part of this value.
        /// </summary>
        private float ExitTimeOut = 0;              // 提示退出时间

        private int FishLayer = 30;                       //Fish层级
        private GameObject Obj_DingEffect;      //锁定的特效
        private Vector3 OldMouseVect;
        private Vector3 NewMouseVect;

        bool IsJiaSuShot;


        private UIShowBox_42000116 UI_ShowBox;

        public bool isSpeed = false;

        [HideInInspector]
        public int WuKon_Num = 0;

        public int curBgIndex = 0;

        /// <summary>
        /// Aspect-ratio factor relative to a 1136x640 layout, computed in Awake with y fixed at 1.
        /// </summary>
        public Vector3 Speed;

        /// <summary>
        /// Decides how a scene change ends. GameState_FishCompetition sends ChangeSence through the
        /// competition countdown and keeps that state afterwards; any other value ends in
        /// GameState_FishZhen.
        /// </summary>
        GameState_42000116 change_scene_over_state = GameState_42000116.GameState_Init;

        /// <summary>
        /// Length in seconds of the competition round shown by CompetitionStart. It is set back to
        /// 60 whenever the start countdown begins.
        /// </summary>
        private int competition_count_down = 60;       // 竞技场开始倒计时
        /// <summary>
        /// Seconds until the competition starts. It comes from server state or
        /// SetCompetitionStartCountDown, and WaitCompetitionCountDown lowers it once per second.
        /// </summary>
        private int competition_start_count_down = 0;   // 竞技场游戏时长

        [HideInInspector]
        public UICompetition_42000116 UI_Competition;
        public GameObject Obj_CompetitionNote;
        public UILabel UILbl_CompetitionCountDown;
        public UIButton UIBtn_Competition;

        private ParticleSystem particle_coin_boom;
        public Transform particle_coin_boom_parent;

        private UICompetitionReward_42000116 ui_competition_reward;
        public GameObject competition_reward;

        public UIButton button_right;

        public GameObject left_btn_parent;
        public GameObject right_btn_parent;
        private bool is_retract_left_btn = false;       // 伸缩按钮
        private bool is_retract_right_btn = false;       // 伸缩按钮

        private Fish_42000116 last_lock_fish = null;     // 上次选择锁定的鱼
        /// <summary>
        /// True only for the rest of a frame in which IsPlayShotGun sent a shot, because Update
        /// clears it first thing each frame. TouchFast reads it.
        /// </summary>
        private bool is_shot_bullet = false;             // 发射了子弹

        private FishInputManager input_manager;        // 鼠标输入管理器

        [HideInInspector]
        public GameObject JS_GroupObject;
        [HideInInspector]
        public GameObject GameSet_GroupObject;
        [HideInInspector]
        public GameObject FishBase_GroupObject;
        [HideInInspector]
        public GameObject ShowBox_GroupObject;
        /// <summary>
        /// Particle prefabs keyed by name. InitCompetitionParticle fills it and InitPartCoinBoom
        /// reads the big coin burst from it.
        /// </summary>
        public Dictionary<string, UnityEngine.Object> Dic_Assets_Particle = new Dictionary<string, UnityEngine.Object>();

        public void SetCompetitionStartCountDown(int _time) { competition_start_count_down = _time; }
        public GameState_42000116 ChangeSceneOverState { get { return change_scene_over_state; } set { change_scene_over_state = value; } }
        public int CompetitionCountDown { get { return competition_count_down; } }

        /// <summary>
        /// Second stage of a scene change: a one-second wait after ChangeSceneTime runs out, during
        /// which formation fish are still created ahead.
        /// </summary>
        bool _isChangeEndStart = false;
        float _changeSceneEndTime;

        /// <summary>
        /// realtimeSinceStartup at the moment the competition note was shown. WaitComOver measures
        /// elapsed time from it, and it is zeroed when the note hides.
        /// </summary>
        float start_wait_com_over_time = 0f;        // 开始等待时间

        /// <summary>
        /// Cached result of the lookup in Instance. OnDestroy clears it so the next access searches
        /// the scene again.
        /// </summary>
        private static GameUIManager_42000116 myInstance = null;
        
        static NGUIButtonEvent.ButtonEvent acq;

        /// <summary>
        /// Builds the seat UI in Awake, before any Start runs, so later code can index PlayerGroups
        /// 0 to 3. It then adds the gold-effect and fish managers to this object.
        /// </summary>
        void Awake()
        {
            // 初始化使用到的变量为当前分辨率对应的值
            Speed = new Vector3(Screen.width / 1136.0f, Screen.height / 640.0f, 0.0f).normalized;
            // Normalizing keeps only the ratio of the two scale factors. For 1920x1080 the factors
            // are 1.690 and 1.6875, giving x about 1.0; for 1024x768 they are 0.901 and 1.2,
            // giving x about 0.75.
            Speed = new Vector3(Speed.x / Speed.y, 1, 0);

            PlayerGroups = new UIPlayerGroup_42000116[4];
            // Bottom seats use the Down prefab without rotation: seat 0 at x -290 and seat 1 at x
            // 220.
            for (int i = 0; i < 2; i++)
            {
                float parentX = 0;
                if (i == 0)
                {
                    parentX = -290f;
                }
                else if (i == 1)
                {
                    parentX = 220;
                }

                GameObject Group = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                Group.transform.parent = Parent_GameUI;
                Group.transform.localPosition = new Vector3(parentX, 0f, 0f);
                Group.transform.localScale = Vector3.one;
                Group.transform.localEulerAngles = Vector3.zero;
                Group.name = "Player_" + i;
                PlayerGroups[i] = Group.GetComponent<UIPlayerGroup_42000116>();
                PlayerGroups[i].Init(i);
            }
            // Top seats are built in reverse order (3, then 2) and turned 180 degrees. Seat 2 sits
            // at x 220, above seat 1, and seat 3 at x -290, above seat 0.
            for (int i = 1; i >= 0; i--)
            {
                float parentX = 0;
                if (i == 0)
                {
                    parentX = 220f;
                }
                else if (i == 1)
                {
                    parentX = -290;
                }
                GameObject Group = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                Group.transform.parent = Parent_GameUI;   //Player_Group
                Group.transform.localPosition = new Vector3(parentX, 0f, 0f);
                Group.transform.localScale = Vector3.one;
                Group.transform.localEulerAngles = new Vector3(0, 0, 180);
                Group.name = "Player_" + (i + 2);
                PlayerGroups[i + 2] = Group.GetComponent<UIPlayerGroup_42000116>();
                PlayerGroups[i + 2].Init(i + 2);
            }
            gameObject.AddComponent<GoldEffectManager_42000116>();
            gameObject.AddComponent<FishManager_42000116>();
        }


        /// <summary>
        /// The order here matters. Lock selection starts enabled, buttons get their handlers, and
        /// fish and bullets stop colliding with their own layer. Then banners are hidden and object
        /// pools are built, and only after that the input manager and newbie guide are set up.
        /// </summary>
        void Start()
        {

            OnBtnLockFish_ok();

            InitEvent();

            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));

            Obj_ZouMaDeng.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);

            GamePoolManager_42000116.Instance.InitAsset();
            GamePoolManager_42000116.Instance.InitBulletPool();
            GamePoolManager_42000116.Instance.InitNetPool();
            GamePoolManager_42000116.Instance.InitMoneyGoldPool();
            GamePoolManager_42000116.Instance.InitMoneyNumPool();

            OptimizeInit();
            UIGameSet_42000116.StartSetMusic();
        }

        /// <summary>
        /// 事件监听
        /// </summary>
        void InitEvent()
        {
            // Each toggle pair is wired crosswise: the button shown while a mode is on calls the
            // "off" handler, and the button shown while it is off calls the "on" handler. The
            // visible button therefore both shows and flips the mode. Auto-shot, lock and speed
            // all follow this pattern.
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            EventDelegate.Set(UIBtn_LoackFish.onClick, OnBtnCanSelLockFish);
            EventDelegate.Set(UIBtn_CancelLockFish.onClick, OnBtnLockFish_ok);
            EventDelegate.Set(UIBtn_Speed.onClick, OnBtnCancelSpeed);
            EventDelegate.Set(UIBtn_CancelSpeed.onClick, OnBtnSpeed);
            EventDelegate.Set(UIBtn_beilv.onClick, OnBtnBeilv);
            EventDelegate.Set(UIBtn_Competition.onClick, OnBtnCompetition);
        }
        void Update()
        {
            // Cleared before anything can fire this frame, so is_shot_bullet describes only the
            // current frame.
            is_shot_bullet = false;
            if (ChangeSceneTime > 0)
            {
                ChangeSceneTime -= Time.deltaTime;
                // Formation fish keep being created in advance for the whole transition.
                m_GameManager.CreateYuZhenFishAhead();
                if (ChangeSceneTime <= 0)
                {
                    _isChangeEndStart = true;
                    _changeSceneEndTime = 1f;                //由于消息返回有延时所以当时间结束进行等待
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
            // Input and idle handling need both the local seat and the server config. Before both
            // exist, only the timers run.
            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        // Escape releases any locked fish before opening or closing the settlement
                        // popup.
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }
                    OnBtnJieSuan();
                }

                IsShotAction = IsPressMouse || IsAutoShot;

                //发射鼠标计时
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

                // Idle exit starts once no shot has happened for iClientNotOperateTipTimes
                // seconds: the note appears and a second counter runs. With iClientExitTimes at
                // 10, after 3.7 s the label reads 10 - 3 = 7. At 10 s the game quits and Update
                // returns immediately.
                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    // ExitTimeOut is zero only on the first idle frame, so the note is switched on
                    // once per idle period.
                    if (ExitTimeOut <= 0)
                    {
                        ExitTimeOut = 0;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;
                    int iTime = m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (iTime <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        return;
                    }
                    else
                    {
                        UILbl_ExitTime.text = iTime.ToString();
                    }
                }
                // Rotation runs before firing, so a shot uses this frame's gun angle.
                RotationGun();
                if (IsShotAction)
                {
                    IsPlayShotGun();
                }


                // At most one rate step per frame. Scrolling down, comma, minus or PageDown lower
                // the index; scrolling up, period, equals or PageUp raise it. Both directions wrap
                // around.
                if (Input.GetAxis("Mouse ScrollWheel") < 0f || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))  //向下滚
                {
                    ChangGunCode(true);
                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0f || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))//向上滚动
                {
                    ChangGunCode(false);
                }


                //添加切换到炮台满级和初级方便测试
                if (Input.GetKeyDown(KeyCode.Home))//切换到初级炮台   Home
                {
                    // Home jumps to the last cannon-level index and End to index 0. Neither goes
                    // through the IsCanChangeGunRate gate or the sound used by ChangGunCode.
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel]);
                }
                else if (Input.GetKeyDown(KeyCode.End))//切换到满级炮台   End
                {
                    m_GameManager.MyGunLevel = 0;
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel]);
                }

            }
            // Score auto-update switches back on by itself when the countdown runs out, and in
            // that case it also asks the server for the score.
            if (!IsCanAutoUpdateScore)
            {
                _autoUpdateScoreCountDown -= Time.deltaTime;
                if (_autoUpdateScoreCountDown <= 0)
                {
                    EnableAutoUpdateScore(true);
                }
            }
        }
        /// <summary>
        /// 旋转炮台
        /// </summary>
        public void RotationGun()
        {
            // Nothing turns the gun while rotation is disabled. It also stays still while the UI
            // camera ray hits an object tagged "paozuo" within 1100 units, or while the seat
            // follows a fish.
            if (!IsCanRotateGun)
            {
                return;
            }
            Ray ray = this.UICamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 1100) && hitInfo.transform.tag == "paozuo")
            {
                return;
            }

            if (MyPlayerGroup.FollowTargetFish == null)
            {
                // Arrow keys turn the gun at 40 degrees per second. A step is kept only if the new
                // angle lies in -5..90 or 270..365. For example, from 89.5 a 0.7-degree step to
                // 90.2 is rejected and the gun stays at 89.5.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    float angleZ = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    angleZ += Time.deltaTime * 40;
                    if (angleZ >= -5 && angleZ <= 90 || angleZ >= 270 && angleZ <= 365)
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angleZ);
                    }
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    float angleZ = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    angleZ -= Time.deltaTime * 40;
                    if (angleZ >= -5 && angleZ <= 90 || angleZ >= 270 && angleZ <= 365)
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, angleZ);
                    }
                }
                else
                {
                    // Mouse aiming applies only when the pointer is inside the screen and has
                    // moved since the last applied position. A still mouse therefore leaves an
                    // arrow-key angle alone.
                    NewMouseVect = Input.mousePosition;
                    if ((NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width) &&
                        (NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height) &&
                        !NewMouseVect.Equals(OldMouseVect))
                    {
                        OldMouseVect = NewMouseVect;
                        Vector3 realPoint = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0);
                        MouseDiretion = (realPoint - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, realPoint.z)).normalized;
                        // Vector3.Angle is unsigned (0..180), so z = angle - 90 ranges from -90 to
                        // 90. A pointer straight up from the seat centre gives 0, one to the right
                        // gives -90 and one to the left gives 90. Points below the centre map to
                        // the same angles as their mirror images above it.
                        float _angle = Vector3.Angle(MouseDiretion, Vector3.right);
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, _angle - 90);
                    }
                }
            }
        }
        /// <summary>
        /// 切换倍率
        /// </summary>
        /// <param name="UpOrDown"></param>
        public void ChangGunCode(bool UpOrDown)
        {
            // True steps MyGunLevel down and false steps it up, each wrapping within
            // 0..nCannonLevelValSize-1. With 5 levels, down from 0 gives 4 and up from 4 gives 0.
            // The seat then gets the value and display number at the new index.
            if (!IsCanChangeGunRate)
            {
                return;
            }
            AudioManager_42000116.Instance.PlayChangeGunRate();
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

        /// <summary>
        /// 发射子弹
        /// </summary>
        public void IsPlayShotGun()
        {
            // Guards in order: shooting enabled, state not GameState_Jiesuan (which ChangeSence
            // sets), no formation note showing, and cooldown expired.
            if (!IsCanShoop) return;
            if (m_GameManager.CurrentGameState == GameState_42000116.GameState_Jiesuan) return;
            if (IsYuZhenNote)
            {
                return;
            }

            if (ShotGunIntervalTime > 0)
            {
                return;
            }

            // If the money flag is off, a message box appears instead, shooting is blocked for 2
            // seconds and auto-shot is switched off.
            if (m_GameManager.IsEnoughMoneyOnStart)
            {
                // Firing needs money at least equal to the current cannon value (unless the seat
                // fires for free) and fewer live bullets than nBulletCountInSereen. Otherwise
                // nothing is fired and no cooldown is set, so the next frame tries again.
                if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel] || MyPlayerGroup.IsFree)
                {
                    if (MyPlayerGroup.BulletShotNotDestroyCount < m_GameManager.ConfigData.nBulletCountInSereen)
                    {
                        // Bullet IDs wrap: a value above 60000 resets to 0 before the increment,
                        // so IDs run from 1 to 60001.
                        if (GameManager_42000116.Instance.BulletIDControl > 60000)
                        {
                            GameManager_42000116.Instance.BulletIDControl = 0;
                        }
                        GameManager_42000116.Instance.BulletIDControl++;
                        int gunStatus = MyPlayerGroup.gunStatus;
                        AudioManager_42000116.Instance.PlayShotGun(gunStatus);
                        MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel], GameManager_42000116.Instance.BulletIDControl,
                                                m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0, -1);
                        // The cooldown is 0.095 s in speed mode unless gunStatus is 2, and 0.17 s
                        // otherwise.
                        if (isSpeed && gunStatus != 2)
                        {
                            ShotGunIntervalTime = 0.095f;
                        }
                        else
                        {
                            ShotGunIntervalTime = 0.17f;
                        }

                        CMD_C_UserShoot _userShot = new CMD_C_UserShoot();
                        _userShot.byCannonLevelIndex = m_GameManager.MyGunLevel;
                        _userShot.dwBulletID = GameManager_42000116.Instance.BulletIDControl;
                        // The angle is sent in tenths of a degree, so 45.26 becomes 453.
                        // eulerAngles.z lies in 0..360, so the value stays at or below 3600 and
                        // fits in a short.
                        _userShot.fAngle = (short)Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10);
                        _userShot.btCurCannonType = (byte)gunStatus;

                        is_shot_bullet = true;

                        // The local bullet is fired before the message is sent, and both use the
                        // same BulletIDControl value.
                        m_GameManager.SendGameData(_userShot, 180, 268435457);
                    }
                }
            }
            else
            {
                ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                ShotGunIntervalTime = 2;
                SetIsAutoShot(false);
            }
        }

        /// <summary>
        /// 发送消息锁定
        /// </summary>
        /// <param name="isLock"></param>
        /// <param name="fishID"></param>
        public void Send_LockFish(bool isLock, uint fishID, Fish_42000116 lockFish)
        {
            // 设置锁定
            MyPlayerGroup.SetLockFish(lockFish);
            // The seat's lock target is set before the message goes out; passing null with isLock
            // false releases it. Locking also resets the input manager's fast-touch state.
            CMD_C_LockFish _msg = new CMD_C_LockFish();
            _msg.btLock = (byte)(isLock ? 1 : 0);
            _msg.dwFishID = fishID;
            if (isLock)
            {
                input_manager.ResetFastTouch(); // 重置快速射击状态
            }
            m_GameManager.SendGameData(_msg, 180, 268435465);
        }

        /// <summary>
        /// 执行切换场景结束逻辑
        /// </summary>
        private void InvokeChangeSceneEnd()
        {
            // Called by Update after the two-stage wait, and by WaitCompetitionCountDown when its
            // countdown ends. A competition scene keeps GameState_FishCompetition; every other
            // scene ends in GameState_FishZhen, the state CreateCircleFish needs to spawn rings.
            if (change_scene_over_state != GameState_42000116.GameState_FishCompetition)
            {
                m_GameManager.CurrentGameState = GameState_42000116.GameState_FishZhen;
            }
            else
            {
                m_GameManager.CurrentGameState = change_scene_over_state;
            }
            // Drops per-scene state: the stopped fish, the lock effect, WuKon_Num and the dead red
            // fish list.
            FishStopID = 0;
            FishStopTime = 0;
            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }

            WuKon_Num = 0;
            DeadRedFishList.Clear();

            AudioManager_42000116.Instance.PlayBGMusic(curBgIndex);

            StartCoroutine(m_GameManager.LoadFishXml(0));
            m_GameManager.CreateYuZhenFishRestAndStart();

            changeSceneControl.ChangeSceneEnd(curBgIndex);
            // Unused assets are unloaded and a garbage collection is forced only at the end, after
            // the old scene's objects have been released above.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Starts a scene change. In competition mode it first starts WaitCompetitionCountDown and
        /// waits half the start countdown, using integer division, so 7 seconds gives a 3-second
        /// wait. It then runs the optional callback, starts the background swap and notifies the
        /// fish manager. Finally it sets GameState_Jiesuan, which blocks shooting, and sets
        /// ChangeSceneTime to 4, so Update finishes the change about 5 seconds later.
        /// </summary>
        public IEnumerator ChangeSence(int imgIndex, Action _action = null)
        {
            if (change_scene_over_state == GameState_42000116.GameState_FishCompetition)
            {
                StartCoroutine(WaitCompetitionCountDown());
                yield return new WaitForSeconds(competition_start_count_down / 2);
            }
            if (_action != null)
            {
                _action.Invoke();
            }
            curBgIndex = imgIndex;
            changeSceneControl.ChangeSceneStart(imgIndex);//开始准备替换场景
            FishManager_42000116.Instance.ChangeSceneFishHandler(false);
            GameManager_42000116.Instance.CurrentGameState = GameState_42000116.GameState_Jiesuan;
            ChangeSceneTime = 4f;
            AudioManager_42000116.Instance.PlayBGMusic(5);
            yield return null;
        }
        /// <summary>
        /// Sets the background index, waits for its bundle to load, then shows it. Unlike
        /// ChangeSence it leaves game state and fish untouched.
        /// </summary>
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            curBgIndex = imgIndex;
            yield return StartCoroutine(changeSceneControl.LoadSceneBG(curBgIndex));//开始加载新背景资源
            changeSceneControl.ShowSceneBg(curBgIndex);//显示 当前状态下的 背景
        }

        /// <summary>
        /// 创建圆形鱼阵预制鱼
        /// </summary>
        /// <param name="msg"></param>
        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID, int rotateAngle, float aheadTime = 0)
        {
            // Each fish gets a two-point path: the server's centre point, then a point 10 units
            // out. Every ring uses the same centre and radius, so rings differ only in their IDs
            // and timing.
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY, true);
            FishPoint fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;

            // Fixed from the initial aheadTime. Every fish of a call that started with lead time
            // is held unready until its ring is finished, even after the per-fish delays run out.
            bool tmpTag = aheadTime > 0 ? true : false;
            for (int circleIndex = 0; circleIndex < msg.btTotalCircleCount; circleIndex++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                // A ring starts from the left direction rotated by rotateAngle about z. With n
                // fish per ring the step is 360/n degrees, so 8 fish are 45 degrees apart.
                Vector3 beginDirect = Quaternion.AngleAxis(rotateAngle, Vector3.forward) * Vector3.left;
                float angle = 360.0f / msg.nFishCountEveryCircle;

                List<Fish_42000116> tmpFishList = new List<Fish_42000116>();
                for (int i = 0; i < msg.nFishCountEveryCircle; i++)
                {
                    List<FishPoint> fishPointList = new List<FishPoint>();
                    fishPointList.Add(fishPoint0);

                    float degAngle = angle * i * Mathf.Deg2Rad;
                    float sinDegAngle = Mathf.Sin(degAngle);
                    float cosDegAngle = Mathf.Cos(degAngle);
                    // Rotates beginDirect in 2D by degAngle: (x cos - y sin, x sin + y cos).
                    Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, (beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle), beginDirect.z);
                    Vector3 newPoint = newDirect * 10.0f + centerPoint;


                    FishPoint fishPoint1 = new FishPoint();
                    fishPoint1.MovePoint = newPoint;
                    fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                    fishPointList.Add(fishPoint1);

                    CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                    // FishID holds the IDs ring by ring, nFishCountEveryCircle per ring.
                    fishData.dwFishID = FishID[circleIndex * msg.nFishCountEveryCircle + i];
                    fishData.btFishKind = msg.btFishKind;
                    fishData.FishKindGroup1 = 0;
                    fishData.FishKindGroup2 = 0;
                    fishData.FishKindGroup3 = 0;
                    fishData.FishKindGroup4 = 0;
                    fishData.nInitCount = 2;
                    // While reconnecting into a formation no fish are created, but the loop still
                    // walks the IDs and the delays.
                    if (!m_GameManager.isReconnectInYuZhen)
                    {
                        Fish_42000116 fish = FishManager_42000116.Instance.CreateFish(fishData, fishPointList, depth, true, true, true, false);
                        if (fish && tmpTag)
                        {
                            fish.YuZhenUnReady();
                            tmpFishList.Add(fish);
                        }
                    }

                    // Spaces creation 0.05 s apart until aheadTime is used up. With aheadTime 0.2
                    // there are four delays, and the remaining fish are created in the same frame.
                    if (aheadTime > 0)
                    {
                        aheadTime -= 0.05f;
                        yield return new WaitForSeconds(0.05f);

                    }
                }

                // Releases a ring's held fish together, then waits one frame before the next ring.
                if (!m_GameManager.isReconnectInYuZhen)
                {
                    int tmpCount = tmpFishList.Count;
                    for (int i = 0; i < tmpCount; i++)
                    {
                        tmpFishList[i].YuZhenReady();
                    }
                }
                yield return null;
            }
        }


        /// <summary>
        /// Spawns rings of fish around a centre after a red fish dies; ring timing depends on fish
        /// kind.
        /// </summary>
        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            // 检测TurnFish是否已经死亡
            var redFish = DeadRedFishList.Find(item => { return item.FishData.dwFishID == msg.dwFishID; });
            // When the triggering fish is found in DeadRedFishList, the loop waits 0.1 s per pass
            // without checking the list again. A match therefore always costs 21 waits, about 2.1
            // s, before the break.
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
            // The entry is removed whether or not it was found; List.Remove with null simply
            // returns false.
            DeadRedFishList.Remove(redFish);

            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY, true);
            // Ring spacing: 1.2 s for kinds up to 4, 1.5 s for kinds 5 to 8, 2 s for all others.
            float waitTime = 2f;
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }

            FishPoint fishPoint0 = new FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            for (int circleIndex = 0; circleIndex < msg.btTotalCircleCount; circleIndex++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                // Checked before each ring. Once the state is no longer GameState_FishZhen, the
                // remaining rings are abandoned.
                if (m_GameManager.CurrentGameState == GameState_42000116.GameState_FishZhen)
                {
                    float angle = 360.0f / msg.nFishCountEveryCircle;
                    for (int i = 0; i < msg.nFishCountEveryCircle; i++)
                    {
                        List<FishPoint> fishPointList = new List<FishPoint>();
                        fishPointList.Add(fishPoint0);

                        float degAngle = angle * i * Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, (beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle), beginDirect.z);
                        Vector3 newPoint = newDirect * 10.0f + centerPoint;


                        FishPoint fishPoint1 = new FishPoint();
                        fishPoint1.MovePoint = newPoint;
                        fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                        fishPointList.Add(fishPoint1);

                        CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                        // IDs run consecutively from dwStartFishID, ring by ring. With 8 fish per
                        // ring, fish 3 of ring 1 gets start + 11.
                        fishData.dwFishID = (uint)(msg.dwStartFishID + circleIndex * msg.nFishCountEveryCircle + i);
                        // The fish whose ID equals dwRedFishID becomes kind 21 and carries the
                        // formation's kind in FishKindGroup1.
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

                        FishManager_42000116.Instance.CreateFish(fishData, fishPointList, depth, true, true, false, false);
                    }

                    yield return new WaitForSeconds(waitTime);
                }
                else
                {
                    yield break;
                }

            }
        }

        /// <summary>
        /// Sends nFishCount fish of one kind along the same path, spaced in a line. At least two
        /// points are needed, because the spacing direction comes from the first segment.
        /// </summary>
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
        {

            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            // Points from the second point back to the first, i.e. behind the start of the path.
            Vector3 fishDirection = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
            for (uint index = 0; index < specialTrace.nFishCount; index++)
            {

                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = specialTrace.dwStartFishID + index;
                fishData.nInitCount = (short)pointsList.Count;

                // A fresh list per fish, so the insert below leaves the shared pointsList
                // unchanged.
                List<FishPoint> pointList = new List<FishPoint>(pointsList);
                // Fish 0 uses the path as given. Fish k gets an extra leading point k *
                // nFishDistance behind the first point, so with distance 3, fish 2 starts 6 units
                // back and the fish follow in single file.
                if (index != 0)
                {
                    FishPoint firstPoint = new FishPoint();
                    firstPoint.MovePoint = fishDirection * specialTrace.nFishDistance * index + pointsList[0].MovePoint;
                    firstPoint.MoveSpeed = pointsList[0].MoveSpeed;
                    pointList.Insert(0, firstPoint);
                }

                FishManager_42000116.Instance.CreateFish(fishData, pointList, depth, true, true, false, false);
            }
        }
        /// <summary>
        /// 自动发射
        /// </summary>
        private void SetIsAutoShot(bool isSetAutoShot)
        {
            // Shows UIBtn_AutoShot while auto-shot is on and UIBtn_CancelAutoShot while it is off;
            // through the crosswise wiring, a click on either flips the mode.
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
        /// The "turn on" path doubles as a close key. An open settlement panel is closed; otherwise
        /// any other popup is destroyed; only with nothing open is auto-shot switched on.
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
        /// 结算
        /// </summary>
        public void OnBtnJieSuan()
        {
            // Works as a toggle: an existing settlement panel is closed, otherwise any other popup
            // is destroyed and the panel loaded. A destroyed component compares equal to null in
            // Unity, so the next press loads the panel again.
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
                Debug.Log("请求结算信息 time:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                StartCoroutine(JieSuanLoad());
            }
        }
        /// <summary>
        /// Decrypts the bundle from the game's files, opens it from memory, instantiates the panel
        /// under the second popup layer and passes it the bundle. Auto-shot is turned off and the
        /// settlement data requested only after the panel exists.
        /// </summary>
        IEnumerator JieSuanLoad()
        {
            AssetBundleCreateRequest abcr_JS = AssetBundle.CreateFromMemory(CommonManager.UnPackFileLittleEncrypt(42000116u, true, "/Prefab/NGUI/JS_Group.u3d"));
            yield return abcr_JS;
            AssetBundle bundle = abcr_JS.assetBundle;
            CurrentBoxObj = (Instantiate(bundle.Load("JS_Group"))) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Settlement = CurrentBoxObj.GetComponent<UISettlement_42000116>();
            UI_Settlement.assetBundle = bundle;
            SetIsAutoShot(false);

            m_GameManager.SendGameData(180, 268435459);
        }

        /// <summary>
        /// 游戏配置
        /// </summary>
        void OnBtnGameSet()
        {

            // Works as a toggle in the same way as the settlement panel: close the open settings
            // panel, or destroy any other popup and load settings.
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
        /// Same load steps as JieSuanLoad for the settings panel, but no server request is sent.
        /// </summary>
        IEnumerator GameSetLoad()
        {
            AssetBundleCreateRequest abcr_GS = AssetBundle.CreateFromMemory(CommonManager.UnPackFileLittleEncrypt(42000116u, true, "/Prefab/NGUI/GameSet_Group.u3d"));
            yield return abcr_GS;
            AssetBundle bundle = abcr_GS.assetBundle;
            CurrentBoxObj = (Instantiate(bundle.Load("GameSet_Group"))) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_42000116>();
            UI_GameSet.assetBundle = bundle;
            SetIsAutoShot(false);
        }
        /// <summary>
        /// 点击不允许选择锁定
        /// </summary>
        private void OnBtnLockFish_ok()
        {
            OnBtnLockFish(true);
        }
        /// <summary>
        /// 点击开启选择锁定
        /// </summary>
        private void OnBtnCanSelLockFish()
        {
            OnBtnLockFish(false);
        }

        /// <summary>
        /// True shows the lock button and allows lock selection. False shows the other button,
        /// forbids selection and releases the current target at once.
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
        /// 快速
        /// </summary>
        private void OnBtnSpeed()
        {
            // Speed mode shortens the shot cooldown in IsPlayShotGun. A seat firing for free keeps
            // its gun status and sends nothing, but isSpeed and the buttons still change.
            isSpeed = true;
            UIBtn_Speed.gameObject.SetActive(true);
            UIBtn_CancelSpeed.gameObject.SetActive(false);
            if (!MyPlayerGroup.IsFree)
            {
                MyPlayerGroup.ChangeGunStatus(1);
                ChangeGunToServer(1);
                AudioManager_42000116.Instance.PlaySwitchGunSpeed();
            }

        }
        private void OnBtnCancelSpeed()
        {
            isSpeed = false;
            UIBtn_Speed.gameObject.SetActive(false);
            UIBtn_CancelSpeed.gameObject.SetActive(true);
            if (!MyPlayerGroup.IsFree)
            {
                MyPlayerGroup.ChangeGunStatus(0);
                ChangeGunToServer(0);
                AudioManager_42000116.Instance.PlaySwitchGunSpeed();
            }

        }

        /// <summary>
        /// Tells the server the new cannon status for this player's chair, taken from the desk
        /// station.
        /// </summary>
        public void ChangeGunToServer(int gunStatus)
        {
            CMD_C_CannonChanged _msg = new CMD_C_CannonChanged();
            _msg.btChairID = (byte)GameManager_42000116.Instance.MyUserInfo.iDeskStation;
            _msg.btCurCannonType = (byte)gunStatus;
            GameManager_42000116.Instance.SendGameData(_msg, 180, 268435506);
        }
        /// <summary>
        /// 游戏帮助
        /// </summary>
        void OnBtnBeilv()
        {

            // Works as a toggle for the help panel, like the other popup buttons.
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
        /// <summary>
        /// Same load steps as JieSuanLoad for the help panel, without a server request.
        /// </summary>
        IEnumerator BeilvLoad()
        {
            AssetBundleCreateRequest abcr_Beilv = AssetBundle.CreateFromMemory(CommonManager.UnPackFileLittleEncrypt(42000116u, true, "/Prefab/NGUI/FishBase_Group.u3d"));
            yield return abcr_Beilv;
            AssetBundle bundle = abcr_Beilv.assetBundle;
            CurrentBoxObj = (Instantiate(bundle.Load("FishBase_Group"))) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Beilv = CurrentBoxObj.GetComponent<UIHelp_42000116>();
            UI_Beilv.assetBundle = bundle;
            SetIsAutoShot(false);
        }

        /// <summary>
        /// 显示走马灯
        /// </summary>
        public void StartMaqMsg()
        {
            // Starts the banner loop only when the banner isn't already showing. Any pending call
            // is cancelled first so only one 10-second cycle runs.
            if (!Obj_ZouMaDeng.activeInHierarchy)
            {
                CancelInvoke("InvokeMaqMsg");
                InvokeMaqMsg();
            }
        }
        /// <summary>
        /// 循环走马灯
        /// </summary>
        public void InvokeMaqMsg()
        {
            // Each call shows the oldest queued message and schedules itself 10 s later, so one
            // message appears every 10 s. With an empty queue the banner hides, but the checks
            // continue.
            if (HallManager.MaqMsgList.Count > 0)
            {
                MSG_MAQ_MSG curMsg = HallManager.MaqMsgList[0];
                // Messages with iGameID 0 are dropped and the next one is tried immediately.
                if (curMsg.iGameID == 0)
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg();
                    return;
                }
                try
                {
                    string maqMsg = CommonManager.ByteArrayToString(curMsg.szMsgContent);
                    int colorEnd = 0;
                    string _msg = string.Empty;
                    while (true)
                    {
                        // Colour markup: each "<|" marker has a colour digit at offset 2 and takes
                        // 5 characters. The text before it is wrapped in the colour from MaqColors
                        // (white if the index is out of range) and closed with "[-]". For "Hi"
                        // followed by a marker with digit 1, the result is MaqColors[1] + "Hi" +
                        // "[-]" and scanning resumes at index 7.
                        int colorStart = maqMsg.IndexOf("<|", colorEnd);
                        if (colorStart < 0)
                        {
                            break;
                        }
                        int colorIndex = int.Parse(maqMsg.Substring(colorStart + 2, 1));
                        string colorStr = string.Empty;
                        if (colorIndex >= 0 && colorIndex < HallManager.MaqColors.Length)
                        {
                            colorStr = HallManager.MaqColors[colorIndex];
                        }
                        else
                        {
                            colorStr = "[ffffff]";
                        }
                        string _content = maqMsg.Substring(colorEnd, colorStart - colorEnd);
                        _msg += colorStr + _content + "[-]";
                        colorEnd = colorStart + 5;
                    }
                    // Without markers the raw text is shown. With markers, only text that comes
                    // before a marker is kept.
                    if (string.IsNullOrEmpty(_msg))
                    {
                        _msg = maqMsg;
                    }
                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = _msg;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                // The message is removed even when parsing threw, so the next call moves on to the
                // following one.
                HallManager.MaqMsgList.RemoveAt(0);
            }
            else
            {
                Obj_ZouMaDeng.SetActive(false);
            }
            Invoke("InvokeMaqMsg", 10);
        }

        /// <summary>
        /// 显示小弹出框
        /// </summary>
        /// <param name="msg"></param>
        public void ShowBoxMsg(string msg)
        {
            // Reuses the message box when it exists. Otherwise any popup is destroyed and the box
            // loaded, and it shows the message once ready.
            if (UI_ShowBox != null)
            {
                UI_ShowBox.ShowBoxMsg(msg, () => { }, false);
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                StartCoroutine(BoxMsgLoad(msg));
            }
        }
        /// <summary>
        /// Same load steps as JieSuanLoad for the message box, which then shows the passed text
        /// with an empty callback.
        /// </summary>
        IEnumerator BoxMsgLoad(string msg)
        {
            AssetBundleCreateRequest abcr_BoxMsg = AssetBundle.CreateFromMemory(CommonManager.UnPackFileLittleEncrypt(42000116u, true, "/Prefab/NGUI/ShowBox_Group.u3d"));
            yield return abcr_BoxMsg;
            AssetBundle bundle = abcr_BoxMsg.assetBundle;
            CurrentBoxObj = (Instantiate(bundle.Load("ShowBox_Group"))) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox_42000116>();
            UI_ShowBox.assetBundle = bundle;
            UI_ShowBox.ShowBoxMsg(msg, () => { }, false);
        }


        /// <summary>
        /// 禁止射击
        /// </summary>
        public void DisableShotGun()
        {
            // Also switches auto-shot off, so the buttons show it as disabled.
            IsCanShoop = false;
            SetIsAutoShot(false);
        }

        /// <summary>
        /// 允许射击
        /// </summary>
        public void EnableShotGun()
        {
            IsCanShoop = true;
        }

        /// <summary>
        /// 禁止切换倍率
        /// </summary>
        public void DisableChangeGunRate()
        {
            IsCanChangeGunRate = false;
        }

        /// <summary>
        /// 允许切换倍率
        /// </summary>
        public void EnableChangeGunRate()
        {
            IsCanChangeGunRate = true;
        }

        /// <summary>
        /// 禁止更新分数
        /// </summary>
        public void DisableAutoUpdateScore(float countDown)
        {
            // Keeps the longer of the running and the new countdown. With 2 s left, a call with
            // 1.5 keeps 2, while a call with 3 raises it to 3.
            IsCanAutoUpdateScore = false;
            if (countDown > _autoUpdateScoreCountDown)
            {
                _autoUpdateScoreCountDown = countDown;
            }
        }

        /// <summary>
        /// 允许更新分数
        /// </summary>
        public void EnableAutoUpdateScore(bool isRequestUpdateScore = false)
        {
            // Passing true also requests the current score from the server, as Update does when
            // the countdown ends.
            IsCanAutoUpdateScore = true;
            if (isRequestUpdateScore)
            {
                m_GameManager.SendGameData(180, 268435461);
            }
        }

        /// <summary>
        /// 禁止锁定
        /// </summary>
        public void DisableCanUseLockFish()
        {
            // Disabling lock use also releases any fish the seat is following.
            IsCanUseLockFish = false;
            if (MyPlayerGroup.FollowTargetFish != null)
            {
                Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
            }
        }

        /// <summary>
        /// 允许锁定
        /// </summary>
        public void EnableCanUseLockFish()
        {
            IsCanUseLockFish = true;
        }

        /// <summary>
        /// 重连初始化
        /// </summary>
        public void ReconnectInit()
        {
            // After a reconnect, re-enables rate changes, shooting, score updates (without a
            // request) and gun rotation. Lock use is left as it was.
            EnableChangeGunRate();
            EnableShotGun();
            EnableAutoUpdateScore(false);
            IsCanRotateGun = true;
        }

        public void OnBtnCompetition()
        {
            // Works as a toggle: an open competition panel destroys itself, otherwise any other
            // popup is destroyed and the panel loaded.
            if (UI_Competition != null)
            {
                UI_Competition.DestroyGameObject();
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                StartCoroutine(CompetitionLoad());
            }
        }

        /// <summary>
        /// Same load steps as JieSuanLoad for the competition panel, without a server request.
        /// </summary>
        IEnumerator CompetitionLoad()
        {
            AssetBundleCreateRequest abcr_HW2 = AssetBundle.CreateFromMemory(CommonManager.UnPackFileLittleEncrypt(42000116u, true, "/Prefab/NGUI/FishGame_Group_HW2.u3d"));
            yield return abcr_HW2;
            AssetBundle bundle = abcr_HW2.assetBundle;
            CurrentBoxObj = (Instantiate(bundle.Load("FishGame_Group_HW2"))) as GameObject;
            CurrentBoxObj.transform.parent = Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Competition = CurrentBoxObj.GetComponent<UICompetition_42000116>();
            UI_Competition.assetBundle = bundle;
            SetIsAutoShot(false);
        }

        /// <summary>
        /// The button appears only when iIsOpen is 1, and the left column is laid out again. The
        /// rule is stored statically for the competition panel and an open panel is refreshed. The
        /// waiting note shows while iWaitComOverTime is positive.
        /// </summary>
        public void CompetitionRule(CMD_S_CompetitionRule _rule)
        {
            UIBtn_Competition.gameObject.SetActive(_rule.iIsOpen == 1 ? true : false);

            LeftButtonLayout();
            UICompetition_42000116.CompetitionRuleData = _rule;

            if (UI_Competition != null)
            {
                UI_Competition.RefreshUI();
            }

            SetCompetitionNote(_rule.iWaitComOverTime > 0 ? true : false);
        }

        /// <summary>
        /// Loads the two coin-burst prefabs. Dictionary.Add throws for a name already present, so a
        /// second call with the same dictionary fails. Unload(false) frees the bundle but keeps the
        /// loaded objects.
        /// </summary>
        public void InitCompetitionParticle(AssetBundle _asset)
        {
            List<string> name_list = new List<string>();
            name_list.Add("Particle_CoinBoom_Big");
            name_list.Add("Particle_CoinBoom");

            for (int i = 0; i < name_list.Count; i++)
            {
                UnityEngine.Object _object = _asset.Load(name_list[i], typeof(GameObject));
                Dic_Assets_Particle.Add(name_list[i], _object);
            }
            _asset.Unload(false);
        }

        /// <summary>
        /// Start countdown of a competition scene change. It resets the round length to 60 and
        /// creates the reward panel once, showing the current start countdown.
        /// </summary>
        IEnumerator WaitCompetitionCountDown()
        {
            competition_count_down = 60;

            if (ui_competition_reward == null)
            {
                GameObject _reward_panel = Instantiate(competition_reward) as GameObject;
                _reward_panel.transform.parent = Parent_SecondUI;
                _reward_panel.transform.localPosition = Vector3.zero;
                _reward_panel.transform.localScale = Vector3.one;
                ui_competition_reward = _reward_panel.GetComponent<UICompetitionReward_42000116>();
                ui_competition_reward.Show(competition_start_count_down);
            }

            // Ticks once per second, updating the panel and playing a tick sound. It stops without
            // further action if the state leaves competition.
            while (competition_start_count_down > 0)
            {
                if (change_scene_over_state != GameState_42000116.GameState_FishCompetition)
                    yield break;

                competition_start_count_down--;

                if (ui_competition_reward != null)
                {
                    ui_competition_reward.UpdateTime(competition_start_count_down);
                }
                AudioManager_42000116.Instance.PlayCountDown();         // 倒计时数字

                // With 1 second left the reward panel hides. If the right panel is retracted it is
                // expanded first, and hiding waits for the second TweenPosition on left_btn_parent
                // to finish; that handler then clears itself.
                if (competition_start_count_down == 1 && ui_competition_reward != null)
                {
                    if (IsRetractRightBtn()) // 展开
                    {
                        ClickRightRetractBtn();
                        // 等右侧按钮展开才隐藏
                        TweenPosition _tweenr = left_btn_parent.GetComponents<TweenPosition>()[1];
                        _tweenr.AddOnFinished(() =>
                        {
                            ui_competition_reward.Hide(UIBtn_Competition.gameObject);
                            _tweenr.onFinished.Clear();
                        });
                    }
                    else
                    {
                        ui_competition_reward.Hide(UIBtn_Competition.gameObject);
                    }
                }
                yield return new WaitForSeconds(1.0f);
            }
            // 倒计时结束
            StartCoroutine(CompetitionStart());

            // When the start countdown reaches zero, the round timer starts and the scene change
            // ends here in GameState_FishCompetition.
            InvokeChangeSceneEnd();
        }

        /// <summary>
        /// Returns at once if the round label is already visible, since another timer is then
        /// running. Using real time keeps the timer independent of Time.timeScale.
        /// </summary>
        IEnumerator CompetitionStart()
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

            // Shows the whole seconds left: a 60 s round shows 60, 59 and so on, with a tick sound
            // each second once fewer than 10 remain. It ends once elapsed time reaches the round
            // length.
            while (competition_count_down > _has_pass_time)
            {
                UILbl_CompetitionCountDown.text = Mathf.Max(0, (int)(competition_count_down - _has_pass_time)).ToString();
                if ((float)(competition_count_down - _has_pass_time) < 10.0f)
                {
                    AudioManager_42000116.Instance.PlayCountDown();
                }
                yield return new WaitForSeconds(1.0f);
                _has_pass_time = Time.realtimeSinceStartup - _start_time;
            }
            UILbl_CompetitionCountDown.gameObject.SetActive(false);
        }
        /// <summary>
        /// Matches each seat to a reward by user ID; empty seats never match, and a result with
        /// userID 0 counts as no reward. Rewarded seats show their rank, and gold flies from the
        /// origin to the seat centre. Every seat is told the round is over, and the mode returns to
        /// GameState_Init.
        /// </summary>
        public void CompetitionOver(List<One_AwardCompetition> _reward_list)
        {
            bool _reward_flag = false;

            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                UIPlayerGroup_42000116 _ui_player = PlayerGroups[i];
                One_AwardCompetition _one_reward = _reward_list.Find((One_AwardCompetition a) =>
                {
                    if (_ui_player.UserInfo == null) return false;
                    return _ui_player.UserInfo.uiUserID == a.userID;
                });

                if (_one_reward.userID != 0)
                {
                    _ui_player.ShowCompetitionRank(_one_reward);

                    Game_Fish.MoneyPoint _moneyPoint = new Game_Fish.MoneyPoint();
                    _moneyPoint.FishPos = Vector3.zero;
                    _moneyPoint.TargetPos = _ui_player.Trans_Center.position;
                    _moneyPoint.FishBeilv = _one_reward.returnBeas;
                    GoldEffectManager_42000116.Instance.PlayGoldEffect(_moneyPoint, 0.6f, 13);

                    _reward_flag = true;
                }
                _ui_player.CompetitionOver();
            }
            ChangeSceneOverState = GameState_42000116.GameState_Init;

            if (_reward_flag)
            {
                StartCoroutine(InitPartCoinBoom());
            }
        }

        /// <summary>
        /// Half a second after the rewards, plays the sound and the big coin burst, which is
        /// created once and replayed afterwards. InitCompetitionParticle must have run first,
        /// because the dictionary indexer throws for a missing key.
        /// </summary>
        IEnumerator InitPartCoinBoom()
        {
            yield return new WaitForSeconds(0.5f);
            AudioManager_42000116.Instance.PlayCompetitionReward();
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
        void PlayTweenAlpha(GameObject _obj, Action _action = null)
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
                if (_action != null) _action.Invoke();
                _tweener.alpha = 1;
            }));
        }
        /// <summary>
        /// Ignored outside competition mode. Only positive scores are shown, and the loop stops at
        /// the first seat with that user ID.
        /// </summary>
        public void RefreshCompetitionScore(CMD_S_CompetitionScores _data)
        {
            if (change_scene_over_state != GameState_42000116.GameState_FishCompetition)
            {
                return;
            }
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                SUserBaseInfo _user = PlayerGroups[i].UserInfo;
                if (_user == null)
                {
                    continue;
                }
                if (_user.uiUserID == _data.iUserID)
                {
                    if (_data.iScores > 0)
                    {
                        PlayerGroups[i].ShowCompetitionScore(_data.iScores);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the game manager's current state, whereas change_scene_over_state is the state a
        /// scene change will end in.
        /// </summary>
        public bool CurrentStateIsCompetition
        {
            get
            {
                return this.m_GameManager.CurrentGameState == GameState_42000116.GameState_FishCompetition;
            }
        }

        /// <summary>
        /// For CurGameState 2, a non-zero iCompetitionStartTs becomes the start countdown;
        /// otherwise a non-zero iCompetitionEndTs clears it. Any other state clears both counters
        /// and the target state, and removes the round label and the reward panel.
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
                change_scene_over_state = GameState_42000116.GameState_Init;

                UILbl_CompetitionCountDown.gameObject.SetActive(false);
                if (ui_competition_reward != null)
                {
                    Destroy(ui_competition_reward.gameObject);
                    ui_competition_reward = null;
                }
            }
        }
        public void SetRoundFishControlTime(RoundFishControl_42000116 roundControl)
        {
        }

        /// <summary>
        /// Local disconnect: the competition is cleared only if a countdown is running, but every
        /// seat is told in either case.
        /// </summary>
        public void CompetitionBreakLine()
        {
            if (competition_start_count_down > 0 || competition_count_down > 0)
            {
                competition_start_count_down = 0;
                competition_count_down = 0;
                change_scene_over_state = GameState_42000116.GameState_Init;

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

        /// <summary>
        /// Only the seat whose user matches the given ID is told.
        /// </summary>
        public void CompetitionOtherBreakLine(int _user_id)
        {
            for (int i = 0; i < PlayerGroups.Length; i++)
            {
                if (PlayerGroups[i].UserInfo == null) continue;
                if (PlayerGroups[i].UserInfo.uiUserID == _user_id)
                {
                    PlayerGroups[i].CompetitionBreakLine();
                }
            }
        }

        /// <summary>
        /// Returns when nothing changes, which keeps WaitComOver from running twice. Showing the
        /// note records the start time, starts the countdown and marks every seat as competing.
        /// </summary>
        public void SetCompetitionNote(bool _active)
        {
            if (Obj_CompetitionNote.activeSelf == _active)
                return;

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
                start_wait_com_over_time = 0f;
            }
        }

        /// <summary>
        /// Remaining time is iWaitComOverTime minus the elapsed seconds since
        /// start_wait_com_over_time, rounded down. With 30 and 12.4 s elapsed it shows 17. At 0 the
        /// note hides through SetCompetitionNote(false).
        /// </summary>
        IEnumerator WaitComOver()
        {
            int _wait_time = UICompetition_42000116.CompetitionRuleData.iWaitComOverTime;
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
                yield return new WaitForSeconds(1.0f);
            }
            SetCompetitionNote(false);
        }

        IEnumerator PreLoadFishZhen()
        {
            while (competition_start_count_down > 0)
            {
                yield return null;
                m_GameManager.CreateYuZhenFishAhead();
            }
        }

        /**   竞技场按钮布局调整   **/
        void LeftButtonLayout()
        {
            // Stacks the visible left buttons in a fixed order (competition, settings, help,
            // settlement), centred vertically. Spacing is 100 with four buttons and 120 with three
            // or fewer. The first y is ((count - 1) * spacing - 10) / 2: four buttons sit at 145,
            // 45, -55 and -155, three at 115, -5 and -125.
            List<Transform> _btn_list = new List<Transform>();
            if (UIBtn_Competition.gameObject.activeSelf)
                _btn_list.Add(UIBtn_Competition.transform);
            if (UIBtn_GameSet.gameObject.activeSelf)
                _btn_list.Add(UIBtn_GameSet.transform);
            if (UIBtn_beilv.gameObject.activeSelf)
                _btn_list.Add(UIBtn_beilv.transform);
            if (UIBtn_JieSuan.gameObject.activeSelf)
                _btn_list.Add(UIBtn_JieSuan.transform);

            float y_interval = 100;         // y轴间隔
            if (_btn_list.Count <= 3)
                y_interval = 120;

            Vector3 _first_pos = new Vector3(UIBtn_GameSet.transform.localPosition.x, ((_btn_list.Count - 1) * y_interval - 10) / 2, UIBtn_GameSet.transform.localPosition.z);   // 第1个按钮需要的位置
            for (int i = 0; i < _btn_list.Count; i++)
            {
                _btn_list[i].localPosition = _first_pos + Vector3.down * y_interval * i;
                // Every button here needs a UIButtonOffset component; for any that lacks one,
                // GetComponent returns null.
                _btn_list[i].GetComponent<UIButtonOffset>().enabled = true;
            }
        }

        void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, null, is_retract_left_btn);
        }

        /// <summary>
        /// Delegates to ButtonHideOrShowControl on button_right; nothing happens if that component
        /// is missing.
        /// </summary>
        void ClickRightRetractBtn()
        {
            ButtonHideOrShowControl_42000116 _control = button_right.GetComponent<ButtonHideOrShowControl_42000116>();
            if (_control != null)
            {
                _control.BtnClickHandler();
            }
        }

        /// <summary>
        /// 播放伸缩容器动画
        /// </summary>
        /// <param name="_parent">伸缩容器</param>
        /// <param name="_is_retract">伸缩状态</param>
        void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            TweenPosition[] _tweens = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                _tweens[0].ResetToBeginning();
                _tweens[0].Play();
            }
            else
            {
                _tweens[1].ResetToBeginning();
                _tweens[1].Play();
            }
            if (_btn == null)
                return;

            TweenRotation _tween_r = _btn.GetComponent<TweenRotation>();
            TweenPosition _tween_p = _btn.GetComponent<TweenPosition>();
            if (is_retract_right_btn)
            {
                if (_tween_r != null)
                {
                    _tween_r.Play();
                }
                if (_tween_p != null)
                {
                    _tween_p.Play();
                }
            }
            else
            {
                if (_tween_r != null)
                {
                    _tween_r.PlayReverse();
                }
                if (_tween_p != null)
                {
                    _tween_p.PlayReverse();
                }
            }

        }

        /// <summary>
        /// Runs from Start once the pools exist: gesture input is hooked up first, then the newbie
        /// guide is considered.
        /// </summary>
        void OptimizeInit()
        {
            // 输入管理
            EventRegister(true);

            // 新手提示
            ShowNewbieGuide();
        }

        /// <summary>
        /// Adds FishInputManager on first use, then subscribes or unsubscribes the four gesture
        /// handlers.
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
        /// Must run after MyPlayerGroup is set. It gives the input manager the seat, the right
        /// button and the fish parent.
        /// </summary>
        public void InitInputManager()
        {
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_Fish.gameObject);
            }
        }

        /// <summary>
        /// Swipes reuse the seat's left and right buttons by calling their OnClick.
        /// </summary>
        void MoveMouseChangePao(bool _is_left)
        {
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
        /// A long press toggles auto-shot. Switching on goes through OnBtnAutoShot, so when a popup
        /// is open the popup closes instead.
        /// </summary>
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
        /// While a fish is locked, a fast-touch change takes effect only in a frame where a shot
        /// was sent.
        /// </summary>
        void TouchFast(bool _is_fast)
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
        /// Toggles the right panel only when its hidden state equals _is_left: a left swipe acts
        /// only while hidden, a right swipe only while shown.
        /// </summary>
        void TouchRetractMove(bool _is_left)
        {
            if (IsRetractRightBtn() == _is_left)
            {
                ClickRightRetractBtn();
            }
        }

        /// <summary>
        /// Reports false when the control component is missing.
        /// </summary>
        bool IsRetractRightBtn()
        {
            ButtonHideOrShowControl_42000116 _control = button_right.GetComponent<ButtonHideOrShowControl_42000116>();
            if (_control != null)
            {
                return _control.IsHide;
            }
            return false;
        }

        public void SetIsPressMouse(bool _is_press)
        {
            IsPressMouse = _is_press;
        }

        void ShowNewbieGuide()
        {
            // Per-room PlayerPrefs flag; 0, the default, means the guide hasn't been dismissed
            // yet.
            int _is_new = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (_is_new == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        IEnumerator CreateNewbieGuide()
        {
            // Shows the Tips_01 child. Clicking it hides the tip and stores the flag as 1, so the
            // guide doesn't return in that room.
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
            Debug.Log("点击了tips");
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }

        /// <summary>
        /// Plays the combo sound and passes the hit count on to the local seat.
        /// </summary>
        public void DoubleHit(int _count)
        {
            AudioManager_42000116.Instance.PlayDoubleHit(_count);
            MyPlayerGroup.DoubleHit(_count);
        }

        List<AudioSource> double_hit_audio_source = new List<AudioSource>();

        // 获取程序实例
        public GameManager_42000116 m_GameManager
        {
            // Shorthand for the game manager singleton, read again on every access.
            get { return GameManager_42000116.Instance; }
        }

        void OnDestroy()
        {
            myInstance = null;
        }

        public static GameUIManager_42000116 Instance
        {
            get
            {
                // Searches the scene on first access after a reset and caches the result;
                // FindObjectOfType returns null when no such component exists.
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_42000116)) as GameUIManager_42000116;
                }
                return myInstance;
            }
        }
    }
}
