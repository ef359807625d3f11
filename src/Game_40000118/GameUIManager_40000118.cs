/*
 * Runs the client UI of a four-seat fish shooting table in Unity with NGUI. It builds the seat UIs
 * and turns mouse, keyboard and touch input into gun rotation, cannon level changes and shots,
 * which are sent to the server through GameManager_40000118. It also lays out fish formations from
 * server trace messages. Update counts down the timers for the background scene change, the idle
 * exit, the shot cooldown and the score refresh. Popup panels load on demand from asset bundles
 * and share CurrentBoxObj, so opening one replaces the last. Competition mode adds a start
 * countdown, a match timer and reward effects, all gated by change_scene_over_state.
 */
using Game_Fish;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000118
{
  public class GameUIManager_40000118 : MonoBehaviour
  {
    public GameObject Pre_PlayerGroup_Up;
    public GameObject Pre_PlayerGroup_Down;
    public GameObject Obj_YuZhenNote;
    public GameObject Obj_ExitNote;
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
    [HideInInspector]
    public UIPlayerGroup_40000118[] PlayerGroups;
    public Transform Parent_GameUI;
    public Transform Parent_FirstUI;
    public Transform Parent_SecondUI;
    public Transform Parent_Fish;
    public Transform Trans_WaterWave;
    public UISlider BackgroundSlider;
    public UILabel UILbl_RoomName;
    /// <summary>
    /// Seconds left in the background wipe. ChangeSence sets it to 4, and Update counts it down
    /// while lowering BackgroundSlider.
    /// </summary>
    private float ChangeSceneTime;
    /// <summary>
    /// Cooldown before the next shot. IsPlayShotGun sets it to 0.095, 0.17 or 2 seconds, and Update
    /// counts it down.
    /// </summary>
    private float ShotGunIntervalTime;
    [HideInInspector]
    public float FishStopTime;
    [HideInInspector]
    public uint FishStopID;
    [HideInInspector]
    public UIPlayerGroup_40000118 MyPlayerGroup;
    private Vector3 MouseDiretion;
    public Camera UICamera;
    public Camera FishCamera;
    public bool IsAutoShot;
    public bool IsShotAction;
    public CameraShake ShakeControl;
    [HideInInspector]
    public UISettlement_40000118 UI_Settlement;
    [HideInInspector]
    public UIGameSet_40000118 UI_GameSet;
    [HideInInspector]
    public UIHelp_40000118 UI_Beilv;
    private GameObject CurrentBoxObj;
    [HideInInspector]
    public bool IsLock = true;
    [HideInInspector]
    public bool IsYuZhenNote;
    [HideInInspector]
    public bool IsPressMouse;
    /// <summary>
    /// Master switch for firing, read by IsPlayShotGun and SetIsAutoShot. It starts false, so
    /// nothing fires until EnableShotGun is called.
    /// </summary>
    [HideInInspector]
    public bool IsCanShoop;
    [HideInInspector]
    public bool IsCanRotateGun = true;
    [HideInInspector]
    public bool IsCanChangeGunRate = true;
    [HideInInspector]
    public bool IsCanAutoUpdateScore = true;
    [HideInInspector]
    public bool IsCanUseLockFish = true;
    /// <summary>
    /// Seconds until score auto update turns back on. It is only counted down while
    /// IsCanAutoUpdateScore is false.
    /// </summary>
    private float _autoUpdateScoreCountDown;
    /// <summary>
    /// Seconds since the player last shot or had auto shot on. Once it reaches the configured idle
    /// time, ExitTimeOut starts counting toward the forced quit.
    /// </summary>
    private float ShotTimeOut;
    private float ExitTimeOut;
    /// <summary>
    /// Dead red fish that CreateCircleFish looks up by fish ID. Cleared at the end of every scene
    /// change.
    /// </summary>
    private List<Fish_40000118> DeadRedFishList = new List<Fish_40000118>();
    public float TurnGunRate = 3f;
    public bool IsCanLockFish = true;
    private int FishLayer = 30;
    private GameObject Obj_DingEffect;
    private Vector3 OldMouseVect;
    private Vector3 NewMouseVect;
    private bool IsJiaSuShot;
    private UIShowBox_40000118 UI_ShowBox;
    public bool isSpeed;
    [HideInInspector]
    public int WuKon_Num;
    public int curBgIndex;
    public Vector3 Speed;
    /// <summary>
    /// Target state of the current scene change. GameState_FishCompetition sends the change down
    /// the competition path instead of the slider wipe.
    /// </summary>
    private GameState_40000118 change_scene_over_state = GameState_40000118.GameState_Init;
    /// <summary>
    /// Seconds before the match starts. While positive it blocks shooting, and
    /// WaitCompetitionCountDown lowers it once a second.
    /// </summary>
    private int competition_start_count_down;
    /// <summary>
    /// Match length in seconds shown by CompetitionStart. Reset to 60 each time
    /// WaitCompetitionCountDown runs.
    /// </summary>
    private int competition_count_down = 60;
    [HideInInspector]
    public UICompetition_40000118 UI_Competition;
    public GameObject Obj_CompetitionNote;
    public UILabel UILbl_CompetitionCountDown;
    public UIButton UIBtn_Competition;
    /// <summary>
    /// Competition particle prefabs keyed by name. Filled by InitCompetitionParticle and read by
    /// InitPartCoinBoom.
    /// </summary>
    public Dictionary<string, UnityEngine.Object> Dic_Assets_Particle = new Dictionary<string, UnityEngine.Object>();
    private List<AudioSource> double_hit_audio_source = new List<AudioSource>();
    private ParticleSystem particle_coin_boom;
    public Transform particle_coin_boom_parent;
    private UICompetitionReward_40000118 ui_competition_reward;
    public GameObject competition_reward;
    public UIButton button_right;
    public GameObject left_btn_parent;
    public GameObject right_btn_parent;
    private bool is_retract_left_btn;
    private bool is_retract_right_btn;
    private Fish_40000118 last_lock_fish;
    /// <summary>
    /// True only during the frame in which IsPlayShotGun fired. Update clears it first thing, and
    /// TouchFast reads it.
    /// </summary>
    private bool is_shot_bullet;
    [HideInInspector]
    public GameObject JS_GroupObject;
    [HideInInspector]
    public GameObject GameSet_GroupObject;
    [HideInInspector]
    public GameObject FishBase_GroupObject;
    [HideInInspector]
    public GameObject ShowBox_GroupObject;
    private bool _isChangeEndStart;
    private float _changeSceneEndTime;
    private float start_wait_com_over_time;
    private FishInputManager input_manager;
    private static GameUIManager_40000118 myInstance;

    public void SetCompetitionStartCountDown(int _time)
    {
      this.competition_start_count_down = _time;
    }

    public GameState_40000118 ChangeSceneOverState
    {
      get
      {
        return this.change_scene_over_state;
      }
      set
      {
        this.change_scene_over_state = value;
      }
    }

    public int CompetitionCountDown
    {
      get
      {
        return this.competition_count_down;
      }
    }

    private void Awake()
    {
      // Speed.x is the horizontal scale divided by the vertical scale against an 1136 by 640
      // layout; normalising first does not change that ratio. At 1136x640 both scales are 1,
      // giving (1, 1, 0). At 2272x640 the result is (2, 1, 0).
      Vector3 screenScale = new Vector3(Screen.width / 1136f, Screen.height / 640f, 0.0f);
      this.Speed = screenScale.normalized;
      this.Speed = new Vector3(this.Speed.x / this.Speed.y, 1f, 0.0f);
      this.PlayerGroups = new UIPlayerGroup_40000118[4];
      // Seats 0 and 1 form the lower row at x -290 and 220 under Parent_GameUI. Each seat's Init
      // receives its index.
      for (int index = 0; index < 2; ++index)
      {
        float x = 0.0f;
        if (index == 0)
          x = -290f;
        else if (index == 1)
          x = 220f;
        GameObject gameObject = UnityEngine.Object.Instantiate(this.Pre_PlayerGroup_Down) as GameObject;
        gameObject.transform.parent = this.Parent_GameUI;
        gameObject.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.name = "Player_" + index;
        this.PlayerGroups[index] = gameObject.GetComponent<UIPlayerGroup_40000118>();
        this.PlayerGroups[index].Init(index);
      }
      // The upper row is built in reverse: seat 3 is created first at x -290, then seat 2 at x
      // 220. The 180 degree z rotation turns these seats upside down so they face the lower row.
      for (int index = 1; index >= 0; --index)
      {
        float x = 0.0f;
        if (index == 0)
          x = 220f;
        else if (index == 1)
          x = -290f;
        GameObject gameObject = UnityEngine.Object.Instantiate(this.Pre_PlayerGroup_Up) as GameObject;
        gameObject.transform.parent = this.Parent_GameUI;
        gameObject.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180f);
        gameObject.name = "Player_" + (index + 2);
        this.PlayerGroups[index + 2] = gameObject.GetComponent<UIPlayerGroup_40000118>();
        this.PlayerGroups[index + 2].Init(index + 2);
      }
      // Unity runs Awake of an added component during AddComponent, so both managers are awake
      // before this component's Start.
      this.gameObject.AddComponent<GoldEffectManager_40000118>();
      this.gameObject.AddComponent<FishManager_40000118>();
      this.Parent_Fish.gameObject.AddComponent<UISprite>().depth = 0;
    }

    private void Start()
    {
      // Fish locking is switched on before the buttons are wired.
      this.OnBtnLockFish_ok();
      this.InitEvent();
      // Fish never collide with fish and bullets never with bullets, so only contacts between
      // different layers reach the physics callbacks.
      Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
      Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));
      this.Obj_ZouMaDeng.SetActive(false);
      this.Obj_YuZhenNote.SetActive(false);
      this.Obj_ExitNote.SetActive(false);
      GamePoolManager_40000118.Instance.InitAsset();
      GamePoolManager_40000118.Instance.InitBulletPool();
      GamePoolManager_40000118.Instance.InitNetPool();
      GamePoolManager_40000118.Instance.InitMoneyGoldPool();
      GamePoolManager_40000118.Instance.InitMoneyNumPool();
      // Creates the FishInputManager, subscribes to its touch events and may show the newbie
      // guide.
      this.OptimizeInit();
      UIGameSet_40000118.StartSetMusic();
    }

    private void InitEvent()
    {
      // Each toggle pair is wired crosswise: the button shown while a mode is on calls the handler
      // that turns it off, and the other turns it on. SetIsAutoShot, OnBtnLockFish and the speed
      // handlers keep exactly one button of each pair active.
      EventDelegate.Set(this.UIBtn_AutoShot.onClick, new EventDelegate.Callback(this.OnBtnCancelAutoShot));
      EventDelegate.Set(this.UIBtn_CancelAutoShot.onClick, new EventDelegate.Callback(this.OnBtnAutoShot));
      EventDelegate.Set(this.UIBtn_JieSuan.onClick, new EventDelegate.Callback(this.OnBtnJieSuan));
      EventDelegate.Set(this.UIBtn_GameSet.onClick, new EventDelegate.Callback(this.OnBtnGameSet));
      EventDelegate.Set(this.UIBtn_LoackFish.onClick, new EventDelegate.Callback(this.OnBtnCanSelLockFish));
      EventDelegate.Set(this.UIBtn_CancelLockFish.onClick, new EventDelegate.Callback(this.OnBtnLockFish_ok));
      EventDelegate.Set(this.UIBtn_Speed.onClick, new EventDelegate.Callback(this.OnBtnCancelSpeed));
      EventDelegate.Set(this.UIBtn_CancelSpeed.onClick, new EventDelegate.Callback(this.OnBtnSpeed));
      EventDelegate.Set(this.UIBtn_beilv.onClick, new EventDelegate.Callback(this.OnBtnBeilv));
      EventDelegate.Set(this.UIBtn_Competition.onClick, new EventDelegate.Callback(this.OnBtnCompetition));
      EventDelegate.Set(this.button_right.onClick, new EventDelegate.Callback(this.ClickRightRetractBtn));
    }

    private void Update()
    {
      // Reset every frame so TouchFast only sees a shot fired in this frame.
      this.is_shot_bullet = false;
      // Scene wipe. ChangeSence starts it at 4 seconds with the slider at 1, and lowering the
      // slider by 0.25 per second brings it to 0 as the timer runs out. In competition the slider
      // stays put. Formation fish are created ahead throughout.
      if (this.ChangeSceneTime > 0.0)
      {
        this.ChangeSceneTime -= Time.deltaTime;
        if (this.change_scene_over_state != GameState_40000118.GameState_FishCompetition)
          this.BackgroundSlider.value -= 0.25f * Time.deltaTime;
        this.m_GameManager.CreateYuZhenFishAhead();
        // When the wipe ends, the thumb tween replays and a one second tail phase begins.
        if (this.ChangeSceneTime <= 0.0)
        {
          this.BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
          this.BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
          this.BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
          this._isChangeEndStart = true;
          this._changeSceneEndTime = 1f;
        }
      }
      // After the one second tail the scene change is finished here. In competition,
      // WaitCompetitionCountDown calls InvokeChangeSceneEnd instead.
      if (this._isChangeEndStart)
      {
        this._changeSceneEndTime -= Time.deltaTime;
        this.m_GameManager.CreateYuZhenFishAhead();
        if (this._changeSceneEndTime <= 0.0)
        {
          this._isChangeEndStart = false;
          if (this.change_scene_over_state != GameState_40000118.GameState_FishCompetition)
            this.InvokeChangeSceneEnd();
        }
      }
      if (this.FishStopTime > 0.0)
        this.FishStopTime -= Time.deltaTime;
      // Releasing either mouse button ends press-to-shoot. Pressing is set through
      // SetIsPressMouse.
      if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        this.IsPressMouse = false;
      if (this.m_GameManager.PaoDianLeftTime > 0.0)
        this.m_GameManager.PaoDianLeftTime -= Time.deltaTime;
      if (this.ShotGunIntervalTime > 0.0)
        this.ShotGunIntervalTime -= Time.deltaTime;
      // Everything below needs the local seat and the server configuration.
      if (this.MyPlayerGroup != null && this.m_GameManager.HasReceiveConfigData)
      {
        // Escape releases any locked fish on the server and then toggles the settlement panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
          if (this.MyPlayerGroup.FollowTargetFish != null)
            this.Send_LockFish(false, this.MyPlayerGroup.FollowTargetFish.FishData.dwFishID, (Fish_40000118) null);
          this.OnBtnJieSuan();
        }
        // Holding the mouse or having auto shot on counts as activity, which resets the idle timer
        // and hides the exit note.
        this.IsShotAction = this.IsPressMouse || this.IsAutoShot;
        this.ShotTimeOut += Time.deltaTime;
        if (this.IsShotAction)
        {
          this.ShotTimeOut = 0.0f;
          if (this.ExitTimeOut > 0.0)
            this.Obj_ExitNote.SetActive(false);
          this.ExitTimeOut = 0.0f;
        }
        // Idle exit: once ShotTimeOut reaches iClientNotOperateTipTimes seconds, the note appears
        // and ExitTimeOut counts up. With iClientExitTimes of 10 and 3.7 seconds elapsed, the
        // label shows 7. At 0 the game quits and the rest of Update is skipped.
        if (this.ShotTimeOut >= (double) this.m_GameManager.ConfigData.iClientNotOperateTipTimes)
        {
          if (this.ExitTimeOut <= 0.0)
          {
            this.ExitTimeOut = 0.0f;
            this.Obj_ExitNote.SetActive(true);
          }
          this.ExitTimeOut += Time.deltaTime;
          int leftSeconds = this.m_GameManager.ConfigData.iClientExitTimes - (int) this.ExitTimeOut;
          if (leftSeconds <= 0)
          {
            this.m_GameManager.GameBase_QuitGame();
            return;
          }
          this.UILbl_ExitTime.text = leftSeconds.ToString();
        }
        // The gun turns every frame, but IsPlayShotGun is only called while IsShotAction is true.
        this.RotationGun();
        if (this.IsShotAction)
          this.IsPlayShotGun();
        // Wheel down, comma, minus and PageDown step the cannon level down. Wheel up, period,
        // equals and PageUp step it up. Both wrap at the ends in ChangGunCode.
        if (Input.GetAxis("Mouse ScrollWheel") < 0.0 || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))
          this.ChangGunCode(true);
        else if (Input.GetAxis("Mouse ScrollWheel") > 0.0 || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))
          this.ChangGunCode(false);
        // Home jumps to the highest cannon level and End to level 0. Both write MyGunLevel
        // directly, without the IsCanChangeGunRate check or the change sound that ChangGunCode
        // uses.
        if (Input.GetKeyDown(KeyCode.Home))
        {
          this.m_GameManager.MyGunLevel = (byte) (this.m_GameManager.ConfigData.nCannonLevelValSize - 1);
          this.MyPlayerGroup.ChangeGunLevel(this.m_GameManager.ConfigData.nCannonLevelValList[this.m_GameManager.MyGunLevel], this.m_GameManager.ConfigData.nCannonShowNumList[this.m_GameManager.MyGunLevel]);
        }
        else if (Input.GetKeyDown(KeyCode.End))
        {
          this.m_GameManager.MyGunLevel = (byte) 0;
          this.MyPlayerGroup.ChangeGunLevel(this.m_GameManager.ConfigData.nCannonLevelValList[this.m_GameManager.MyGunLevel], this.m_GameManager.ConfigData.nCannonShowNumList[this.m_GameManager.MyGunLevel]);
        }
      }
      // Once the countdown set by DisableAutoUpdateScore runs out, auto update turns back on and a
      // score refresh is requested.
      if (!this.IsCanAutoUpdateScore)
      {
        this._autoUpdateScoreCountDown -= Time.deltaTime;
        if (this._autoUpdateScoreCountDown <= 0.0)
          this.EnableAutoUpdateScore(true);
      }
    }

    /// <summary>
    /// Turns the local gun only while no fish is locked; with a locked fish this method leaves the
    /// gun alone.
    /// </summary>
    public void RotationGun()
    {
      if (!this.IsCanRotateGun)
        return;
      RaycastHit hitInfo;
      // Nothing turns while the pointer ray from the UI camera hits an object tagged paozuo within
      // 1100 units.
      if (Physics.Raycast(this.UICamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hitInfo, 1100f) && hitInfo.transform.tag == "paozuo")
        return;
      if (this.MyPlayerGroup.FollowTargetFish == null)
      {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
          // Arrow keys turn 40 degrees per second. Unity reports the angle from 0 to 360, so the
          // accepted bands 270 to 365 and -5 to 90 keep the gun in the upper half. At 89.5, a 0.02
          // second frame of Left gives 90.3, which is rejected, and the gun stays.
          float z = this.MyPlayerGroup.Parent_Gun.localEulerAngles.z + Time.deltaTime * 40f;
          if (z >= -5.0 && z <= 90.0 || z >= 270.0 && z <= 365.0)
            this.MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0.0f, 0.0f, z);
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
          float z = this.MyPlayerGroup.Parent_Gun.localEulerAngles.z - Time.deltaTime * 40f;
          if (z >= -5.0 && z <= 90.0 || z >= 270.0 && z <= 365.0)
            this.MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0.0f, 0.0f, z);
        }
        else
        {
          this.NewMouseVect = Input.mousePosition;
          // The mouse only aims when the pointer is inside the screen and has moved since the last
          // aim, so a still mouse does not undo arrow-key turning.
          if (this.NewMouseVect.x >= 0.0 && this.NewMouseVect.x <= (double) Screen.width && (this.NewMouseVect.y >= 0.0 && this.NewMouseVect.y <= (double) Screen.height) && !this.NewMouseVect.Equals((object) this.OldMouseVect))
          {
            this.OldMouseVect = this.NewMouseVect;
            Vector3 pointerPoint = this.m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
            this.MouseDiretion = (pointerPoint - new Vector3(this.MyPlayerGroup.LocalTransCenterPos.x, this.MyPlayerGroup.LocalTransCenterPos.y, pointerPoint.z)).normalized;
            // Vector3.Angle is unsigned, 0 to 180, so z ends up between -90 and 90. A pointer
            // straight above the seat centre gives 90 and z 0; one directly to the right gives 0
            // and z -90. A point below the centre aims like its mirror above.
            float angle = Vector3.Angle(this.MouseDiretion, Vector3.right);
            this.MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0.0f, 0.0f, angle - 90f);
          }
        }
      }
    }

    /// <summary>
    /// UpOrDown true lowers the level and false raises it, both wrapping: with 5 levels, down from
    /// 0 gives 4 and up from 4 gives 0. The seat then shows the value and display number at the new
    /// index of the config lists.
    /// </summary>
    public void ChangGunCode(bool UpOrDown)
    {
      if (!this.IsCanChangeGunRate)
        return;
      AudioManager_40000118.Instance.PlayChangeGunRate();
      if (UpOrDown)
      {
        if (this.m_GameManager.MyGunLevel > 0)
          this.m_GameManager.MyGunLevel--;
        else
          this.m_GameManager.MyGunLevel = (byte) (this.m_GameManager.ConfigData.nCannonLevelValSize - 1);
        this.MyPlayerGroup.ChangeGunLevel(this.m_GameManager.ConfigData.nCannonLevelValList[this.m_GameManager.MyGunLevel], this.m_GameManager.ConfigData.nCannonShowNumList[this.m_GameManager.MyGunLevel]);
      }
      else
      {
        if (this.m_GameManager.MyGunLevel < this.m_GameManager.ConfigData.nCannonLevelValSize - 1)
          this.m_GameManager.MyGunLevel++;
        else
          this.m_GameManager.MyGunLevel = (byte) 0;
        this.MyPlayerGroup.ChangeGunLevel(this.m_GameManager.ConfigData.nCannonLevelValList[this.m_GameManager.MyGunLevel], this.m_GameManager.ConfigData.nCannonShowNumList[this.m_GameManager.MyGunLevel]);
      }
    }

    public void IsPlayShotGun()
    {
      // No shot while firing is disabled, in the Jiesuan state (which ChangeSence sets during a
      // scene change), while a formation note is up, before a match starts, or during the
      // cooldown.
      if (!this.IsCanShoop || this.m_GameManager.CurrentGameState == GameState_40000118.GameState_Jiesuan || (this.IsYuZhenNote || this.competition_start_count_down > 0) || this.ShotGunIntervalTime > 0.0)
        return;
      if (this.m_GameManager.IsEnoughMoneyOnStart)
      {
        // Free seats may shoot with less money than the cannon value. Every seat is limited to
        // nBulletCountInSereen bullets not yet destroyed.
        if (this.MyPlayerGroup.UserInfo.iMoney < this.m_GameManager.ConfigData.nCannonLevelValList[this.m_GameManager.MyGunLevel] && !this.MyPlayerGroup.IsFree || this.MyPlayerGroup.BulletShotNotDestroyCount >= this.m_GameManager.ConfigData.nBulletCountInSereen)
          return;
        // Bullet IDs wrap after 60000: at 60001 the counter resets to 0, and the increment makes
        // the next ID 1.
        if (GameManager_40000118.Instance.BulletIDControl > 60000)
          GameManager_40000118.Instance.BulletIDControl = 0;
        ++GameManager_40000118.Instance.BulletIDControl;
        int gun_level = this.MyPlayerGroup.gunStatus;
        AudioManager_40000118.Instance.PlayShotGun(gun_level);
        this.MyPlayerGroup.ShotGun(this.m_GameManager.ConfigData.nCannonShowNumList[this.m_GameManager.MyGunLevel], GameManager_40000118.Instance.BulletIDControl, this.m_GameManager.ConfigData.nCannonLevelValList[this.m_GameManager.MyGunLevel], this.MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0, -1);
        // Speed mode shortens the cooldown to 0.095 seconds, except with gun status 4, which keeps
        // the normal 0.17.
        if (this.isSpeed && gun_level != 4)
          this.ShotGunIntervalTime = 0.095f;
        else
          this.ShotGunIntervalTime = 0.17f;
        this.is_shot_bullet = true;
        // The angle is sent in tenths of a degree as a short, so 45.34 degrees goes out as 453.
        // The same bullet ID is given to the local ShotGun and to the server.
        this.m_GameManager.SendGameData<CMD_C_UserShoot>(new CMD_C_UserShoot()
        {
          byCannonLevelIndex = this.m_GameManager.MyGunLevel,
          dwBulletID = GameManager_40000118.Instance.BulletIDControl,
          fAngle = (short) Mathf.RoundToInt(this.MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10f),
          btCurCannonType = (byte) gun_level
        }, 180, 268435457);
      }
      else
      {
        // Without enough money at start, the player gets a message, a 2 second cooldown that
        // limits how often it repeats, and auto shot is turned off.
        this.ShowBoxMsg("您的富贵豆低于" + this.m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
        this.ShotGunIntervalTime = 2f;
        this.SetIsAutoShot(false);
      }
    }

    /// <summary>
    /// Updates the lock locally before telling the server, keeping the previous target in
    /// last_lock_fish. Callers pass null as lockFish when releasing. Locking also resets the
    /// fast-touch state of the input manager, which must already exist from OptimizeInit.
    /// </summary>
    public void Send_LockFish(bool isLock, uint fishID, Fish_40000118 lockFish)
    {
      this.last_lock_fish = this.MyPlayerGroup.FollowTargetFish;
      this.MyPlayerGroup.SetLockFish(lockFish);
      if (isLock)
        this.input_manager.ResetFastTouch();
      this.m_GameManager.SendGameData<CMD_C_LockFish>(new CMD_C_LockFish()
      {
        btLock = (byte) (isLock ? 1 : 0),
        dwFishID = fishID
      }, 180, 268435465);
    }

    /// <summary>
    /// Finishes a scene change. Outside competition, the newly loaded texture moves from the
    /// background widget to the foreground so the next wipe starts from it, and the thumb is hidden
    /// and parked at x 604. Per-scene state is then cleared, the fish layout reloaded, the
    /// formation started and unused assets released.
    /// </summary>
    private void InvokeChangeSceneEnd()
    {
      Debug.Log("场景切换结束");
      if (this.change_scene_over_state != GameState_40000118.GameState_FishCompetition)
      {
        this.m_GameManager.CurrentGameState = GameState_40000118.GameState_FishZhen;
        this.BackgroundSlider.foregroundWidget.mainTexture = this.BackgroundSlider.backgroundWidget.mainTexture;
        this.BackgroundSlider.thumb.gameObject.SetActive(false);
        this.BackgroundSlider.thumb.gameObject.transform.localPosition = new Vector3(604f, 0.0f, 0.0f);
      }
      else
        this.m_GameManager.CurrentGameState = this.change_scene_over_state;
      this.FishStopID = 0U;
      this.FishStopTime = 0.0f;
      if (this.Obj_DingEffect != null)
        UnityEngine.Object.Destroy(this.Obj_DingEffect);
      this.WuKon_Num = 0;
      this.DeadRedFishList.Clear();
      AudioManager_40000118.Instance.PlayBGMusic(false);
      this.StartCoroutine(this.m_GameManager.LoadFishXml(0.0f));
      this.m_GameManager.CreateYuZhenFishRestAndStart();
      Resources.UnloadUnusedAssets();
      GC.Collect();
    }

    /// <summary>
    /// Starts a scene change. In competition it first launches the start countdown and waits half
    /// of it, using integer division, so 15 seconds waits 7. It then loads the new background into
    /// the slider's background widget and arms Update's 4 second wipe. The Jiesuan state set here
    /// blocks shooting until InvokeChangeSceneEnd sets the next state.
    /// </summary>
    public IEnumerator ChangeSence(int imgIndex, System.Action _action = null)
    {
      if (this.change_scene_over_state == GameState_40000118.GameState_FishCompetition)
      {
        this.StartCoroutine(this.WaitCompetitionCountDown());
        yield return new WaitForSeconds((float) (this.competition_start_count_down / 2));
      }
      if (_action != null)
        _action();
      this.curBgIndex = imgIndex;
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
      yield return download;
      AssetBundle bundle = download.assetBundle;
      this.BackgroundSlider.backgroundWidget.mainTexture = bundle.Load("Backgroud_" + imgIndex) as Texture;
      // Unload(false) frees the bundle but keeps the loaded texture alive.
      bundle.Unload(false);
      this.BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
      // The thumb shows only outside competition, matching the slider, which only moves then.
      this.BackgroundSlider.thumb.gameObject.SetActive(this.change_scene_over_state != GameState_40000118.GameState_FishCompetition);
      GameManager_40000118.Instance.CurrentGameState = GameState_40000118.GameState_Jiesuan;
      this.ChangeSceneTime = 4f;
      this.BackgroundSlider.value = 1f;
      AudioManager_40000118.Instance.PlayBGMusic(true);
      yield return null;
    }

    /// <summary>
    /// Sets the background at once, with no wipe, by writing straight to the foreground widget. If
    /// the bundle lacks the expected asset, the bundle is unloaded and the texture left unchanged.
    /// </summary>
    public IEnumerator DownLoadBackgroundIMG(int imgIndex)
    {
      this.curBgIndex = imgIndex;
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
      yield return download;
      AssetBundle bundle = download.assetBundle;
      UnityEngine.Object asset = bundle.Load("Backgroud_" + imgIndex);
      if (asset == null)
      {
        bundle.Unload(false);
        yield break;
      }
      this.BackgroundSlider.foregroundWidget.mainTexture = asset as Texture;
      bundle.Unload(false);
    }

    /// <summary>
    /// Builds formation rings around a centre point given by the server. Each fish gets a two-point
    /// path from the centre to a point 10 units out, heading left turned by rotateAngle and then by
    /// j times 360/n degrees. With n 4 and rotateAngle 0, the fish head left, down, right and up.
    /// Rings with zero fish are skipped.
    /// </summary>
    public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID, int rotateAngle, float aheadTime = 0.0f)
    {
      Vector3 centerPoint = this.m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY, true);
      FishPoint fishPoint0 = new FishPoint();
      fishPoint0.MovePoint = centerPoint;
      // nSpead is in hundredths, so 250 gives a speed of 2.5.
      fishPoint0.MoveSpeed = (float) ((double) msg.nSpead * 0.01);
      // Whether fish are held unready is decided once, from the initial aheadTime, even after that
      // time is used up.
      bool tmpTag = aheadTime > 0.0;
      for (int i = 0; i < msg.btTotalCircleCount; ++i)
      {
        if (msg.nFishCountEveryCircle != 0)
        {
          Vector3 beginDirect = Quaternion.AngleAxis(rotateAngle, Vector3.forward) * Vector3.left;
          float angle = (float) (360.0 / (double) msg.nFishCountEveryCircle);
          List<Fish_40000118> tmpFishList = new List<Fish_40000118>();
          for (int j = 0; j < msg.nFishCountEveryCircle; ++j)
          {
            List<FishPoint> fishPointList = new List<FishPoint>();
            fishPointList.Add(fishPoint0);
            // The next lines rotate beginDirect in the xy plane by degAngle with the standard 2D
            // rotation.
            float degAngle = angle * j * ((float) Math.PI / 180f);
            float sinDegAngle = Mathf.Sin(degAngle);
            float cosDegAngle = Mathf.Cos(degAngle);
            Vector3 newDirect = new Vector3((float) ((double) beginDirect.x * (double) cosDegAngle - (double) beginDirect.y * (double) sinDegAngle), (float) ((double) beginDirect.x * (double) sinDegAngle + (double) beginDirect.y * (double) cosDegAngle), beginDirect.z);
            Vector3 newPoint = newDirect * 10f + centerPoint;
            FishPoint fishPoint1 = new FishPoint();
            fishPoint1.MovePoint = newPoint;
            fishPoint1.MoveSpeed = (float) ((double) msg.nSpead * 0.01);
            fishPointList.Add(fishPoint1);
            CMD_S_FishTrace fishData = new CMD_S_FishTrace();
            // FishID holds the IDs ring by ring, nFishCountEveryCircle per ring.
            fishData.dwFishID = FishID[i * msg.nFishCountEveryCircle + j];
            fishData.btFishKind = msg.btFishKind;
            fishData.FishKindGroup1 = (byte) 0;
            fishData.FishKindGroup2 = (byte) 0;
            fishData.FishKindGroup3 = (byte) 0;
            fishData.FishKindGroup4 = (byte) 0;
            fishData.nInitCount = (short) 2;
            // After a reconnect during a formation, no fish are created, but the loops and waits
            // still run.
            if (!this.m_GameManager.isReconnectInYuZhen)
            {
              Fish_40000118 fish = FishManager_40000118.Instance.CreateFish(fishData, fishPointList, depth, true, true, true, false);
              if ((bool) fish && tmpTag)
              {
                fish.YuZhenUnReady();
                tmpFishList.Add(fish);
              }
            }
            // Each fish created while aheadTime is positive takes 0.05 seconds off it and waits
            // that long. So 0.2 seconds of ahead time is spent over about four fish, after which
            // the rest of the ring appears in the same frame.
            if (aheadTime > 0.0)
            {
              aheadTime -= 0.05f;
              yield return new WaitForSeconds(0.05f);
            }
          }
          // The ring's held fish become ready together, only once the whole ring exists.
          if (!this.m_GameManager.isReconnectInYuZhen)
          {
            int tmpCount = tmpFishList.Count;
            for (int k = 0; k < tmpCount; ++k)
              tmpFishList[k].YuZhenReady();
          }
          yield return null;
        }
      }
    }

    /// <summary>
    /// Builds rings of fish, released one ring at a time. If a dead red fish with msg.dwFishID is
    /// listed, the loop waits 0.1 seconds up to 21 times, 2.1 seconds in all, before going on; the
    /// entry is then removed.
    /// </summary>
    public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
    {
      Fish_40000118 redFish = this.DeadRedFishList.Find((Predicate<Fish_40000118>) (item => (int) item.FishData.dwFishID == (int) msg.dwFishID));
      int tempCount = 0;
      while (redFish != null)
      {
        if (tempCount <= 20)
        {
          ++tempCount;
          yield return new WaitForSeconds(0.1f);
        }
        else
          break;
      }
      this.DeadRedFishList.Remove(redFish);
      Vector3 centerPoint = this.m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY, true);
      // The pause between rings depends on fish kind: 1.2 seconds for kinds up to 4, 1.5 for 5 to
      // 8, and 2 otherwise.
      float waitTime = 2f;
      if (msg.btFishKind <= (byte) 4)
        waitTime = 1.2f;
      else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
        waitTime = 1.5f;
      FishPoint fishPoint0 = new FishPoint();
      fishPoint0.MovePoint = centerPoint;
      fishPoint0.MoveSpeed = (float) ((double) msg.nSpead * 0.01);
      for (int i = 0; i < msg.btTotalCircleCount; ++i)
      {
        if (msg.nFishCountEveryCircle != 0)
        {
          Vector3 left = Vector3.left;
          // Rings are made only while the current game state's numeric value is 0. In any other
          // state the ring is skipped with no wait.
          int roomLevel = (int) this.m_GameManager.CurrentGameState;
          if (roomLevel == 0)
          {
            float angle = 360f / msg.nFishCountEveryCircle;
            for (int j = 0; j < msg.nFishCountEveryCircle; ++j)
            {
              List<FishPoint> fishPointList = new List<FishPoint>();
              fishPointList.Add(fishPoint0);
              float degAngle = angle * j * ((float) Math.PI / 180f);
              float sinDegAngle = Mathf.Sin(degAngle);
              float cosDegAngle = Mathf.Cos(degAngle);
              Vector3 newDirect = new Vector3((float) ((double) left.x * (double) cosDegAngle - (double) left.y * (double) sinDegAngle), (float) ((double) left.x * (double) sinDegAngle + (double) left.y * (double) cosDegAngle), left.z);
              Vector3 newPoint = newDirect * 10f + centerPoint;
              FishPoint fishPoint1 = new FishPoint();
              fishPoint1.MovePoint = newPoint;
              fishPoint1.MoveSpeed = (float) ((double) msg.nSpead * 0.01);
              fishPointList.Add(fishPoint1);
              CMD_S_FishTrace fishData = new CMD_S_FishTrace();
              // IDs run on from dwStartFishID ring by ring: start 1000, 12 per ring, ring 1, fish
              // 3 gives 1015.
              fishData.dwFishID = (uint) ((long) msg.dwStartFishID + (long) i * (long) msg.nFishCountEveryCircle + (long) j);
              // The fish whose ID equals dwRedFishID is made as kind 21, with the ring's own kind
              // moved into FishKindGroup1.
              if ((int) fishData.dwFishID == (int) msg.dwRedFishID)
              {
                fishData.btFishKind = (byte) 21;
                fishData.FishKindGroup1 = msg.btFishKind;
                fishData.FishKindGroup2 = (byte) 0;
              }
              else
              {
                fishData.btFishKind = msg.btFishKind;
                fishData.FishKindGroup1 = (byte) 0;
                fishData.FishKindGroup2 = (byte) 0;
              }
              fishData.nInitCount = (short) 2;
              FishManager_40000118.Instance.CreateFish(fishData, fishPointList, depth, true, true, false, false);
            }
            yield return new WaitForSeconds(waitTime);
          }
        }
      }
    }

    /// <summary>
    /// Makes a file of nFishCount fish with consecutive IDs on one path. The first fish uses the
    /// path as given. Each later fish k gets an extra start point nFishDistance times k units back
    /// along the line from the second point through the first, so with distance 50, fish 2 starts
    /// 100 units behind.
    /// </summary>
    public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<FishPoint> pointsList, int depth)
    {
      if (pointsList.Count < 2)
      {
        Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
      }
      else
      {
        Vector3 normalized = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
        for (uint index = 0; (long) index < (long) specialTrace.nFishCount; ++index)
        {
          CMD_S_FishTrace fishData = new CMD_S_FishTrace();
          fishData.btFishKind = specialTrace.btFishKind;
          fishData.dwFishID = specialTrace.dwStartFishID + index;
          fishData.nInitCount = (short) pointsList.Count;
          // Each fish gets its own copy of the list, so an inserted start point affects only that
          // fish.
          List<FishPoint> fishPointList = new List<FishPoint>((IEnumerable<FishPoint>) pointsList);
          if ((int) index != 0)
          {
            FishPoint fishPoint = new FishPoint();
            fishPoint.MovePoint = normalized * specialTrace.nFishDistance * index + pointsList[0].MovePoint;
            fishPoint.MoveSpeed = pointsList[0].MoveSpeed;
            fishPointList.Insert(0, fishPoint);
          }
          FishManager_40000118.Instance.CreateFish(fishData, fishPointList, depth, true, true, false, false);
        }
      }
    }

    /// <summary>
    /// Turning auto shot on is refused while firing is disabled and then acts as turning it off, so
    /// this call never leaves IsAutoShot true with IsCanShoop false.
    /// </summary>
    private void SetIsAutoShot(bool isSetAutoShot)
    {
      if (isSetAutoShot && this.IsCanShoop)
      {
        this.UIBtn_AutoShot.gameObject.SetActive(true);
        this.UIBtn_CancelAutoShot.gameObject.SetActive(false);
        this.IsAutoShot = true;
      }
      else
      {
        this.UIBtn_AutoShot.gameObject.SetActive(false);
        this.UIBtn_CancelAutoShot.gameObject.SetActive(true);
        this.IsAutoShot = false;
      }
    }

    /// <summary>
    /// A click here, or a long touch, first closes an open settlement panel or other popup. Only
    /// with nothing open does it turn auto shot on.
    /// </summary>
    private void OnBtnAutoShot()
    {
      if (this.UI_Settlement != null)
        this.UI_Settlement.OnBtnClose();
      else if (this.CurrentBoxObj != null)
        UnityEngine.Object.Destroy(this.CurrentBoxObj);
      else
        this.SetIsAutoShot(true);
    }

    private void OnBtnCancelAutoShot()
    {
      this.SetIsAutoShot(false);
    }

    /// <summary>
    /// Acts as a toggle: it closes the settlement panel if open, otherwise replaces any other popup
    /// and loads the panel. The UI_* null checks rely on destroyed Unity objects comparing equal to
    /// null.
    /// </summary>
    public void OnBtnJieSuan()
    {
      if (this.UI_Settlement != null)
      {
        this.UI_Settlement.OnBtnClose();
        return;
      }
      if (this.CurrentBoxObj != null)
        UnityEngine.Object.Destroy(this.CurrentBoxObj);
      Debug.Log("请求结算信息 time:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
      this.StartCoroutine(this.JieSuanLoad());
    }

    private bool is_loading_jiesuan;

    /// <summary>
    /// is_loading_jiesuan stops a second load from starting while a download is pending. Once the
    /// panel is built, the bundle is handed to it, auto shot stops and settlement data is requested
    /// from the server.
    /// </summary>
    private IEnumerator JieSuanLoad()
    {
      if (this.is_loading_jiesuan)
        yield break;
      this.is_loading_jiesuan = true;
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/JS_Group.u3d"));
      yield return download;
      this.is_loading_jiesuan = false;
      AssetBundle bundle = download.assetBundle;
      this.CurrentBoxObj = UnityEngine.Object.Instantiate(bundle.Load("JS_Group")) as GameObject;
      this.CurrentBoxObj.transform.parent = this.Parent_SecondUI;
      this.CurrentBoxObj.transform.localPosition = Vector3.zero;
      this.CurrentBoxObj.transform.localScale = Vector3.one;
      this.UI_Settlement = this.CurrentBoxObj.GetComponent<UISettlement_40000118>();
      this.UI_Settlement.assetBundle = bundle;
      this.SetIsAutoShot(false);
      this.m_GameManager.SendGameData(180, 268435459);
    }

    /// <summary>
    /// Toggles the settings panel. Opening it first destroys whatever popup CurrentBoxObj holds.
    /// </summary>
    private void OnBtnGameSet()
    {
      if (this.UI_GameSet != null)
      {
        this.UI_GameSet.OnClosePress();
        return;
      }
      if (this.CurrentBoxObj != null)
        UnityEngine.Object.Destroy(this.CurrentBoxObj);
      this.StartCoroutine(this.GameSetLoad());
    }

    /// <summary>
    /// Same pattern as the settlement load: the bundle goes to the new panel and auto shot is
    /// stopped.
    /// </summary>
    private IEnumerator GameSetLoad()
    {
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/GameSet_Group.u3d"));
      yield return download;
      AssetBundle bundle = download.assetBundle;
      this.CurrentBoxObj = UnityEngine.Object.Instantiate(bundle.Load("GameSet_Group")) as GameObject;
      this.CurrentBoxObj.transform.parent = this.Parent_SecondUI;
      this.CurrentBoxObj.transform.localPosition = Vector3.zero;
      this.CurrentBoxObj.transform.localScale = Vector3.one;
      this.UI_GameSet = this.CurrentBoxObj.GetComponent<UIGameSet_40000118>();
      this.UI_GameSet.assetBundle = bundle;
      this.SetIsAutoShot(false);
    }

    private void OnBtnLockFish_ok()
    {
      this.OnBtnLockFish(true);
    }

    private void OnBtnCanSelLockFish()
    {
      this.OnBtnLockFish(false);
    }

    /// <summary>
    /// True lets the player lock fish. False forbids it and also releases any fish the seat is
    /// following, locally and on the server.
    /// </summary>
    public void OnBtnLockFish(bool IsCanLock)
    {
      if (IsCanLock)
      {
        this.UIBtn_LoackFish.gameObject.SetActive(true);
        this.UIBtn_CancelLockFish.gameObject.SetActive(false);
        this.IsCanLockFish = true;
      }
      else
      {
        this.UIBtn_LoackFish.gameObject.SetActive(false);
        this.UIBtn_CancelLockFish.gameObject.SetActive(true);
        this.IsCanLockFish = false;
        if (!(this.MyPlayerGroup.FollowTargetFish != null))
          return;
        this.Send_LockFish(false, this.MyPlayerGroup.FollowTargetFish.FishData.dwFishID, (Fish_40000118) null);
      }
    }

    /// <summary>
    /// Speed mode changes the cooldown in IsPlayShotGun. Unless the seat is free, cannon status 1
    /// is also applied to the seat and sent to the server; for a free seat only the flag and
    /// buttons change.
    /// </summary>
    private void OnBtnSpeed()
    {
      this.isSpeed = true;
      this.UIBtn_Speed.gameObject.SetActive(true);
      this.UIBtn_CancelSpeed.gameObject.SetActive(false);
      if (this.MyPlayerGroup.IsFree)
        return;
      this.MyPlayerGroup.ChangeGunStatus(1);
      this.ChangeGunToServer(1);
    }

    /// <summary>
    /// Mirror of OnBtnSpeed, using cannon status 0.
    /// </summary>
    private void OnBtnCancelSpeed()
    {
      this.isSpeed = false;
      this.UIBtn_Speed.gameObject.SetActive(false);
      this.UIBtn_CancelSpeed.gameObject.SetActive(true);
      if (this.MyPlayerGroup.IsFree)
        return;
      this.MyPlayerGroup.ChangeGunStatus(0);
      this.ChangeGunToServer(0);
    }

    /// <summary>
    /// Sends the new cannon status with the local desk station as chair ID.
    /// </summary>
    public void ChangeGunToServer(int gunStatus)
    {
      GameManager_40000118.Instance.SendGameData<CMD_C_CannonChanged>(new CMD_C_CannonChanged()
      {
        btChairID = (byte) GameManager_40000118.Instance.MyUserInfo.iDeskStation,
        btCurCannonType = (byte) gunStatus
      }, 180, 268435506);
    }

    /// <summary>
    /// Toggles the panel loaded from FishBase_Group, held as UI_Beilv, with the same
    /// replace-the-popup rule.
    /// </summary>
    private void OnBtnBeilv()
    {
      if (this.UI_Beilv != null)
      {
        this.UI_Beilv.OnBtnClosePress();
        return;
      }
      if (this.CurrentBoxObj != null)
        UnityEngine.Object.Destroy(this.CurrentBoxObj);
      this.StartCoroutine(this.BeilvLoad());
    }

    private IEnumerator BeilvLoad()
    {
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishBase_Group.u3d"));
      yield return download;
      AssetBundle bundle = download.assetBundle;
      this.CurrentBoxObj = UnityEngine.Object.Instantiate(bundle.Load("FishBase_Group")) as GameObject;
      this.CurrentBoxObj.transform.parent = this.Parent_SecondUI;
      this.CurrentBoxObj.transform.localPosition = Vector3.zero;
      this.CurrentBoxObj.transform.localScale = Vector3.one;
      this.UI_Beilv = this.CurrentBoxObj.GetComponent<UIHelp_40000118>();
      this.UI_Beilv.assetBundle = bundle;
      this.SetIsAutoShot(false);
    }

    /// <summary>
    /// Starts the marquee loop now unless a message is already on screen. Cancelling first keeps
    /// only one pending 10 second Invoke.
    /// </summary>
    public void StartMaqMsg()
    {
      if (this.Obj_ZouMaDeng.activeInHierarchy)
        return;
      this.CancelInvoke("InvokeMaqMsg");
      this.InvokeMaqMsg();
    }

    /// <summary>
    /// Shows the first queued message and reschedules itself every 10 seconds, hiding the marquee
    /// once the queue is empty.
    /// </summary>
    public void InvokeMaqMsg()
    {
      if (HallManager.MaqMsgList.Count > 0)
      {
        MSG_MAQ_MSG maqMsg = HallManager.MaqMsgList[0];
        // Entries with iGameID 0 are dropped, and the next one is tried at once.
        if (maqMsg.iGameID == 0)
        {
          HallManager.MaqMsgList.RemoveAt(0);
          this.InvokeMaqMsg();
          return;
        }
        try
        {
          string content = CommonManager.ByteArrayToString(maqMsg.szMsgContent);
          int startIndex = 0;
          string text = string.Empty;
          while (true)
          {
            // Each tag starts with <| and is 5 characters long; its third character is a digit
            // that picks a colour from HallManager.MaqColors, or white if out of range. The text
            // before the tag is wrapped in that colour and NGUI's [-] close, so only text that
            // precedes a tag is kept.
            int tagIndex = content.IndexOf("<|", startIndex);
            if (tagIndex < 0)
              break;
            int colorIndex = int.Parse(content.Substring(tagIndex + 2, 1));
            string color;
            if (colorIndex >= 0 && colorIndex < HallManager.MaqColors.Length)
              color = HallManager.MaqColors[colorIndex];
            else
              color = "[ffffff]";
            text = text + color + content.Substring(startIndex, tagIndex - startIndex) + "[-]";
            startIndex = tagIndex + 5;
          }
          // Content with no tags is shown as it is.
          if (string.IsNullOrEmpty(text))
            text = content;
          this.Obj_ZouMaDeng.SetActive(true);
          this.UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
          this.UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
          this.UILbl_ZouMaDeng.text = text;
        }
        catch (Exception ex)
        {
          Debug.LogError(ex.ToString());
        }
        HallManager.MaqMsgList.RemoveAt(0);
      }
      else
        this.Obj_ZouMaDeng.SetActive(false);
      this.Invoke("InvokeMaqMsg", 10f);
    }

    /// <summary>
    /// Reuses an open message box; otherwise it replaces any popup with one loaded from its bundle.
    /// The button callback does nothing.
    /// </summary>
    public void ShowBoxMsg(string msg)
    {
      if (this.UI_ShowBox != null)
      {
        this.UI_ShowBox.ShowBoxMsg(msg, (NGUIButtonEvent.ButtonEvent) (() => {}), false);
        return;
      }
      if (this.CurrentBoxObj != null)
        UnityEngine.Object.Destroy(this.CurrentBoxObj);
      this.StartCoroutine(this.BoxMsgLoad(msg));
    }

    private IEnumerator BoxMsgLoad(string msg)
    {
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowBox_Group.u3d"));
      yield return download;
      AssetBundle bundle = download.assetBundle;
      this.CurrentBoxObj = UnityEngine.Object.Instantiate(bundle.Load("ShowBox_Group")) as GameObject;
      this.CurrentBoxObj.transform.parent = this.Parent_SecondUI;
      this.CurrentBoxObj.transform.localPosition = Vector3.zero;
      this.CurrentBoxObj.transform.localScale = Vector3.one;
      this.UI_ShowBox = this.CurrentBoxObj.GetComponent<UIShowBox_40000118>();
      this.UI_ShowBox.assetBundle = bundle;
      this.UI_ShowBox.ShowBoxMsg(msg, (NGUIButtonEvent.ButtonEvent) (() => {}), false);
    }

    public void DisableShotGun()
    {
      this.IsCanShoop = false;
      this.SetIsAutoShot(false);
    }

    public void EnableShotGun()
    {
      this.IsCanShoop = true;
    }

    public void DisableChangeGunRate()
    {
      this.IsCanChangeGunRate = false;
    }

    public void EnableChangeGunRate()
    {
      this.IsCanChangeGunRate = true;
    }

    /// <summary>
    /// Keeps the longer of the pending and the new countdown: with 3 seconds left, a call with 2
    /// keeps 3, and a call with 5 sets 5.
    /// </summary>
    public void DisableAutoUpdateScore(float countDown)
    {
      this.IsCanAutoUpdateScore = false;
      if (countDown <= this._autoUpdateScoreCountDown)
        return;
      this._autoUpdateScoreCountDown = countDown;
    }

    /// <summary>
    /// Passing true also asks the server for a score update, which is what Update does when the
    /// countdown ends.
    /// </summary>
    public void EnableAutoUpdateScore(bool isRequestUpdateScore = false)
    {
      this.IsCanAutoUpdateScore = true;
      this._autoUpdateScoreCountDown = 0.0f;
      if (!isRequestUpdateScore)
        return;
      this.m_GameManager.SendGameData(180, 268435461);
    }

    /// <summary>
    /// Also releases the current lock, if any.
    /// </summary>
    public void DisableCanUseLockFish()
    {
      this.IsCanUseLockFish = false;
      if (!(this.MyPlayerGroup.FollowTargetFish != null))
        return;
      this.Send_LockFish(false, this.MyPlayerGroup.FollowTargetFish.FishData.dwFishID, (Fish_40000118) null);
    }

    public void EnableCanUseLockFish()
    {
      this.IsCanUseLockFish = true;
    }

    /// <summary>
    /// Restores gun rate changes, firing, rotation and score updates, without a score request. The
    /// lock-fish permission and auto shot are left as they are.
    /// </summary>
    public void ReconnectInit()
    {
      this.EnableChangeGunRate();
      this.EnableShotGun();
      this.EnableAutoUpdateScore(false);
      this.IsCanRotateGun = true;
    }

    /// <summary>
    /// Toggles the competition panel with the same replace-the-popup rule, closing it through its
    /// own DestroyGameObject.
    /// </summary>
    public void OnBtnCompetition()
    {
      if (this.UI_Competition != null)
      {
        this.UI_Competition.DestroyGameObject();
        return;
      }
      if (this.CurrentBoxObj != null)
        UnityEngine.Object.Destroy(this.CurrentBoxObj);
      this.StartCoroutine(this.CompetitionLoad());
    }

    private IEnumerator CompetitionLoad()
    {
      WWW download = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishGame_Group_HJLP.u3d"));
      yield return download;
      AssetBundle bundle = download.assetBundle;
      this.CurrentBoxObj = UnityEngine.Object.Instantiate(bundle.Load("FishGame_Group_HJLP")) as GameObject;
      this.CurrentBoxObj.transform.parent = this.Parent_SecondUI;
      this.CurrentBoxObj.transform.localPosition = Vector3.zero;
      this.CurrentBoxObj.transform.localScale = Vector3.one;
      this.UI_Competition = this.CurrentBoxObj.GetComponent<UICompetition_40000118>();
      this.UI_Competition.assetBundle = bundle;
      this.SetIsAutoShot(false);
    }

    /// <summary>
    /// Shows the competition button only when iIsOpen is 1 and restacks the left buttons to fit.
    /// The rule goes into a static field read by UICompetition_40000118 and WaitComOver. The
    /// waiting note shows while iWaitComOverTime is positive.
    /// </summary>
    public void CompetitionRule(CMD_S_CompetitionRule _rule)
    {
      this.UIBtn_Competition.gameObject.SetActive(_rule.iIsOpen == 1);
      this.LeftButtonLayout();
      UICompetition_40000118.CompetitionRuleData = _rule;
      if (this.UI_Competition != null)
        this.UI_Competition.RefreshUI();
      this.SetCompetitionNote(_rule.iWaitComOverTime > 0);
    }

    /// <summary>
    /// Loads both coin-boom prefabs and then unloads the bundle, keeping the loaded prefabs.
    /// Dictionary.Add throws on a second call because the keys already exist, so this runs once per
    /// instance.
    /// </summary>
    public void InitCompetitionParticle(AssetBundle _asset)
    {
      List<string> particleNames = new List<string>();
      particleNames.Add("Particle_CoinBoom_Big");
      particleNames.Add("Particle_CoinBoom");
      for (int index = 0; index < particleNames.Count; ++index)
      {
        UnityEngine.Object prefab = _asset.Load(particleNames[index], typeof (GameObject));
        this.Dic_Assets_Particle.Add(particleNames[index], prefab);
      }
      _asset.Unload(false);
    }

    /// <summary>
    /// Runs the pre-match countdown one second per step, stopping at once if the scene change
    /// leaves competition. At 0 it starts the match timer and ends the scene change.
    /// </summary>
    private IEnumerator WaitCompetitionCountDown()
    {
      this.competition_count_down = 60;
      // The reward panel is built only once and shows the starting count.
      if (this.ui_competition_reward == null)
      {
        GameObject gameObject = UnityEngine.Object.Instantiate(this.competition_reward) as GameObject;
        gameObject.transform.parent = this.Parent_SecondUI;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        this.ui_competition_reward = gameObject.GetComponent<UICompetitionReward_40000118>();
        this.ui_competition_reward.Show(this.competition_start_count_down);
      }
      while (this.competition_start_count_down > 0)
      {
        if (this.change_scene_over_state != GameState_40000118.GameState_FishCompetition)
          yield break;
        --this.competition_start_count_down;
        if (this.ui_competition_reward != null)
          this.ui_competition_reward.UpdateTime(this.competition_start_count_down);
        AudioManager_40000118.Instance.PlayCountDown();
        // With one second left, the reward panel is hidden toward the competition button. If the
        // right buttons are hidden, their handler runs first, and hiding waits for
        // left_btn_parent's second TweenPosition to finish; that callback then clears itself.
        if (this.competition_start_count_down == 1 && this.ui_competition_reward != null)
        {
          if (this.IsRetractRightBtn())
          {
            this.ClickRightRetractBtn();
            TweenPosition tw = this.left_btn_parent.GetComponents<TweenPosition>()[1];
            tw.AddOnFinished((EventDelegate.Callback) (() =>
            {
              this.ui_competition_reward.Hide(this.UIBtn_Competition.gameObject);
              tw.onFinished.Clear();
            }));
          }
          else
            this.ui_competition_reward.Hide(this.UIBtn_Competition.gameObject);
        }
        yield return new WaitForSeconds(1f);
      }
      this.StartCoroutine(this.CompetitionStart());
      this.InvokeChangeSceneEnd();
    }

    /// <summary>
    /// Counts down the match on the label using real time, so the time scale does not affect it. An
    /// already active label means a run is in progress, and a second run exits. With 60 seconds and
    /// 52.3 passed, the label shows 7, and the countdown sound plays each second below 10.
    /// </summary>
    private IEnumerator CompetitionStart()
    {
      if (this.UILbl_CompetitionCountDown.gameObject.activeSelf)
        yield break;
      for (int index = 0; index < this.PlayerGroups.Length; ++index)
        this.PlayerGroups[index].SetIsCompetition(true);
      float start_time = Time.realtimeSinceStartup;
      float pass_time = Time.realtimeSinceStartup - start_time;
      this.UILbl_CompetitionCountDown.gameObject.SetActive(true);
      this.UILbl_CompetitionCountDown.transform.localScale = Vector3.one;
      this.UILbl_CompetitionCountDown.GetComponent<TweenScale>().Play();
      while ((double) this.competition_count_down > pass_time)
      {
        this.UILbl_CompetitionCountDown.text = Mathf.Max(0, (int) ((double) this.competition_count_down - (double) pass_time)).ToString();
        if ((double) this.competition_count_down - (double) pass_time < 10.0)
          AudioManager_40000118.Instance.PlayCountDown();
        yield return new WaitForSeconds(1f);
        pass_time = Time.realtimeSinceStartup - start_time;
      }
      this.UILbl_CompetitionCountDown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Matches each seat's user ID against the reward list; a result with userID 0, including for a
    /// seat with no user, counts as no reward. Rewarded seats show their rank and a gold effect
    /// flying to the seat centre. Every seat leaves competition mode, and the coin burst plays only
    /// if some seat won.
    /// </summary>
    public void CompetitionOver(List<One_AwardCompetition> _reward_list)
    {
      bool anyRewarded = false;
      for (int index = 0; index < this.PlayerGroups.Length; ++index)
      {
        UIPlayerGroup_40000118 _ui_player = this.PlayerGroups[index];
        One_AwardCompetition _my_reward = _reward_list.Find((Predicate<One_AwardCompetition>) (a =>
        {
          if (_ui_player.UserInfo == null)
            return false;
          return _ui_player.UserInfo.uiUserID == a.userID;
        }));
        if (_my_reward.userID != 0)
        {
          _ui_player.ShowCompetitionRank(_my_reward);
          MoneyPoint moneyPoint = new MoneyPoint();
          moneyPoint.FishPos = Vector3.zero;
          moneyPoint.TargetPos = _ui_player.Trans_Center.position;
          moneyPoint.FishBeilv = _my_reward.returnBeas;
          GoldEffectManager_40000118.Instance.PlayGoldEffect(moneyPoint, 0.6f, 13);
          anyRewarded = true;
        }
        _ui_player.CompetitionOver();
      }
      this.ChangeSceneOverState = GameState_40000118.GameState_Init;
      if (!anyRewarded)
        return;
      this.StartCoroutine(this.InitPartCoinBoom());
    }

    /// <summary>
    /// After half a second, plays the reward sound and the big coin burst, creating it once under
    /// particle_coin_boom_parent. InitCompetitionParticle must have filled the dictionary first, or
    /// the lookup throws.
    /// </summary>
    private IEnumerator InitPartCoinBoom()
    {
      yield return new WaitForSeconds(0.5f);
      AudioManager_40000118.Instance.PlayCompetitionReward();
      if (this.particle_coin_boom == null)
      {
        GameObject gameObject = UnityEngine.Object.Instantiate(this.Dic_Assets_Particle["Particle_CoinBoom_Big"]) as GameObject;
        gameObject.transform.parent = this.particle_coin_boom_parent;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;
        this.particle_coin_boom = gameObject.GetComponent<ParticleSystem>();
      }
      this.particle_coin_boom.gameObject.SetActive(true);
      this.particle_coin_boom.Play(true);
    }

    /// <summary>
    /// Plays the object's alpha tween with a single finish handler that runs _action and then
    /// resets alpha to 1, so the object is visible again for the next play.
    /// </summary>
    private void PlayTweenAlpha(GameObject _obj, System.Action _action = null)
    {
      TweenAlpha tweenAlpha = _obj.GetComponent<TweenAlpha>();
      if (tweenAlpha == null)
      {
        Debug.LogWarning("_tweener is null");
        return;
      }
      tweenAlpha.Play();
      tweenAlpha.onFinished.Clear();
      tweenAlpha.onFinished.Add(new EventDelegate((EventDelegate.Callback) (() =>
      {
        if (_action != null)
          _action();
        tweenAlpha.alpha = 1f;
      })));
    }

    /// <summary>
    /// Works only during competition. It stops at the first seat with a matching user and shows
    /// only positive scores.
    /// </summary>
    public void RefreshCompetitionScore(CMD_S_CompetitionScores _data)
    {
      if (this.change_scene_over_state != GameState_40000118.GameState_FishCompetition)
        return;
      for (int index = 0; index < this.PlayerGroups.Length; ++index)
      {
        SUserBaseInfo userInfo = this.PlayerGroups[index].UserInfo;
        if (userInfo != null && userInfo.uiUserID == _data.iUserID)
        {
          if (_data.iScores > 0)
            this.PlayerGroups[index].ShowCompetitionScore(_data.iScores);
          return;
        }
      }
    }

    public bool CurrentStateIsCompetition
    {
      get
      {
        return this.m_GameManager.CurrentGameState == GameState_40000118.GameState_FishCompetition;
      }
    }

    /// <summary>
    /// State 2 with a start timestamp sets the pre-match count to it. With no start but an end
    /// timestamp, a running pre-match count is cleared. Any other state resets both counts, leaves
    /// competition, hides the timer and destroys the reward panel.
    /// </summary>
    public void ReceiveGameState(CMD_S_GameState _game_state)
    {
      if (_game_state.CurGameState == (byte) 2)
      {
        if (_game_state.iCompetitionStartTs != 0)
        {
          this.competition_start_count_down = _game_state.iCompetitionStartTs;
        }
        else
        {
          if (_game_state.iCompetitionEndTs == 0 || this.competition_start_count_down == 0)
            return;
          this.competition_start_count_down = 0;
        }
      }
      else
      {
        this.competition_start_count_down = 0;
        this.competition_count_down = 0;
        this.change_scene_over_state = GameState_40000118.GameState_Init;
        this.UILbl_CompetitionCountDown.gameObject.SetActive(false);
        if (!(this.ui_competition_reward != null))
          return;
        UnityEngine.Object.Destroy(this.ui_competition_reward.gameObject);
        this.ui_competition_reward = (UICompetitionReward_40000118) null;
      }
    }

    public void SetRoundFishControlTime(RoundFishControl_40000118 roundControl)
    {
      if (this.change_scene_over_state != GameState_40000118.GameState_FishCompetition)
        return;
    }

    /// <summary>
    /// Clears the competition timers and UI only if a count is still running, but always calls
    /// CompetitionBreakLine on every seat.
    /// </summary>
    public void CompetitionBreakLine()
    {
      if (this.competition_start_count_down > 0 || this.competition_count_down > 0)
      {
        this.competition_start_count_down = 0;
        this.competition_count_down = 0;
        this.change_scene_over_state = GameState_40000118.GameState_Init;
        this.UILbl_CompetitionCountDown.gameObject.SetActive(false);
        if (this.ui_competition_reward != null)
        {
          UnityEngine.Object.Destroy(this.ui_competition_reward.gameObject);
          this.ui_competition_reward = (UICompetitionReward_40000118) null;
        }
      }
      for (int index = 0; index < this.PlayerGroups.Length; ++index)
        this.PlayerGroups[index].CompetitionBreakLine();
    }

    /// <summary>
    /// Calls it only on the seat whose user ID matches.
    /// </summary>
    public void CompetitionOtherBreakLine(int _user_id)
    {
      for (int index = 0; index < this.PlayerGroups.Length; ++index)
      {
        if (this.PlayerGroups[index].UserInfo != null && this.PlayerGroups[index].UserInfo.uiUserID == _user_id)
          this.PlayerGroups[index].CompetitionBreakLine();
      }
    }

    /// <summary>
    /// Does nothing if the note is already in the requested state, so the wait coroutine starts
    /// only once per showing. Showing records the real start time for WaitComOver and marks every
    /// seat as in competition.
    /// </summary>
    public void SetCompetitionNote(bool _active)
    {
      if (this.Obj_CompetitionNote.activeSelf == _active)
        return;
      this.Obj_CompetitionNote.SetActive(_active);
      if (_active)
      {
        this.start_wait_com_over_time = Time.realtimeSinceStartup;
        this.StartCoroutine(this.WaitComOver());
        for (int index = 0; index < this.PlayerGroups.Length; ++index)
          this.PlayerGroups[index].SetIsCompetition(true);
      }
      else
        this.start_wait_com_over_time = 0.0f;
    }

    /// <summary>
    /// Counts down iWaitComOverTime from the recorded start: with 30 and 12.6 seconds passed, the
    /// label shows 17. It then hides the note.
    /// </summary>
    private IEnumerator WaitComOver()
    {
      int wait_time = UICompetition_40000118.CompetitionRuleData.iWaitComOverTime;
      UILabel label = this.Obj_CompetitionNote.transform.FindChild("LabelTime").GetComponent<UILabel>();
      label.transform.localScale = Vector3.one;
      float pass_time = Time.realtimeSinceStartup - this.start_wait_com_over_time;
      int time = Mathf.Max(0, (int) ((double) wait_time - (double) pass_time));
      label.GetComponent<TweenScale>().Play();
      while (time > 0)
      {
        pass_time = Time.realtimeSinceStartup - this.start_wait_com_over_time;
        time = Mathf.Max(0, (int) ((double) wait_time - (double) pass_time));
        label.text = time.ToString();
        yield return new WaitForSeconds(1f);
      }
      this.SetCompetitionNote(false);
    }

    /// <summary>
    /// Creates formation fish ahead each frame while the pre-match count is positive.
    /// </summary>
    private IEnumerator PreLoadFishZhen()
    {
      while (this.competition_start_count_down > 0)
      {
        yield return null;
        this.m_GameManager.CreateYuZhenFishAhead();
      }
    }

    /// <summary>
    /// Stacks the visible left buttons centred on y -5: 120 apart for three or fewer, 100 for four.
    /// Four buttons go at 145, 45, -55 and -155; three at 115, -5 and -125. x and z come from the
    /// settings button.
    /// </summary>
    private void LeftButtonLayout()
    {
      List<Transform> tf_list = new List<Transform>();
      if (this.UIBtn_Competition.gameObject.activeSelf)
        tf_list.Add(this.UIBtn_Competition.transform);
      if (this.UIBtn_GameSet.gameObject.activeSelf)
        tf_list.Add(this.UIBtn_GameSet.transform);
      if (this.UIBtn_beilv.gameObject.activeSelf)
        tf_list.Add(this.UIBtn_beilv.transform);
      if (this.UIBtn_JieSuan.gameObject.activeSelf)
        tf_list.Add(this.UIBtn_JieSuan.transform);
      float offset_y = 100f;
      if (tf_list.Count <= 3)
        offset_y = 120f;
      Vector3 first_pos = new Vector3(this.UIBtn_GameSet.transform.localPosition.x, (float) (((double) tf_list.Count - 1.0) * (double) offset_y - 10.0) / 2f, this.UIBtn_GameSet.transform.localPosition.z);
      for (int index = 0; index < tf_list.Count; ++index)
      {
        tf_list[index].localPosition = first_pos + Vector3.down * offset_y * index;
        ((UnityEngine.Component) tf_list[index]).GetComponent<UIButtonOffset>().enabled = true;
      }
    }

    /// <summary>
    /// Flips the left panel's retracted flag and plays the matching tween.
    /// </summary>
    private void ClickLeftRetractBtn()
    {
      this.is_retract_left_btn = !this.is_retract_left_btn;
      this.PlayRetractParentAni(this.left_btn_parent, (UIButton) null, this.is_retract_left_btn);
    }

    /// <summary>
    /// Toggling is delegated to ButtonHideOrShowControl_40000118 on the right button. Without that
    /// component nothing happens.
    /// </summary>
    private void ClickRightRetractBtn()
    {
      ButtonHideOrShowControl_40000118 component = this.button_right.GetComponent<ButtonHideOrShowControl_40000118>();
      if (!(component != null))
        return;
      component.BtnClickHandler();
    }

    /// <summary>
    /// Expects two TweenPosition components on the parent: index 0 plays to retract and index 1 to
    /// expand. If a button is given, its rotation and position tweens play forward or in reverse
    /// according to is_retract_right_btn.
    /// </summary>
    private void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
    {
      TweenPosition[] components = _parent.GetComponents<TweenPosition>();
      if (_is_retract)
      {
        components[0].ResetToBeginning();
        components[0].Play();
      }
      else
      {
        components[1].ResetToBeginning();
        components[1].Play();
      }
      if (_btn == null)
        return;
      TweenRotation component1 = _btn.GetComponent<TweenRotation>();
      TweenPosition component2 = _btn.GetComponent<TweenPosition>();
      if (this.is_retract_right_btn)
      {
        if (component1 != null)
          component1.Play();
        if (!(component2 != null))
          return;
        component2.Play();
      }
      else
      {
        if (component1 != null)
          component1.PlayReverse();
        if (!(component2 != null))
          return;
        component2.PlayReverse();
      }
    }

    private void OptimizeInit()
    {
      this.EventRegister(true);
      this.ShowNewbieGuide();
    }

    /// <summary>
    /// Adds FishInputManager once and subscribes or unsubscribes the four touch handlers. Because
    /// the handlers are instance methods, -= with a new delegate removes the earlier subscription.
    /// </summary>
    private void EventRegister(bool _register)
    {
      if (this.input_manager == null)
        this.input_manager = this.gameObject.AddComponent<FishInputManager>();
      if (_register)
      {
        this.input_manager.EventTouchMove += new System.Action<bool>(this.MoveMouseChangePao);
        this.input_manager.EventLongTouch += new System.Action(this.TouchLongTime);
        this.input_manager.EventFastTouch += new System.Action<bool>(this.TouchFast);
        this.input_manager.EventTouchRetract += new System.Action<bool>(this.TouchRetractMove);
      }
      else
      {
        this.input_manager.EventTouchMove -= new System.Action<bool>(this.MoveMouseChangePao);
        this.input_manager.EventLongTouch -= new System.Action(this.TouchLongTime);
        this.input_manager.EventFastTouch -= new System.Action<bool>(this.TouchFast);
        this.input_manager.EventTouchRetract -= new System.Action<bool>(this.TouchRetractMove);
      }
    }

    /// <summary>
    /// Needs MyPlayerGroup to be set, since it passes the seat object, the right button and the
    /// fish parent to the input manager.
    /// </summary>
    public void InitInputManager()
    {
      if (!(this.input_manager != null))
        return;
      this.input_manager.Init(this.MyPlayerGroup.gameObject, this.button_right.gameObject, this.Parent_Fish.gameObject);
    }

    /// <summary>
    /// A touch move clicks the seat's left or right button.
    /// </summary>
    private void MoveMouseChangePao(bool _is_left)
    {
      if (this.MyPlayerGroup == null)
        return;
      if (_is_left)
        this.MyPlayerGroup.leftbutton.OnClick();
      else
        this.MyPlayerGroup.rightbutton.OnClick();
    }

    /// <summary>
    /// A long touch toggles auto shot, with OnBtnAutoShot's rule that an open popup is closed
    /// instead.
    /// </summary>
    private void TouchLongTime()
    {
      if (this.IsAutoShot)
        this.OnBtnCancelAutoShot();
      else
        this.OnBtnAutoShot();
    }

    /// <summary>
    /// While a fish is locked, the speed change is taken only in a frame in which a shot was fired.
    /// </summary>
    private void TouchFast(bool _is_fast)
    {
      if (this.MyPlayerGroup.FollowTargetFish != null && !this.is_shot_bullet)
        return;
      if (_is_fast)
        this.OnBtnSpeed();
      else
        this.OnBtnCancelSpeed();
    }

    /// <summary>
    /// Acts only when the swipe flag equals the right panel's hidden flag, so each direction
    /// toggles from one state only.
    /// </summary>
    private void TouchRetractMove(bool _is_left)
    {
      if (this.IsRetractRightBtn() != _is_left)
        return;
      this.ClickRightRetractBtn();
    }

    /// <summary>
    /// Reports false when the control component is missing.
    /// </summary>
    private bool IsRetractRightBtn()
    {
      ButtonHideOrShowControl_40000118 component = this.button_right.GetComponent<ButtonHideOrShowControl_40000118>();
      if (component != null)
        return component.IsHide;
      return false;
    }

    public void SetIsPressMouse(bool _is_press)
    {
      this.IsPressMouse = _is_press;
    }

    /// <summary>
    /// A PlayerPrefs flag keyed by the room's name ID records whether the guide was seen. 0, the
    /// default, shows it.
    /// </summary>
    private void ShowNewbieGuide()
    {
      if (PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0) != 0)
        return;
      this.StartCoroutine(this.CreateNewbieGuide());
    }

    /// <summary>
    /// Shows Tips_01 from the first UI layer. Clicking it hides the tip and stores the flag.
    /// </summary>
    private IEnumerator CreateNewbieGuide()
    {
      Transform _tips = this.Parent_FirstUI.FindChild("Tips_01");
      _tips.gameObject.SetActive(true);
      UIButton _btn = _tips.GetComponent<UIButton>();
      EventDelegate.Set(_btn.onClick, (EventDelegate.Callback) (() => this.HideNewbieGuide(_tips.gameObject)));
      yield return new WaitForEndOfFrame();
    }

    private void HideNewbieGuide(GameObject _go)
    {
      PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
      _go.SetActive(false);
    }

    public void DoubleHit(int _count)
    {
      AudioManager_40000118.Instance.PlayDoubleHit(_count);
      this.MyPlayerGroup.DoubleHit(_count);
    }

    /// <summary>
    /// Reads the game manager singleton on every access.
    /// </summary>
    public GameManager_40000118 m_GameManager
    {
      get
      {
        return GameManager_40000118.Instance;
      }
    }

    private void OnDestroy()
    {
      GameUIManager_40000118.myInstance = (GameUIManager_40000118) null;
    }

    /// <summary>
    /// Finds the component in the scene on first use. OnDestroy clears the cache, so a later access
    /// searches again.
    /// </summary>
    public static GameUIManager_40000118 Instance
    {
      get
      {
        if (GameUIManager_40000118.myInstance == null)
          GameUIManager_40000118.myInstance = UnityEngine.Object.FindObjectOfType(typeof (GameUIManager_40000118)) as GameUIManager_40000118;
        return GameUIManager_40000118.myInstance;
      }
    }
  }
}
