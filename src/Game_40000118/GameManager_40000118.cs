/*
 * Server side of the fish table 40000118 (4 seats). HJLPLoading adds it to the game prefab; NetWServer
 * feeds it every game message (HandleData) and the seat callbacks (Action_*). It keeps the table
 * configuration and own cannon state that GameUIManager_40000118 reads, converts between server screen
 * points (1440x900, origin top left) and the centred local space of Parent_FirstUI, hands received
 * fish to FishManager_40000118 once the fish assets are loaded (StartParseFishData), hits to its hit
 * handling, and builds the fish formation during and after a scene change.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;

namespace Game_40000118
{
    /// <summary>
    /// Game messages arrive through HandleData. Ordinary fish traces are queued and created a few
    /// per frame by Update after StartParseFishData, while special fish, hits, shots and seat
    /// events go straight to the UI and fish managers. Formations are stored by SetFishZhenData.
    /// They are then built either as circles by LoadFishXml, or as a rotating group filled ahead of
    /// time by CreateYuZhenFishAhead and finished by CreateYuZhenFishRestAndStart.
    /// </summary>
    public class GameManager_40000118 : GameBase
    {
        /// <summary>
        /// 收到但还没有生成的鱼
        /// </summary>
        private struct FishDataS
        {
            /// <summary>
            /// Parsed head of one trace message; the point list is already in local coordinates.
            /// </summary>
            public CMD_S_FishTrace tempMsg;
            public List<FishPoint> pointList;
        }

        //游戏配置
        public CMD_S_CONFIG_INFO ConfigData;
        /// <summary>
        /// Set by OnGameConfig; until then CreateFish rejects ordinary fish and OnUserShoot ignores
        /// other seats' shots.
        /// </summary>
        public bool HasReceiveConfigData = false;
        //进入时分数是否足够射击
        public bool IsEnoughMoneyOnStart = true;
        /// <summary>
        /// GameState_Jiesuan stops ordinary fish creation, triggers the wave in Fish_40000118 and
        /// lets off-screen fish be removed even if unseen.
        /// </summary>
        public GameState_40000118 CurrentGameState = GameState_40000118.GameState_Init;
        //自己的炮等级（配置列表的下标）
        public byte MyGunLevel = 0;
        //子弹ID
        public ushort BulletIDControl = 0;
        public float PaoDianLeftTime = 0f;
        //在鱼阵中重连（不创建这次的鱼阵）
        public bool isReconnectInYuZhen = false;

        //服务器屏幕大小的一半，本地坐标以屏幕中心为原点
        public float ResolutionWidthHalf = 720f;
        public float ResolutionHeightHalf = 450f;

        //每帧最多生成的鱼
        public int CreateFishCountPerFrame = 5;
        //旋转鱼阵每帧提前生成的鱼
        public int CreateYuZhenFishCountPerFrame = 2;
        //鱼阵每圈的间距
        public float FishZhenCircleSpace = 80f;

        /// <summary>
        /// First-in-first-out list of received fish traces waiting to be created. It is cleared on
        /// every scene change, so old traces are not created in the new scene.
        /// </summary>
        private List<FishDataS> FishByteDataList = new List<FishDataS>();
        /// <summary>
        /// Set by StartParseFishData; before that, traces only accumulate.
        /// </summary>
        private bool _isParseFishData = false;

        //鱼阵数据
        private CMD_S_FishZhen FishZhenData;
        /// <summary>
        /// True only when the stored formation has positive circle and per-circle counts; cleared
        /// once the formation is built or discarded.
        /// </summary>
        private bool HasFishZhenData = false;
        /// <summary>
        /// Container of the rotating formation being filled over several frames; null when none is
        /// in progress.
        /// </summary>
        private RoundFishControl_40000118 FishZhenRound;
        /// <summary>
        /// Number of fish created so far for the rotating formation; it selects the next ring, slot
        /// and fish ID.
        /// </summary>
        private int FishZhenCreatedCount = 0;

        private static GameManager_40000118 myInstance;

        /// <summary>
        /// Searches the scene on first use; OnDestroy clears the cache so a destroyed instance is
        /// not returned.
        /// </summary>
        public static GameManager_40000118 Instance
        {
            get
            {
                if (null == myInstance)
                {
                    myInstance = FindObjectOfType(typeof(GameManager_40000118)) as GameManager_40000118;
                }
                return myInstance;
            }
        }

        GameUIManager_40000118 m_GameUIManager
        {
            get { return GameUIManager_40000118.Instance; }
        }

        void Awake()
        {
            GameSet.Init();
            GameBase_Init();
        }

        void OnDestroy()
        {
            myInstance = null;
        }

        /// <summary>
        /// 鱼的资源加载完成，开始生成收到的鱼
        /// </summary>
        public void StartParseFishData()
        {
            _isParseFishData = true;
        }

        /// <summary>
        /// Takes traces from the front, at most CreateFishCountPerFrame per frame, e.g. 12 queued
        /// traces with the default 5 are created as 5, 5 and 2 over three frames. A trace that
        /// CreateFish rejects is dropped, not requeued.
        /// </summary>
        void Update()
        {
            if (!_isParseFishData || m_GameUIManager == null || FishManager_40000118.Instance == null || !FishManager_40000118.Instance.IsAssetInitComplete)
            {
                return;
            }
            for (int i = 0; i < CreateFishCountPerFrame && FishByteDataList.Count > 0; i++)
            {
                FishDataS fishData = FishByteDataList[0];
                FishByteDataList.RemoveAt(0);
                FishManager_40000118.Instance.CreateFish(fishData.tempMsg, fishData.pointList);
            }
        }

        #region 消息处理
        public override void HandleData(NetMessageHead headStruct, byte[] mainData)
        {
            // Only MDM_GR_GAME messages are handled, and none while the UI manager is missing.
            if (headStruct.dwMainID != (int)MainID_t.MDM_GR_GAME || m_GameUIManager == null)
            {
                return;
            }
            // Receives the bytes after the fixed head, for messages that end in a variable-length
            // list.
            byte[] tail;
            switch (headStruct.dwAssistantID)
            {
                case FishMsgID.S_GameConfig:
                    OnGameConfig(DataParse.BytesToStruct<CMD_S_CONFIG_INFO>(mainData));
                    break;
                case FishMsgID.S_SceneInfo:
                    {
                        CMD_S_SceneInfo sceneInfo = DataParse.BytesToStruct<CMD_S_SceneInfo>(mainData);
                        //进入时为普通状态（场景切换后的状态）；若已在鱼阵中，这次的鱼阵不再生成
                        isReconnectInYuZhen = sceneInfo.btGameState == 1;
                        CurrentGameState = GameState_40000118.GameState_FishZhen;
                        m_GameUIManager.ReconnectInit();
                        m_GameUIManager.StartCoroutine(m_GameUIManager.DownLoadBackgroundIMG(sceneInfo.btSceneIndex));
                    }
                    break;
                case FishMsgID.S_FishTrace:
                    {
                        CMD_S_FishTrace fishTrace = FishMsgParse.ReadHead<CMD_S_FishTrace>(mainData, out tail);
                        List<FishPoint> pointList = GetFishPointList(tail);
                        // Traces with fewer than two points are dropped, since a fish needs at
                        // least one segment to move.
                        if (pointList.Count >= 2)
                        {
                            FishDataS fishData = new FishDataS();
                            fishData.tempMsg = fishTrace;
                            fishData.pointList = pointList;
                            FishByteDataList.Add(fishData);
                        }
                    }
                    break;
                case FishMsgID.S_FishSpecialTrace1:
                    {
                        CMD_S_FishSpecialTrace1 specialTrace = FishMsgParse.ReadHead<CMD_S_FishSpecialTrace1>(mainData, out tail);
                        // Special and circle fish bypass the queue and are created at once by the
                        // UI manager.
                        m_GameUIManager.CreateSpecialFish(specialTrace, GetFishPointList(tail), 0);
                    }
                    break;
                case FishMsgID.S_FishSpecialTrace2:
                    {
                        CMD_S_FishSpecialTrace2 circleMsg = DataParse.BytesToStruct<CMD_S_FishSpecialTrace2>(mainData);
                        m_GameUIManager.StartCoroutine(m_GameUIManager.CreateCircleFish(circleMsg, 0));
                    }
                    break;
                case FishMsgID.S_HitFish:
                    {
                        CMD_S_HitFish hitFish = FishMsgParse.ReadHead<CMD_S_HitFish>(mainData, out tail);
                        List<HitSubFishItem> subFishList = DataParse.ByteListToStructList<HitSubFishItem>(tail);
                        FishManager_40000118.Instance.HandleHitFish(hitFish, subFishList);
                    }
                    break;
                case FishMsgID.S_UserShoot:
                    OnUserShoot(DataParse.BytesToStruct<CMD_S_UserShoot>(mainData));
                    break;
                case FishMsgID.S_LockFish:
                    OnLockFish(DataParse.BytesToStruct<CMD_S_LockFish>(mainData));
                    break;
                case FishMsgID.S_Settlement:
                    {
                        CMD_S_Settlement settlement = DataParse.BytesToStruct<CMD_S_Settlement>(mainData);
                        //结算界面可能已经关闭或还没加载完
                        if (m_GameUIManager.UI_Settlement != null)
                        {
                            m_GameUIManager.UI_Settlement.ShowInfo(settlement.iWinMoney, settlement.iTotalMoney, settlement.dwFishCounts);
                        }
                    }
                    break;
                case FishMsgID.S_ChangeScene:
                    {
                        CMD_S_ChangeScene changeScene = DataParse.BytesToStruct<CMD_S_ChangeScene>(mainData);
                        //切换场景时清掉还没生成的鱼，海浪冲走场上的鱼
                        FishByteDataList.Clear();
                        // A formation stored before this message is discarded and the reconnect
                        // flag reset, so a formation arriving afterwards is built.
                        HasFishZhenData = false;
                        isReconnectInYuZhen = false;
                        m_GameUIManager.StartCoroutine(m_GameUIManager.ChangeSence(changeScene.btSceneIndex, null));
                    }
                    break;
                case FishMsgID.S_FishZhen:
                    SetFishZhenData(DataParse.BytesToStruct<CMD_S_FishZhen>(mainData));
                    break;
                case GameMsgID_40000118.S_RefreshScore:
                    OnRefreshScore(DataParse.BytesToStruct<CMD_S_RefreshScore>(mainData));
                    break;
                case GameMsgID_40000118.S_CannonChanged:
                    OnCannonChanged(DataParse.BytesToStruct<CMD_C_CannonChanged>(mainData));
                    break;
                case GameMsgID_40000118.S_GameState:
                    {
                        CMD_S_GameState gameState = DataParse.BytesToStruct<CMD_S_GameState>(mainData);
                        //比赛：下一次切换场景进入比赛
                        if (gameState.CurGameState == 2 && gameState.iCompetitionStartTs != 0)
                        {
                            m_GameUIManager.ChangeSceneOverState = GameState_40000118.GameState_FishCompetition;
                        }
                        m_GameUIManager.ReceiveGameState(gameState);
                    }
                    break;
                case GameMsgID_40000118.S_CompetitionRule:
                    m_GameUIManager.CompetitionRule(DataParse.BytesToStruct<CMD_S_CompetitionRule>(mainData));
                    break;
                case GameMsgID_40000118.S_CompetitionScores:
                    m_GameUIManager.RefreshCompetitionScore(DataParse.BytesToStruct<CMD_S_CompetitionScores>(mainData));
                    break;
                case GameMsgID_40000118.S_CompetitionOver:
                    {
                        // The head is read only to reach the award list in the tail.
                        FishMsgParse.ReadHead<CMD_S_CompetitionOver>(mainData, out tail);
                        m_GameUIManager.CompetitionOver(DataParse.ByteListToStructList<One_AwardCompetition>(tail));
                        // The state goes back only while it is still the competition state.
                        if (CurrentGameState == GameState_40000118.GameState_FishCompetition)
                        {
                            CurrentGameState = GameState_40000118.GameState_FishZhen;
                        }
                        //比赛中分数不变，结束后向服务器要最新的分数
                        m_GameUIManager.EnableAutoUpdateScore(true);
                    }
                    break;
                case GameMsgID_40000118.S_CompetitionBreakLine:
                    {
                        CMD_S_CompetitionBreakLine breakLine = DataParse.BytesToStruct<CMD_S_CompetitionBreakLine>(mainData);
                        // Only my own disconnect ends my competition; for other users only their
                        // entry is updated.
                        if (breakLine.iUserID == MyUserInfo.uiUserID)
                        {
                            m_GameUIManager.CompetitionBreakLine();
                            if (CurrentGameState == GameState_40000118.GameState_FishCompetition)
                            {
                                CurrentGameState = GameState_40000118.GameState_FishZhen;
                            }
                        }
                        else
                        {
                            m_GameUIManager.CompetitionOtherBreakLine(breakLine.iUserID);
                        }
                    }
                    break;
                case GameMsgID_40000118.S_LuckSeat:
                    {
                        CMD_S_KillFish_LuckSeat_Ntf luckSeat = DataParse.BytesToStruct<CMD_S_KillFish_LuckSeat_Ntf>(mainData);
                        // A new LuckChairControl object is created for every notice and parented
                        // under the UI manager.
                        GameObject luckObj = new GameObject("LuckChairControl");
                        luckObj.transform.parent = m_GameUIManager.transform;
                        luckObj.AddComponent<LuckChairControl_40000118>().StartHandler(luckSeat);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the config, resets my gun to level index 0 and checks my money against
        /// iClientLessMoneyTip. For example, a tip of 100 with 80 on hand sets IsEnoughMoneyOnStart
        /// to false.
        /// </summary>
        private void OnGameConfig(CMD_S_CONFIG_INFO config)
        {
            ConfigData = config;
            HasReceiveConfigData = true;
            MyGunLevel = 0;
            UIPlayerGroup_40000118 myGroup = m_GameUIManager.MyPlayerGroup;
            int myMoney = myGroup != null && myGroup.UserInfo != null ? myGroup.UserInfo.iMoney : MyUserInfo.iMoney;
            IsEnoughMoneyOnStart = myMoney >= ConfigData.iClientLessMoneyTip;
            //配置到达前显示的座位没有炮，重新显示
            for (int i = 0; i < m_GameUIManager.PlayerGroups.Length; i++)
            {
                UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[i];
                if (playerGroup.gameObject.activeSelf && playerGroup.UserInfo != null)
                {
                    playerGroup.ShowUserInfo(playerGroup.UserInfo, playerGroup == myGroup);
                }
            }
            if (myGroup != null)
            {
                // Requires at least one cannon level in the config, since index 0 is read.
                myGroup.ChangeGunLevel(ConfigData.nCannonLevelValList[MyGunLevel], ConfigData.nCannonShowNumList[MyGunLevel]);
            }
            // The loading screens are hidden here, so the game stays behind them until a config
            // arrives.
            m_GameUIManager.ReconnectInit();
            GameBase_HideGameLoadingScene();
            if (HJLPLoading_40000118.Instance != null)
            {
                HJLPLoading_40000118.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Draws shots of other seats and robot shots; a human shot on my own chair is skipped.
        /// </summary>
        private void OnUserShoot(CMD_S_UserShoot shootMsg)
        {
            bool isRobot = shootMsg.btIsRobot == 1;
            //自己的子弹在本地已经发射
            if (!isRobot && shootMsg.wChairID == MyUserInfo.iDeskStation)
            {
                return;
            }
            int direction = GetFishPlayerDirection(shootMsg.wChairID);
            // The config must be present and the level index inside the configured list; otherwise
            // the shot is not drawn.
            if (direction < 0 || !HasReceiveConfigData || shootMsg.byCannonLevelIndex >= ConfigData.nCannonLevelValSize)
            {
                return;
            }
            UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[direction];
            if (!playerGroup.gameObject.activeSelf || playerGroup.UserInfo == null)
            {
                return;
            }
            if (isRobot)
            {
                // For robot shots the seat records the helper chair that sent them.
                playerGroup.HelJiQiRen_ID = shootMsg.wHelperChairID;
            }
            // The angle field is divided by 10, e.g. 450 becomes 45, and the bullet ID is narrowed
            // to 16 bits.
            playerGroup.ShotGun(ConfigData.nCannonShowNumList[shootMsg.byCannonLevelIndex], (ushort)shootMsg.dwBulletID,
                ConfigData.nCannonLevelValList[shootMsg.byCannonLevelIndex], shootMsg.fAngle / 10f, isRobot, (byte)shootMsg.wChairID, shootMsg.btCurCannonType);
        }

        /// <summary>
        /// Mirrors other seats' locks; an unlock, or an ID not on the field, sets that seat's lock
        /// to null.
        /// </summary>
        private void OnLockFish(CMD_S_LockFish lockMsg)
        {
            //自己的锁定在本地已经设置
            if (lockMsg.wChairID == MyUserInfo.iDeskStation)
            {
                return;
            }
            int direction = GetFishPlayerDirection(lockMsg.wChairID);
            if (direction < 0)
            {
                return;
            }
            Fish_40000118 lockFish = null;
            if (lockMsg.btLock == 1)
            {
                FishManager_40000118.Instance.FishList.TryGetValue(lockMsg.dwFishID, out lockFish);
            }
            m_GameUIManager.PlayerGroups[direction].SetLockFish(lockFish);
        }

        private void OnRefreshScore(CMD_S_RefreshScore scoreMsg)
        {
            int direction = GetFishPlayerDirection(scoreMsg.wChairID);
            if (direction < 0)
            {
                return;
            }
            UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[direction];
            if (playerGroup.UserInfo != null)
            {
                playerGroup.UserInfo.iMoney = scoreMsg.iMoney;
                playerGroup.UpDateUserInfo();
            }
        }

        /// <summary>
        /// Other seats only take the new status. For my seat a free gun status is applied, and any
        /// other status ends free mode and re-enables shooting and gun rotation.
        /// </summary>
        private void OnCannonChanged(CMD_C_CannonChanged cannonMsg)
        {
            int direction = GetFishPlayerDirection(cannonMsg.btChairID);
            if (direction < 0)
            {
                return;
            }
            UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[direction];
            if (playerGroup != m_GameUIManager.MyPlayerGroup)
            {
                playerGroup.ChangeGunStatus(cannonMsg.btCurCannonType);
                return;
            }
            //自己的免费炮结束（电磁炮发射后本地已换回普通炮并停止射击）：恢复普通炮（或加速炮），可以再射击、转炮
            bool isFreeStatus = cannonMsg.btCurCannonType != (byte)UIPlayerGroup_40000118.GunStatusEnum.Normal
                && cannonMsg.btCurCannonType != (byte)UIPlayerGroup_40000118.GunStatusEnum.Big;
            if (isFreeStatus)
            {
                playerGroup.ChangeGunStatus(cannonMsg.btCurCannonType);
                return;
            }
            if (playerGroup.IsFree)
            {
                playerGroup.RecoverGunStatus();
            }
            m_GameUIManager.EnableShotGun();
            m_GameUIManager.IsCanRotateGun = true;
        }

        /// <summary>
        /// 服务器路径点转换为本地路径
        /// </summary>
        private List<FishPoint> GetFishPointList(byte[] pointBytes)
        {
            // Converts each server point with ScreenPointToRealPoint and scales speed and stop
            // time by 0.01. For example, nSpeed 20 becomes 0.2, and nStopTime 150 becomes 1.5
            // seconds of stop in Fish_40000118.Update.
            List<FishPoint> pointList = new List<FishPoint>();
            List<tagFishTracePoint> tracePoints = DataParse.ByteListToStructList<tagFishTracePoint>(pointBytes);
            for (int i = 0; i < tracePoints.Count; i++)
            {
                FishPoint fishPoint = new FishPoint();
                fishPoint.MovePoint = ScreenPointToRealPoint(tracePoints[i].nPointX, tracePoints[i].nPointY);
                fishPoint.MoveSpeed = tracePoints[i].nSpeed * 0.01f;
                fishPoint.StopTime = tracePoints[i].nStopTime * 0.01f;
                pointList.Add(fishPoint);
            }
            return pointList;
        }
        #endregion

        #region 座位
        public override void Action_UserSit(SUserBaseInfo userInfo)
        {
            base.Action_UserSit(userInfo);
            // Only valid stations are stored in UserInfos; the panel step below uses its own 0..3
            // check.
            if (userInfo.iDeskStation >= 0 && userInfo.iDeskStation < UserInfos.Length)
            {
                UserInfos[userInfo.iDeskStation] = userInfo;
            }
            int direction = GetFishPlayerDirection(userInfo.iDeskStation);
            if (direction < 0 || m_GameUIManager == null)
            {
                return;
            }
            bool isMy = userInfo.uiUserID == CommonBase._MyUserInfo.uiUserID;
            UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[direction];
            playerGroup.gameObject.SetActive(true);
            playerGroup.ShowUserInfo(userInfo, isMy);
            if (isMy)
            {
                // MyPlayerGroup is set first, since OnGameConfig and OnCannonChanged find my seat
                // through it.
                m_GameUIManager.MyPlayerGroup = playerGroup;
                m_GameUIManager.InitInputManager();
                m_GameUIManager.StartMaqMsg();
                //同意开始，请求场景信息
                SendGameData(150, 1);
                SendGameData(180, 1);
            }
        }

        public override void Action_UserLeft(SUserBaseInfo userInfo)
        {
            base.Action_UserLeft(userInfo);
            if (userInfo.iDeskStation >= 0 && userInfo.iDeskStation < UserInfos.Length)
            {
                UserInfos[userInfo.iDeskStation] = null;
            }
            int direction = GetFishPlayerDirection(userInfo.iDeskStation);
            if (direction < 0 || m_GameUIManager == null)
            {
                return;
            }
            UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[direction];
            // Clears the lock of the leaving seat before hiding it, so the seat does not keep
            // following a fish.
            if (playerGroup.FollowTargetFish != null)
            {
                playerGroup.SetLockFish(null);
            }
            playerGroup.UserInfo = null;
            playerGroup.gameObject.SetActive(false);
        }

        public override void Action_RefleshUserInfo(SUserBaseInfo userInfo)
        {
            base.Action_RefleshUserInfo(userInfo);
            int direction = GetFishPlayerDirection(userInfo.iDeskStation);
            if (direction < 0 || m_GameUIManager == null)
            {
                return;
            }
            UIPlayerGroup_40000118 playerGroup = m_GameUIManager.PlayerGroups[direction];
            // Refreshes only when the panel still shows the same user.
            if (playerGroup.UserInfo != null && playerGroup.UserInfo.uiUserID == userInfo.uiUserID)
            {
                playerGroup.UserInfo.iMoney = userInfo.iMoney;
                playerGroup.UpDateUserInfo();
            }
        }

        public override void Action_LeftGame()
        {
            GameBase_QuitGame();
        }

        public override void Action_NO_MONEY_NOTI_GAME()
        {
            // Quits only when the message box runs its callback.
            ShowBoxMsg("你身上的游戏币不足！", () =>
            {
                GameBase_QuitGame();
            });
        }

        public override void Action_NoMoneyTickRoom()
        {
            GameBase_QuitGame();
        }

        public override void Action_ResetBGVolume()
        {
            base.Action_ResetBGVolume();
            if (AudioManager_40000118.Instance != null)
            {
                AudioManager_40000118.Instance.ResetBGVolume();
            }
        }
        #endregion

        #region 坐标
        /// <summary>
        /// 座位号转换为炮台方向（0-1 下方，2-3 上方），无效座位返回 -1
        /// </summary>
        public int GetFishPlayerDirection(int chairID)
        {
            // Chair and direction coincide for 0..3; anything else gives -1, which callers treat
            // as ignore.
            if (chairID >= 0 && chairID < 4)
            {
                return chairID;
            }
            return -1;
        }

        /// <summary>
        /// 服务器屏幕坐标转换为 Parent_FirstUI 下的本地坐标
        /// </summary>
        public Vector3 ScreenPointToRealPoint(float x, float y)
        {
            return ScreenPointToRealPoint(x, y, 0f, false);
        }

        /// <summary>
        /// isLimit 为 true 时把点限制在屏幕内
        /// </summary>
        public Vector3 ScreenPointToRealPoint(float x, float y, bool isLimit)
        {
            return ScreenPointToRealPoint(x, y, 0f, isLimit);
        }

        public Vector3 ScreenPointToRealPoint(float x, float y, float z, bool isLimit)
        {
            // Moves the origin to the centre and flips y, e.g. server (0, 0) at top left becomes
            // (-720, 450) and (720, 450) becomes (0, 0).
            float realX = x - ResolutionWidthHalf;
            float realY = ResolutionHeightHalf - y;
            // Example with limits: (1600, -100) gives (880, 550), clamped to (720, 450).
            if (isLimit)
            {
                realX = Mathf.Clamp(realX, -ResolutionWidthHalf, ResolutionWidthHalf);
                realY = Mathf.Clamp(realY, -ResolutionHeightHalf, ResolutionHeightHalf);
            }
            return new Vector3(realX, realY, z);
        }

        /// <summary>
        /// 鼠标位置（像素）转换为 Parent_FirstUI 下的本地坐标（界面按高度缩放）
        /// </summary>
        public Vector3 ScreenPointToRealPoint2(float mouseX, float mouseY, float z = 0f)
        {
            // Maps the screen height to 2 * ResolutionHeightHalf units around the screen centre,
            // without flipping y. For example, on a 1920x1080 screen the pixel (1920, 1080)
            // becomes about (800, 450).
            float scale = ResolutionHeightHalf * 2f / Screen.height;
            return new Vector3((mouseX - Screen.width / 2.0f) * scale, (mouseY - Screen.height / 2.0f) * scale, z);
        }

        /// <summary>
        /// 本地坐标转换为服务器屏幕坐标
        /// </summary>
        public void RealPointToScreenPoint(ref float x, ref float y)
        {
            // Inverse of ScreenPointToRealPoint without clamping, e.g. (0, 0) becomes (720, 450).
            x = x + ResolutionWidthHalf;
            y = ResolutionHeightHalf - y;
        }
        #endregion

        #region 鱼阵
        private void SetFishZhenData(CMD_S_FishZhen zhen)
        {
            FishZhenData = zhen;
            // A formation with zero circles or zero fish per circle is stored but never built.
            HasFishZhenData = zhen.btTotalCircleCount > 0 && zhen.nFishCountEveryCircle > 0;
            // A new formation starts from an empty container and count.
            FishZhenRound = null;
            FishZhenCreatedCount = 0;
        }

        /// <summary>
        /// 不连服务器测试鱼阵：按序号在屏幕中心生成一个鱼阵（单数为旋转鱼阵）
        /// </summary>
        public void LoadFishXml2(int yuZhenIndex)
        {
            // Builds a local test formation in which odd indices give a rotating one. For example,
            // index 3 gives type 1 and kind 4, and index 10 gives type 0 and kind 1; each has 3
            // rings of 12 fish with IDs 100000 to 100035.
            CMD_S_FishZhen zhen = new CMD_S_FishZhen();
            zhen.btZhenType = (byte)(yuZhenIndex % 2);
            zhen.nCenterPX = (short)ResolutionWidthHalf;
            zhen.nCenterPY = (short)ResolutionHeightHalf;
            zhen.btFishKind = (byte)(1 + yuZhenIndex % 10);
            zhen.nSpead = 20;
            zhen.btTotalCircleCount = 3;
            zhen.nFishCountEveryCircle = 12;
            zhen.dwStartFishID = 100000;
            zhen.nRotateTime = 10000;
            zhen.nRotateSpeed = 30;
            SetFishZhenData(zhen);
        }

        /// <summary>
        /// 场景切换结束后生成圈形鱼阵（等待服务器的鱼阵数据，最多 3 秒）；旋转鱼阵由 CreateYuZhenFishRestAndStart 开始
        /// </summary>
        public IEnumerator LoadFishXml(float ahead = 0)
        {
            // Waits at most about 3 s of frame time for formation data, then gives up without
            // building.
            float waitTime = 0f;
            while (!HasFishZhenData && waitTime < 3f)
            {
                waitTime += Time.deltaTime;
                yield return null;
            }
            if (!HasFishZhenData || m_GameUIManager == null)
            {
                yield break;
            }
            // Rotating formations are finished by CreateYuZhenFishRestAndStart instead of the
            // circle builder.
            if (FishZhenData.btZhenType == 1)
            {
                CreateYuZhenFishRestAndStart();
                yield break;
            }
            // The data is consumed here so it cannot be built twice.
            HasFishZhenData = false;
            CMD_S_FishZhen zhen = FishZhenData;
            CMD_S_FishSpecialTrace2 circleMsg = new CMD_S_FishSpecialTrace2();
            circleMsg.nCenterPX = zhen.nCenterPX;
            circleMsg.nCenterPY = zhen.nCenterPY;
            circleMsg.btFishKind = zhen.btFishKind;
            circleMsg.nSpead = zhen.nSpead;
            circleMsg.btTotalCircleCount = zhen.btTotalCircleCount;
            circleMsg.nFishCountEveryCircle = zhen.nFishCountEveryCircle;
            circleMsg.dwStartFishID = zhen.dwStartFishID;
            List<uint> fishIDList = new List<uint>();
            // One ID per fish in ring order, e.g. 3 rings of 12 starting at 500 give 500 to 535.
            for (int i = 0; i < zhen.btTotalCircleCount * zhen.nFishCountEveryCircle; i++)
            {
                fishIDList.Add((uint)(zhen.dwStartFishID + i));
            }
            // Yielding the nested coroutine makes LoadFishXml finish only after the circle fish
            // are built.
            yield return m_GameUIManager.StartCoroutine(m_GameUIManager.CreaterCircleFish_YuZhen(circleMsg, 0, fishIDList, 0, ahead));
        }

        /// <summary>
        /// 切换场景期间每帧调用：提前生成几条旋转鱼阵的鱼（隐藏，不移动）
        /// </summary>
        public void CreateYuZhenFishAhead()
        {
            // Nothing is prebuilt for circle formations or after reconnecting inside a formation.
            if (!HasFishZhenData || FishZhenData.btZhenType != 1 || isReconnectInYuZhen)
            {
                return;
            }
            CreateRoundFish(CreateYuZhenFishCountPerFrame);
        }

        /// <summary>
        /// 场景切换结束：生成剩下的旋转鱼阵的鱼，开始旋转（鱼都生成后 RoundFishControl 自己开始）
        /// </summary>
        public void CreateYuZhenFishRestAndStart()
        {
            if (!HasFishZhenData || FishZhenData.btZhenType != 1)
            {
                return;
            }
            // The data is consumed before the reconnect check, so a reconnecting client drops it
            // without building.
            HasFishZhenData = false;
            if (isReconnectInYuZhen)
            {
                return;
            }
            // int.MaxValue means every fish still missing, on top of those built ahead.
            CreateRoundFish(int.MaxValue);
            if (FishZhenRound == null)
            {
                return;
            }
            // The fish count comes from the list, so fish that CreateFish refused are not counted.
            FishZhenRound.InitData(FishZhenData.nRotateTime / 1000f, FishZhenData.nRotateSpeed, FishZhenData.nSpead * 0.01f, Vector3.forward, 0, FishZhenRound.MyFishList.Count, 0);
            // Clearing both leaves the running formation to RoundFishControl; the next formation
            // gets a new container and count.
            FishZhenRound = null;
            FishZhenCreatedCount = 0;
        }

        /// <summary>
        /// 生成旋转鱼阵中还没生成的鱼，最多 maxCount 条
        /// </summary>
        private void CreateRoundFish(int maxCount)
        {
            CMD_S_FishZhen zhen = FishZhenData;
            int totalCount = zhen.btTotalCircleCount * zhen.nFishCountEveryCircle;
            // Returns without work when everything is built, the assets are not ready or the
            // per-circle count is zero; the last check also guards the divisions below.
            if (m_GameUIManager == null || FishManager_40000118.Instance == null || !FishManager_40000118.Instance.IsAssetInitComplete
                || zhen.nFishCountEveryCircle <= 0 || FishZhenCreatedCount >= totalCount)
            {
                return;
            }
            Vector3 centerPoint = ScreenPointToRealPoint(zhen.nCenterPX, zhen.nCenterPY);
            // The container is created once per formation at the centre and set up with
            // InitDataOnly; the full InitData call comes when all fish exist.
            if (FishZhenRound == null)
            {
                GameObject roundObj = new GameObject("RoundFish");
                roundObj.transform.parent = m_GameUIManager.Parent_Fish;
                roundObj.transform.localPosition = centerPoint;
                roundObj.transform.localScale = Vector3.one;
                FishZhenRound = roundObj.AddComponent<RoundFishControl_40000118>();
                FishZhenRound.InitDataOnly(zhen.nRotateTime / 1000f, zhen.nRotateSpeed, zhen.nSpead * 0.01f, Vector3.forward, 0, 0);
            }
            // Even spacing on each ring, e.g. 12 fish per circle give 30° steps.
            float angle = 360f / zhen.nFishCountEveryCircle;
            for (int n = 0; n < maxCount && FishZhenCreatedCount < totalCount; n++)
            {
                // Ring and slot come from the running count, e.g. count 13 with 12 per circle is
                // ring 1, slot 1.
                int i = FishZhenCreatedCount / zhen.nFishCountEveryCircle;
                int j = FishZhenCreatedCount % zhen.nFishCountEveryCircle;
                // The count advances even if CreateFish then fails, so a refused fish is skipped,
                // not retried.
                FishZhenCreatedCount++;
                float degAngle = angle * j * Mathf.Deg2Rad;
                // Slot 0 points left, (-1, 0); at 30° the next slot points to about (-0.87, -0.5).
                Vector3 direct = new Vector3(-Mathf.Cos(degAngle), -Mathf.Sin(degAngle), 0f);
                // Ring i lies FishZhenCircleSpace * (i + 1) from the centre, e.g. 80 for ring 0
                // and 160 for ring 1 with the default.
                Vector3 fishPos = centerPoint + direct * FishZhenCircleSpace * (i + 1);
                List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint0 = new FishPoint();
                fishPoint0.MovePoint = fishPos;
                fishPoint0.MoveSpeed = zhen.nSpead * 0.01f;
                fishPointList.Add(fishPoint0);
                FishPoint fishPoint1 = new FishPoint();
                // A second point 10 units further out gives the fish a two-point path pointing
                // away from the centre.
                fishPoint1.MovePoint = fishPos + direct * 10f;
                fishPoint1.MoveSpeed = zhen.nSpead * 0.01f;
                fishPointList.Add(fishPoint1);

                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                // IDs follow creation order, matching the ID list of the circle formation.
                fishData.dwFishID = (uint)(zhen.dwStartFishID + FishZhenCreatedCount - 1);
                fishData.btFishKind = zhen.btFishKind;
                fishData.nInitCount = 2;
                // Depth 0 selects the kind depth and there is no InitMoveData. The fish is listed
                // and marked as a formation fish, so it is created even in GameState_Jiesuan.
                Fish_40000118 fish = FishManager_40000118.Instance.CreateFish(fishData, fishPointList, 0, false, true, true, false);
                if (fish != null)
                {
                    // Hidden and held still until the formation starts.
                    fish.YuZhenUnReady();
                    fish.collider.enabled = true;   //hit while the rings turn (InitMoveData, which turns the collider on, comes after)
                    // Reparenting under the container makes the fish move with the container's
                    // transform.
                    fish.transform.parent = FishZhenRound.transform;
                    FishZhenRound.MyFishList.Add(fish);
                }
            }
        }
        #endregion
    }
}
