/*
 * Server side of the fish table 40000112. NetWServer loads this component with the game prefab and
 * feeds it every game message (HandleData) and the seat callbacks (Action_*). It keeps the table
 * configuration and the own cannon state that GameUIManager_40000112 reads, converts between server
 * screen points (1440x900, origin top left) and the local space of Parent_FirstUI (centred), queues
 * received fish traces and creates a few of them each frame, and builds the fish formation of a
 * scene change: spinning formations are created hidden during the wave (CreateYuZhenFishAhead) and
 * started when it ends (CreateYuZhenFishRestAndStart), ring formations by LoadFishXml.
 * The formation itself comes from the server (CMD_S_FishZhen); no XML asset is read.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;

namespace Game_40000112
{
    /// <summary>
    /// Central game component, found through the static Instance. HandleData parses each game
    /// message and either acts on it at once or queues it; Update drains the queues into
    /// GameUIManager_40000112. It keeps the table configuration and the own cannon level, maps
    /// server screen points to local points, and builds the formation that follows a scene change.
    /// </summary>
    public class GameManager_40000112 : GameBase
    {
        /// <summary>
        /// 收到但还没有生成的鱼
        /// </summary>
        public struct FishDataS
        {
            /// <summary>
            /// Header of the trace as received; pointList already holds the points converted to
            /// local space by GetFishPointList.
            /// </summary>
            public CMD_S_FishTrace tempMsg;
            public List<FishPoint> pointList;
        }

        /// <summary>
        /// 收到但还没有生成的一排鱼
        /// </summary>
        public struct SpecialFishDataS
        {
            /// <summary>
            /// Same as FishDataS, but for a row of fish that share one path; it is handed to
            /// CreateSpecialFish instead of CreateFish.
            /// </summary>
            public CMD_S_FishSpecialTrace1 tempMsg;
            public List<FishPoint> pointList;
        }

        //游戏配置
        public CMD_S_CONFIG_INFO ConfigData;
        /// <summary>
        /// Set by OnGameConfig. OnUserShoot ignores other players' shots until it is true, because
        /// it reads cannon values from ConfigData.
        /// </summary>
        public bool HasReceiveConfigData = false;
        //进入时分数是否足够射击
        public bool IsEnoughMoneyOnStart = true;
        /// <summary>
        /// HandleData sets this to GameState_FishZhen when the scene info arrives.
        /// </summary>
        public GameState CurrentGameState = GameState.GameState_None;
        //自己的炮等级（配置列表的下标）
        public byte MyGunLevel = 0;
        //子弹ID
        public ushort BulletIDControl = 0;
        public float PaoDianLeftTime = 0f;

        //服务器屏幕的一半大小，本地坐标以屏幕中心为原点
        public float ResolutionWidthHalf = 720f;
        /// <summary>
        /// Half of the 1440x900 server screen. Server (0,0) maps to local (-720,450), and server
        /// (1440,900) maps to (720,-450).
        /// </summary>
        public float ResolutionHeightHalf = 450f;

        //李逵吃鱼
        public bool isEatFishTask = false;
        /// <summary>
        /// Set from S_LiKuiEatConfig. isEatFishTask is true only when btEatFishKindMax is above
        /// zero; for example, min 1 and max 0 leaves it off.
        /// </summary>
        public CMD_S_LIKUI_EATFISH_CONFIG liKuiEatConfig;

        //鱼的数据队列
        public List<FishDataS> FishByteDataList = new List<FishDataS>();
        /// <summary>
        /// Rows queued by S_FishSpecialTrace1. Update creates at most one row per frame.
        /// </summary>
        public List<SpecialFishDataS> SpecailFishByteDataList = new List<SpecialFishDataS>();
        //每帧最多生成的鱼
        public int CreateFishCountPerFrame = 5;

        //鱼阵数据
        private CMD_S_FishZhen FishZhenData;
        /// <summary>
        /// Set when S_FishZhen arrives and cleared by S_ChangeScene. After that it is cleared by
        /// whichever of LoadFishXml or CreateYuZhenFishRestAndStart consumes the data, so each
        /// formation is built once.
        /// </summary>
        private bool HasFishZhenData = false;
        //鱼阵每圈的间距
        public float FishZhenCircleSpace = 80f;
        //鱼阵切换时每帧提前生成的鱼
        public int CreateYuZhenFishCountPerFrame = 2;
        //进入时鱼阵已经开始，不再生成鱼阵的鱼
        public bool isReconnectInYuZhen = false;
        //旋转鱼阵
        private RoundFishControl_40000112 FishZhenRound;
        /// <summary>
        /// Index of the next formation fish to create. It carries over between frames so the ahead
        /// creation and the final creation continue the same sequence, and it picks each fish's
        /// ring and slot.
        /// </summary>
        private int FishZhenCreatedCount = 0;

        private static GameManager_40000112 myInstance;

        public static GameManager_40000112 Instance
        {
            get
            {
                if (null == myInstance)
                {
                    // The first lookup searches the scene and the result is cached. OnDestroy
                    // clears the cache so that a later instance is found again.
                    myInstance = FindObjectOfType(typeof(GameManager_40000112)) as GameManager_40000112;
                }
                return myInstance;
            }
        }

        /// <summary>
        /// Returns null until the UI manager exists. Most handlers check this and return early, so
        /// messages that arrive before the UI is loaded are dropped, not queued.
        /// </summary>
        GameUIManager_40000112 m_GameUIManager
        {
            get { return GameUIManager_40000112.Instance; }
        }

        void Awake()
        {
            GameSet.Init();
            GameBase_Init();
        }

        void Update()
        {
            if (m_GameUIManager == null)
            {
                return;
            }
            // Queued traces are created oldest first, at most CreateFishCountPerFrame per frame.
            // With the default of 5 and 12 queued traces, the queue empties over three frames as
            // 5, 5 and 2.
            for (int i = 0; i < CreateFishCountPerFrame && FishByteDataList.Count > 0; i++)
            {
                FishDataS fishData = FishByteDataList[0];
                FishByteDataList.RemoveAt(0);
                m_GameUIManager.CreateFish(fishData.tempMsg, fishData.pointList, m_GameUIManager.GetFishDepthByFishKind(fishData.tempMsg.btFishKind), true, true);
            }
            // Only one special row per frame, since a row creates several fish at once.
            if (SpecailFishByteDataList.Count > 0)
            {
                SpecialFishDataS specialData = SpecailFishByteDataList[0];
                SpecailFishByteDataList.RemoveAt(0);
                m_GameUIManager.CreateSpecialFish(specialData.tempMsg, specialData.pointList, m_GameUIManager.GetFishDepthByFishKind(specialData.tempMsg.btFishKind));
            }
        }

        void OnDestroy()
        {
            myInstance = null;
        }

        #region 消息处理
        /// <summary>
        /// Only messages with main ID MDM_GR_GAME are handled. tail receives the bytes that follow
        /// the fixed header for messages that carry a trailing list.
        /// </summary>
        public override void HandleData(NetMessageHead headStruct, byte[] mainData)
        {
            if (headStruct.dwMainID != (int)MainID_t.MDM_GR_GAME || m_GameUIManager == null)
            {
                return;
            }
            byte[] tail;
            switch (headStruct.dwAssistantID)
            {
                case FishMsgID.S_GameConfig:
                    OnGameConfig(DataParse.BytesToStruct<CMD_S_CONFIG_INFO>(mainData));
                    break;
                case FishMsgID.S_SceneInfo:
                    {
                        CMD_S_SceneInfo sceneInfo = DataParse.BytesToStruct<CMD_S_SceneInfo>(mainData);
                        //进入时已在切换后的场景中
                        CurrentGameState = GameState.GameState_FishZhen;
                        // A game state of 1 means the formation was already running on entry. In
                        // that case CreateYuZhenFishAhead and CreateYuZhenFishRestAndStart do not
                        // create formation fish.
                        isReconnectInYuZhen = sceneInfo.btGameState == 1;
                        m_GameUIManager.StartCoroutine(m_GameUIManager.DownLoadBackgroundIMG(sceneInfo.btSceneIndex));
                    }
                    break;
                case FishMsgID.S_FishTrace:
                    {
                        CMD_S_FishTrace fishTrace = FishMsgParse.ReadHead<CMD_S_FishTrace>(mainData, out tail);
                        List<FishPoint> pointList = GetFishPointList(tail);
                        // A path needs at least a start and an end point, so shorter traces are
                        // discarded without being queued.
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
                        SpecialFishDataS specialData = new SpecialFishDataS();
                        specialData.tempMsg = FishMsgParse.ReadHead<CMD_S_FishSpecialTrace1>(mainData, out tail);
                        specialData.pointList = GetFishPointList(tail);
                        // Rows are queued without a point-count check.
                        SpecailFishByteDataList.Add(specialData);
                    }
                    break;
                case FishMsgID.S_FishSpecialTrace2:
                    {
                        CMD_S_FishSpecialTrace2 circleMsg = DataParse.BytesToStruct<CMD_S_FishSpecialTrace2>(mainData);
                        // Ring fish are not queued; the coroutine creates them directly.
                        m_GameUIManager.StartCoroutine(m_GameUIManager.CreateCircleFish(circleMsg, m_GameUIManager.GetFishDepthByFishKind(circleMsg.btFishKind)));
                    }
                    break;
                case FishMsgID.S_HitFish:
                    {
                        CMD_S_HitFish hitFish = FishMsgParse.ReadHead<CMD_S_HitFish>(mainData, out tail);
                        // The rest of the message is read as the list of sub-fish caught with the
                        // main fish.
                        List<HitSubFishItem> subFishList = DataParse.ByteListToStructList<HitSubFishItem>(tail);
                        m_GameUIManager.HandleHitFish(hitFish, subFishList);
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
                        //ChangeSence 自己设置 GameState_Jiesuan
                        HasFishZhenData = false;
                        // Formation data received before this message is discarded here, so the
                        // formation for the new scene has to arrive after S_ChangeScene.
                        isReconnectInYuZhen = false;
                        // Only the reference is dropped; the previous root object is not destroyed
                        // here.
                        FishZhenRound = null;
                        FishZhenCreatedCount = 0;
                        m_GameUIManager.StartCoroutine(m_GameUIManager.ChangeSence(changeScene.btSceneIndex));
                    }
                    break;
                case FishMsgID.S_FishZhen:
                    FishZhenData = DataParse.BytesToStruct<CMD_S_FishZhen>(mainData);
                    HasFishZhenData = true;
                    break;
                case FishMsgID.S_LiKuiEatConfig:
                    liKuiEatConfig = DataParse.BytesToStruct<CMD_S_LIKUI_EATFISH_CONFIG>(mainData);
                    isEatFishTask = liKuiEatConfig.btEatFishKindMax > 0;
                    break;
                case FishMsgID.S_LiKuiEatBroadcast:
                    m_GameUIManager.LiKuiEatFish(DataParse.BytesToStruct<CMD_S_LIKUI_EATFISH_BROADCAST>(mainData));
                    break;
                case FishMsgID.S_PowerChanged:
                    {
                        CMD_S_PowerChanged powerMsg = DataParse.BytesToStruct<CMD_S_PowerChanged>(mainData);
                        // A chair outside 0 to 5 gives -1, and the message is ignored.
                        int direction = GetFishPlayerDirection(powerMsg.wChairID);
                        if (direction >= 0)
                        {
                            m_GameUIManager.PlayerGroups[direction].SetPower(powerMsg.btPowerFlag);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the configuration, enables shooting and resets the own cannon to level index 0.
        /// It then compares the current money with iClientLessMoneyTip: 500 against 1000 makes
        /// IsEnoughMoneyOnStart false. Seats that were shown before the configuration arrived are
        /// shown again, and the loading scene is hidden last.
        /// </summary>
        private void OnGameConfig(CMD_S_CONFIG_INFO config)
        {
            ConfigData = config;
            HasReceiveConfigData = true;
            m_GameUIManager.IsCanShoop = true;
            MyGunLevel = 0;
            // Uses the money of the own seat when it is already shown, and otherwise MyUserInfo.
            int myMoney = m_GameUIManager.MyPlayerGroup != null ? m_GameUIManager.MyPlayerGroup.UserInfo.iMoney : MyUserInfo.iMoney;
            IsEnoughMoneyOnStart = myMoney >= ConfigData.iClientLessMoneyTip;
            //配置到达前显示的座位没有炮，重新显示
            for (int i = 0; i < m_GameUIManager.PlayerGroups.Length; i++)
            {
                UIPlayerGroup_40000112 playerGroup = m_GameUIManager.PlayerGroups[i];
                if (playerGroup.gameObject.activeSelf && playerGroup.UserInfo != null)
                {
                    playerGroup.ShowUserInfo(playerGroup.UserInfo, playerGroup == m_GameUIManager.MyPlayerGroup);
                }
            }
            if (m_GameUIManager.MyPlayerGroup != null)
            {
                // Level index 0 gives the starting cannon value. The cannon is double-barrelled
                // when its barrel count is 2.
                m_GameUIManager.MyPlayerGroup.ChangeGunLevel(ConfigData.nCannonLevelValList[MyGunLevel], ConfigData.nCannonShowNumList[MyGunLevel] == 2);
            }
            GameBase_HideGameLoadingScene();
        }

        private void OnUserShoot(CMD_S_UserShoot shootMsg)
        {
            // Shots fired by a helper robot on the own chair are still drawn. Only the player's
            // own shots are skipped.
            bool isRobot = shootMsg.btIsRobot == 1;
            //自己的子弹在本地已经发射
            if (!isRobot && shootMsg.wChairID == MyUserInfo.iDeskStation)
            {
                return;
            }
            int direction = GetFishPlayerDirection(shootMsg.wChairID);
            // The level index must be below nCannonLevelValSize, because it indexes both cannon
            // lists.
            if (direction < 0 || !HasReceiveConfigData || shootMsg.byCannonLevelIndex >= ConfigData.nCannonLevelValSize)
            {
                return;
            }
            UIPlayerGroup_40000112 playerGroup = m_GameUIManager.PlayerGroups[direction];
            if (!playerGroup.gameObject.activeSelf)
            {
                return;
            }
            if (isRobot)
            {
                // Records which chair is driving the robot's shot.
                playerGroup.HelJiQiRen_ID = shootMsg.wHelperChairID;
            }
            // The angle arrives multiplied by ten, so 455 becomes 45.5. The bullet ID is cut to 16
            // bits, so 70000 becomes 4464.
            playerGroup.ShotGun(ConfigData.nCannonShowNumList[shootMsg.byCannonLevelIndex] == 2, (ushort)shootMsg.dwBulletID,
                ConfigData.nCannonLevelValList[shootMsg.byCannonLevelIndex], shootMsg.fAngle / 10f, isRobot, (byte)shootMsg.wChairID);
        }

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
            Fish_40000112 lockFish = null;
            // Any value other than 1 unlocks. A lock on a fish ID that is not in FishList also
            // passes null, which unlocks too.
            if (lockMsg.btLock == 1)
            {
                lockFish = m_GameUIManager.FishList.Find((item) => { return item != null && item.FishData.dwFishID == lockMsg.dwFishID; });
            }
            m_GameUIManager.PlayerGroups[direction].SetLockFish(lockFish);
        }

        /// <summary>
        /// 服务器路径点转换为本地路径
        /// </summary>
        private List<FishPoint> GetFishPointList(byte[] pointBytes)
        {
            List<FishPoint> pointList = new List<FishPoint>();
            List<tagFishTracePoint> tracePoints = DataParse.ByteListToStructList<tagFishTracePoint>(pointBytes);
            for (int i = 0; i < tracePoints.Count; i++)
            {
                FishPoint fishPoint = new FishPoint();
                // Points are converted without clamping, so paths may start or end off screen.
                fishPoint.MovePoint = ScreenPointToRealPoint(tracePoints[i].nPointX, tracePoints[i].nPointY);
                // Speed and stop time are sent in hundredths: nSpeed 250 becomes 2.5 and nStopTime
                // 150 becomes 1.5.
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
            // UserInfos is updated only for seats inside its bounds; a seat outside them is not
            // stored.
            if (userInfo.iDeskStation >= 0 && userInfo.iDeskStation < UserInfos.Length)
            {
                UserInfos[userInfo.iDeskStation] = userInfo;
            }
            int direction = GetFishPlayerDirection(userInfo.iDeskStation);
            if (direction < 0 || m_GameUIManager == null)
            {
                return;
            }
            // The own seat is recognised by user ID, not by chair. It becomes MyPlayerGroup before
            // input and the requests below are started, because those steps read it.
            bool isMy = userInfo.uiUserID == CommonBase._MyUserInfo.uiUserID;
            UIPlayerGroup_40000112 playerGroup = m_GameUIManager.PlayerGroups[direction];
            playerGroup.gameObject.SetActive(true);
            playerGroup.ShowUserInfo(userInfo, isMy);
            if (isMy)
            {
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
            UIPlayerGroup_40000112 playerGroup = m_GameUIManager.PlayerGroups[direction];
            // The lock is cleared before the seat is hidden.
            if (playerGroup.FollowTargetFish != null)
            {
                playerGroup.SetLockFish(null);
            }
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
            UIPlayerGroup_40000112 playerGroup = m_GameUIManager.PlayerGroups[direction];
            // Only the money is copied, and only when the same user still holds that seat.
            if (playerGroup.UserInfo != null && playerGroup.UserInfo.uiUserID == userInfo.uiUserID)
            {
                playerGroup.UserInfo.iMoney = userInfo.iMoney;
                playerGroup.UpDateUserInfo();
            }
        }

        public override void Action_UpateExpLevel(MSG_GR_UpdateLevel updateLevelMsg)
        {
            base.Action_UpateExpLevel(updateLevelMsg);
            if (m_GameUIManager == null)
            {
                return;
            }
            for (int i = 0; i < m_GameUIManager.PlayerGroups.Length; i++)
            {
                UIPlayerGroup_40000112 playerGroup = m_GameUIManager.PlayerGroups[i];
                // Every visible seat held by that user is refreshed.
                if (playerGroup.gameObject.activeSelf && playerGroup.UserInfo != null && playerGroup.UserInfo.uiUserID == updateLevelMsg.iUserID)
                {
                    playerGroup.UpDateUserInfo();
                }
            }
        }

        public override void Action_UserCut(int deskStation)
        {
            base.Action_UserCut(deskStation);
        }

        public override void Action_LeftGame()
        {
            GameBase_QuitGame();
        }

        public override void Action_NO_MONEY_NOTI_GAME()
        {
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
            if (m_GameUIManager != null)
            {
                // Keeps the game's background music in step with the shared setting.
                m_GameUIManager.Audio_GameBG.volume = GameSet.BGMusicVolume;
            }
        }
        #endregion

        #region 坐标
        /// <summary>
        /// 座位号转换为炮台方向（0-2 下方，3-5 上方），无效座位返回 -1
        /// </summary>
        public int GetFishPlayerDirection(int chairID)
        {
            // Chair numbers map straight to directions. For example, chair 4 gives 4 and chair 7
            // gives -1.
            if (chairID >= 0 && chairID < 6)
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
        public Vector3 ScreenPointToRealPoint(float x, float y, float z, bool isLimit)
        {
            // Moves the origin to the centre and flips y, because server y grows downward. For
            // example, (1440,0) becomes (720,450).
            float realX = x - ResolutionWidthHalf;
            float realY = ResolutionHeightHalf - y;
            if (isLimit)
            {
                // With clamping on, (100,1000) becomes (-620,-550), which is then limited to
                // (-620,-450).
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
            // Scales by height only. On a 1920x1080 screen the scale is 900/1080, so pixel
            // (1920,1080) becomes (800,450). Unlike the server conversion, y is not flipped, so
            // the input y must grow upward.
            float scale = ResolutionHeightHalf * 2.0f / Screen.height;
            return new Vector3((mouseX - Screen.width / 2.0f) * scale, (mouseY - Screen.height / 2.0f) * scale, z);
        }

        /// <summary>
        /// 本地坐标转换为服务器屏幕坐标
        /// </summary>
        public void RealPointToScreenPoint(ref float x, ref float y)
        {
            // Inverse of ScreenPointToRealPoint without clamping: local (0,0) becomes (720,450).
            x = x + ResolutionWidthHalf;
            y = ResolutionHeightHalf - y;
        }
        #endregion

        #region 鱼阵
        /// <summary>
        /// 场景切换结束后生成圈形鱼阵（等待服务器的鱼阵数据，最多 3 秒）；旋转鱼阵交给 CreateYuZhenFishRestAndStart
        /// </summary>
        public IEnumerator LoadFishXml(float ahead = 0)
        {
            float waitTime = 0f;
            // Waits frame by frame for S_FishZhen, giving up after about three seconds of
            // accumulated frame time.
            while (!HasFishZhenData && waitTime < 3f)
            {
                waitTime += Time.deltaTime;
                yield return null;
            }
            if (!HasFishZhenData || m_GameUIManager == null)
            {
                yield break;
            }
            // Type 1 is the spinning formation. It is finished by CreateYuZhenFishRestAndStart,
            // which clears the flag itself.
            if (FishZhenData.btZhenType == 1)
            {
                CreateYuZhenFishRestAndStart();
                yield break;
            }
            // Cleared before the ring is built, so the same data is never used twice.
            HasFishZhenData = false;
            CMD_S_FishZhen zhen = FishZhenData;
            // A formation with no circles or no fish per circle creates nothing.
            if (zhen.btTotalCircleCount == 0 || zhen.nFishCountEveryCircle <= 0)
            {
                yield break;
            }
            //从中心散开的圈
            CMD_S_FishSpecialTrace2 circleMsg = new CMD_S_FishSpecialTrace2();
            circleMsg.nCenterPX = zhen.nCenterPX;
            circleMsg.nCenterPY = zhen.nCenterPY;
            circleMsg.btFishKind = zhen.btFishKind;
            circleMsg.nSpead = zhen.nSpead;
            circleMsg.btTotalCircleCount = zhen.btTotalCircleCount;
            circleMsg.nFishCountEveryCircle = zhen.nFishCountEveryCircle;
            circleMsg.dwStartFishID = zhen.dwStartFishID;
            List<uint> fishIDList = new List<uint>();
            // Fish IDs are consecutive from dwStartFishID. For example, start 500 with 3 circles
            // of 8 fish gives 500 to 523.
            for (int i = 0; i < zhen.btTotalCircleCount * zhen.nFishCountEveryCircle; i++)
            {
                fishIDList.Add((uint)(zhen.dwStartFishID + i));
            }
            int depth = m_GameUIManager.GetYuZhenFishDepthByFishKind(zhen.btFishKind);
            // The coroutine is waited on, so LoadFishXml ends only after the ring fish are
            // created.
            yield return m_GameUIManager.StartCoroutine(m_GameUIManager.CreaterCircleFish_YuZhen(circleMsg, depth, fishIDList, ahead));
        }

        /// <summary>
        /// 切换场景的海浪期间每帧调用：提前生成几条旋转鱼阵的鱼（隐藏，不移动）
        /// </summary>
        public void CreateYuZhenFishAhead()
        {
            // Only the spinning formation is pre-created, and not when the formation was already
            // running on entry.
            if (!HasFishZhenData || FishZhenData.btZhenType != 1 || isReconnectInYuZhen)
            {
                return;
            }
            CreateRoundFish(CreateYuZhenFishCountPerFrame);
        }

        /// <summary>
        /// 场景切换结束：生成剩下的旋转鱼阵的鱼，显示并开始旋转
        /// </summary>
        public void CreateYuZhenFishRestAndStart()
        {
            if (!HasFishZhenData || FishZhenData.btZhenType != 1)
            {
                return;
            }
            // The flag is cleared even when entering mid-formation, so a repeated call does
            // nothing.
            HasFishZhenData = false;
            if (isReconnectInYuZhen)
            {
                return;
            }
            // int.MaxValue lifts the per-call limit, so every remaining fish is created now.
            CreateRoundFish(int.MaxValue);
            if (FishZhenRound == null)
            {
                return;
            }
            for (int i = 0; i < FishZhenRound.MyFishList.Count; i++)
            {
                if (FishZhenRound.MyFishList[i] != null)
                {
                    // Fish created ahead were kept unready; they are all made ready together just
                    // before rotation starts.
                    FishZhenRound.MyFishList[i].YuZhenReady();
                }
            }
            // Rotation time is sent in milliseconds (20000 becomes 20) and the speed in
            // hundredths.
            FishZhenRound.InitData(FishZhenData.nRotateTime / 1000f, FishZhenData.nRotateSpeed, FishZhenData.nSpead * 0.01f, Vector3.forward);
            // Releasing the root and resetting the counter lets the next formation build a new
            // root from index 0.
            FishZhenRound = null;
            FishZhenCreatedCount = 0;
        }

        /// <summary>
        /// 生成旋转鱼阵中还没生成的鱼，最多 maxCount 条
        /// </summary>
        private void CreateRoundFish(int maxCount)
        {
            CMD_S_FishZhen zhen = FishZhenData;
            // For example, 3 circles of 12 fish gives 36 fish in total.
            int totalCount = zhen.btTotalCircleCount * zhen.nFishCountEveryCircle;
            if (m_GameUIManager == null || zhen.nFishCountEveryCircle <= 0 || FishZhenCreatedCount >= totalCount)
            {
                return;
            }
            Vector3 centerPoint = ScreenPointToRealPoint(zhen.nCenterPX, zhen.nCenterPY);
            // The root is created on the first call at the formation centre under Parent_Fish.
            // Every fish of this formation is parented to it.
            if (FishZhenRound == null)
            {
                GameObject roundObj = new GameObject("RoundFish");
                roundObj.transform.parent = m_GameUIManager.Parent_Fish;
                roundObj.transform.localPosition = centerPoint;
                roundObj.transform.localScale = Vector3.one;
                FishZhenRound = roundObj.AddComponent<RoundFishControl_40000112>();
                FishZhenRound.InitDataOnly(zhen.nRotateTime / 1000f, zhen.nRotateSpeed, zhen.nSpead * 0.01f, Vector3.forward);
            }
            int depth = m_GameUIManager.GetYuZhenFishDepthByFishKind(zhen.btFishKind);
            // The slot count per circle sets the angular step. With 12 fish per circle, the step
            // is 30 degrees.
            float angle = 360f / zhen.nFishCountEveryCircle;
            for (int n = 0; n < maxCount && FishZhenCreatedCount < totalCount; n++)
            {
                // Ring i and slot j come from the running index. Index 14 with 12 per circle gives
                // ring 1, slot 2.
                int i = FishZhenCreatedCount / zhen.nFishCountEveryCircle;
                int j = FishZhenCreatedCount % zhen.nFishCountEveryCircle;
                FishZhenCreatedCount++;

                float degAngle = angle * j * Mathf.Deg2Rad;
                // The direction is negated, so slot 0 points to the left of the centre. Slot 2 at
                // 60 degrees points along (-0.5,-0.866).
                Vector3 direct = new Vector3(-Mathf.Cos(degAngle), -Mathf.Sin(degAngle), 0f);
                // Ring i sits (i+1) spacings out. With the default spacing of 80, ring 1 is 160
                // away, an offset of about (-80,-138.6) for slot 2.
                Vector3 fishPos = centerPoint + direct * FishZhenCircleSpace * (i + 1);
                List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint0 = new FishPoint();
                fishPoint0.MovePoint = fishPos;
                fishPoint0.MoveSpeed = zhen.nSpead * 0.01f;
                fishPointList.Add(fishPoint0);
                FishPoint fishPoint1 = new FishPoint();
                // The second point lies 10 units further outward, giving the fish its outward
                // facing.
                fishPoint1.MovePoint = fishPos + direct * 10f;
                fishPoint1.MoveSpeed = zhen.nSpead * 0.01f;
                fishPointList.Add(fishPoint1);

                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                // The counter was already incremented, hence the -1. Start 1000 at index 14 gives
                // ID 1014.
                fishData.dwFishID = (uint)(zhen.dwStartFishID + FishZhenCreatedCount - 1);
                fishData.btFishKind = zhen.btFishKind;
                fishData.nInitCount = 2;
                // Creation can return null; that fish is then skipped, but the counter still moves
                // on.
                GameObject fishObj = m_GameUIManager.CreateFish(fishData, fishPointList, depth, false, true, true);
                if (fishObj != null)
                {
                    Fish_40000112 fish = fishObj.GetComponent<Fish_40000112>();
                    // The fish is kept unready until CreateYuZhenFishRestAndStart makes the whole
                    // formation ready.
                    fish.YuZhenUnReady();
                    fish.collider.enabled = true;   //hit while the rings turn (InitMoveData, which turns the collider on, comes after)
                    // Parenting to the root makes the fish turn with it. MyFishList is the list
                    // that CreateYuZhenFishRestAndStart walks.
                    fishObj.transform.parent = FishZhenRound.transform;
                    FishZhenRound.MyFishList.Add(fish);
                }
            }
        }
        #endregion
    }
}
