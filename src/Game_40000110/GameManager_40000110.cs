/*
 * Server side of the fish table 40000110, as GameManager_40000108 (the shared fish protocol of
 * Game_Fish/FishProtocol.cs). NetWServer feeds it every game message (HandleData) and the seat
 * callbacks (Action_*). It keeps the table configuration and the own cannon state that
 * GameUIManager_40000110 reads, converts server screen points (1440x900, origin top left) to the
 * local space of Parent_FirstUI (centred), queues received fish traces and creates a few each
 * frame, and builds the fish formation after a scene change (LoadFishXml).
 * The formation itself comes from the server (CMD_S_FishZhen); no XML asset is read.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;

namespace Game_40000110
{
    public class GameManager_40000110 : GameBase
    {
        /// <summary>
        /// 收到但还没有生成的鱼
        /// </summary>
        public struct FishDataS
        {
            public CMD_S_FishTrace tempMsg;
            /// <summary>
            /// Holds the trace points already converted to Parent_FirstUI local space by
            /// GetFishPointList, so Update only has to hand them to CreateFish.
            /// </summary>
            public List<FishPoint> pointList;
        }

        /// <summary>
        /// 收到但还没有生成的一排鱼
        /// </summary>
        public struct SpecialFishDataS
        {
            public CMD_S_FishSpecialTrace1 tempMsg;
            public List<FishPoint> pointList;
        }

        //游戏配置
        public CMD_S_CONFIG_INFO ConfigData;
        /// <summary>
        /// Set only by OnGameConfig; OnUserShoot ignores every other player's shot until it is
        /// true, because the cannon lists in ConfigData are empty before then.
        /// </summary>
        public bool HasReceiveConfigData = false;
        //进入时分数是否足够射击
        public bool IsEnoughMoneyOnStart = true;
        /// <summary>
        /// Set to FishZhen by a scene-info message and to Jiesuan by a scene change.
        /// </summary>
        public GameState CurrentGameState = GameState.GameState_None;
        //自己的炮等级（配置列表的下标）
        public byte MyGunLevel = 0;
        //子弹ID
        public ushort BulletIDControl = 0;
        public float PaoDianLeftTime = 0f;

        //服务器屏幕的大小，本地坐标以屏幕中心为原点
        public float ResolutionWidth = 1440f;
        public float ResolutionHeigth = 900f;

        //鱼的数据队列
        public List<FishDataS> FishByteDataList = new List<FishDataS>();
        /// <summary>
        /// Like FishByteDataList, this is filled by HandleData and drained in arrival order by
        /// Update, but only one entry is taken per frame.
        /// </summary>
        public List<SpecialFishDataS> SpecailFishByteDataList = new List<SpecialFishDataS>();
        //每帧最多生成的鱼
        public int CreateFishCountPerFrame = 5;

        //鱼阵数据
        private CMD_S_FishZhen FishZhenData;
        /// <summary>
        /// Raised when a formation message arrives and lowered by a scene change or when
        /// LoadFishXml consumes the data, so each formation is built at most once.
        /// </summary>
        private bool HasFishZhenData = false;
        //鱼阵每圈的间距
        public float FishZhenCircleSpace = 80f;

        private static GameManager_40000110 myInstance;

        /// <summary>
        /// Looks the component up in the scene on first use and caches it; OnDestroy clears the
        /// cache so a later scene can find its own instance.
        /// </summary>
        public static GameManager_40000110 Instance
        {
            get
            {
                if (null == myInstance)
                {
                    myInstance = FindObjectOfType(typeof(GameManager_40000110)) as GameManager_40000110;
                }
                return myInstance;
            }
        }

        GameUIManager_40000110 m_GameUIManager
        {
            get { return GameUIManager_40000110.Instance; }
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
            // Takes up to CreateFishCountPerFrame traces from the front of the queue each frame,
            // in arrival order. With the default of 5, a burst of 12 traces is created over three
            // frames (5, 5, 2), which spreads the cost of instantiation. While the UI manager is
            // missing, the queues are kept and nothing is created.
            for (int i = 0; i < CreateFishCountPerFrame && FishByteDataList.Count > 0; i++)
            {
                FishDataS fishData = FishByteDataList[0];
                FishByteDataList.RemoveAt(0);
                m_GameUIManager.CreateFish(fishData.tempMsg, fishData.pointList, m_GameUIManager.GetFishDepthByFishKind(fishData.tempMsg.btFishKind), true, true);
            }
            // Only one row-of-fish message is created per frame, whatever CreateFishCountPerFrame
            // is.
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
        public override void HandleData(NetMessageHead headStruct, byte[] mainData)
        {
            // Messages with any other main ID, or any message that arrives while the UI manager
            // does not exist, are dropped rather than queued.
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
                        m_GameUIManager.StartCoroutine(m_GameUIManager.DownLoadBackgroundIMG(sceneInfo.btSceneIndex));
                    }
                    break;
                case FishMsgID.S_FishTrace:
                    {
                        // ReadHead returns the fixed header struct and puts the rest of the
                        // message, a packed array of trace points, into tail.
                        CMD_S_FishTrace fishTrace = FishMsgParse.ReadHead<CMD_S_FishTrace>(mainData, out tail);
                        List<FishPoint> pointList = GetFishPointList(tail);
                        // A trace with fewer than two points gives a fish nothing to move between,
                        // so it is never queued. The row trace below is queued whatever its point
                        // count.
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
                        SpecailFishByteDataList.Add(specialData);
                    }
                    break;
                case FishMsgID.S_FishSpecialTrace2:
                    {
                        CMD_S_FishSpecialTrace2 circleMsg = DataParse.BytesToStruct<CMD_S_FishSpecialTrace2>(mainData);
                        // Circle fish are not queued; the coroutine starts at once on the UI
                        // manager.
                        m_GameUIManager.StartCoroutine(m_GameUIManager.CreateCircleFish(circleMsg, m_GameUIManager.GetFishDepthByFishKind(circleMsg.btFishKind)));
                    }
                    break;
                case FishMsgID.S_HitFish:
                    {
                        CMD_S_HitFish hitFish = FishMsgParse.ReadHead<CMD_S_HitFish>(mainData, out tail);
                        // The tail after the header is read as a list of HitSubFishItem structs,
                        // one per sub-fish in the hit.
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
                        //本游戏的 ChangeSence 不设置状态
                        CurrentGameState = GameState.GameState_Jiesuan;
                        // Dropping the flag here means LoadFishXml waits for a formation sent
                        // after this scene change instead of building one from the previous
                        // scene's data.
                        HasFishZhenData = false;
                        m_GameUIManager.StartCoroutine(m_GameUIManager.ChangeSence(changeScene.btSceneIndex));
                    }
                    break;
                case FishMsgID.S_FishZhen:
                    // The formation is only stored here. LoadFishXml builds it later, once the
                    // scene change has finished.
                    FishZhenData = DataParse.BytesToStruct<CMD_S_FishZhen>(mainData);
                    HasFishZhenData = true;
                    break;
                case FishMsgID.S_PowerChanged:
                    {
                        CMD_S_PowerChanged powerMsg = DataParse.BytesToStruct<CMD_S_PowerChanged>(mainData);
                        // Seats outside 0 to 5 map to -1 and the message is ignored.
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

        private void OnGameConfig(CMD_S_CONFIG_INFO config)
        {
            ConfigData = config;
            HasReceiveConfigData = true;
            MyGunLevel = 0;
            // Before the own seat is known, the money comes from MyUserInfo. For example, with
            // iClientLessMoneyTip 100 and 80 in hand, IsEnoughMoneyOnStart becomes false.
            int myMoney = m_GameUIManager.MyPlayerGroup != null ? m_GameUIManager.MyPlayerGroup.UserInfo.iMoney : MyUserInfo.iMoney;
            IsEnoughMoneyOnStart = myMoney >= ConfigData.iClientLessMoneyTip;
            //配置到达前显示的座位没有炮，重新显示
            for (int i = 0; i < m_GameUIManager.PlayerGroups.Length; i++)
            {
                UIPlayerGroup_40000110 playerGroup = m_GameUIManager.PlayerGroups[i];
                if (playerGroup.gameObject.activeSelf && playerGroup.UserInfo != null)
                {
                    playerGroup.ShowUserInfo(playerGroup.UserInfo, playerGroup == m_GameUIManager.MyPlayerGroup);
                }
            }
            if (m_GameUIManager.MyPlayerGroup != null)
            {
                m_GameUIManager.MyPlayerGroup.ChangeGunLevel(ConfigData.nCannonLevelValList[MyGunLevel], ConfigData.nCannonShowNumList[MyGunLevel] == 2);
            }
            //有了配置才允许射击（GameUIManager.IsPlayShotGun 的开关）
            m_GameUIManager.IsCanShoop = true;
            // The loading screen is hidden only after the configuration has been stored and
            // applied to the seats.
            GameBase_HideGameLoadingScene();
        }

        private void OnUserShoot(CMD_S_UserShoot shootMsg)
        {
            bool isRobot = shootMsg.btIsRobot == 1;
            //自己的子弹在本地已经发射
            if (!isRobot && shootMsg.wChairID == MyUserInfo.iDeskStation)
            {
                return;
            }
            int direction = GetFishPlayerDirection(shootMsg.wChairID);
            // The cannon index is checked against nCannonLevelValSize before it indexes either
            // cannon list, so a bad index cannot read past the configured levels.
            if (direction < 0 || !HasReceiveConfigData || shootMsg.byCannonLevelIndex >= ConfigData.nCannonLevelValSize)
            {
                return;
            }
            UIPlayerGroup_40000110 playerGroup = m_GameUIManager.PlayerGroups[direction];
            if (!playerGroup.gameObject.activeSelf)
            {
                return;
            }
            if (isRobot)
            {
                // The helper chair is stored on the seat before ShotGun runs, and only for robot
                // shots.
                playerGroup.HelJiQiRen_ID = shootMsg.wHelperChairID;
            }
            // The bullet ID keeps its low 16 bits. The angle is sent in tenths of a degree, so 455
            // becomes 45.5.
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
            Fish_40000110 lockFish = null;
            if (lockMsg.btLock == 1)
            {
                // List.Find returns null when no live fish has that ID, so a lock on a fish that
                // is already gone behaves like an unlock.
                lockFish = m_GameUIManager.FishList.Find((item) => { return item != null && item.FishData.dwFishID == lockMsg.dwFishID; });
            }
            // When btLock is not 1, null is passed, which clears the seat's lock.
            m_GameUIManager.PlayerGroups[direction].SetLockFish(lockFish);
        }

        /// <summary>
        /// 服务器路径点转换为本地路径
        /// </summary>
        private List<FishPoint> GetFishPointList(byte[] pointBytes)
        {
            List<FishPoint> pointList = new List<FishPoint>();
            // An empty tail gives an empty list, which the trace case then drops.
            List<tagFishTracePoint> tracePoints = DataParse.ByteListToStructList<tagFishTracePoint>(pointBytes);
            for (int i = 0; i < tracePoints.Count; i++)
            {
                FishPoint fishPoint = new FishPoint();
                fishPoint.MovePoint = ScreenPointToRealPoint(tracePoints[i].nPointX, tracePoints[i].nPointY);
                // Speed and stop time come in hundredths. A point with nSpeed 250 and nStopTime
                // 150 moves at 2.5 and stops for 1.5.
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
            // UserInfos is written only for stations inside its bounds; the seat UI below has its
            // own 0 to 5 check.
            if (userInfo.iDeskStation >= 0 && userInfo.iDeskStation < UserInfos.Length)
            {
                UserInfos[userInfo.iDeskStation] = userInfo;
            }
            int direction = GetFishPlayerDirection(userInfo.iDeskStation);
            if (direction < 0 || m_GameUIManager == null)
            {
                return;
            }
            // The own seat is recognised by user ID, not by station.
            bool isMy = userInfo.uiUserID == CommonBase._MyUserInfo.uiUserID;
            UIPlayerGroup_40000110 playerGroup = m_GameUIManager.PlayerGroups[direction];
            playerGroup.gameObject.SetActive(true);
            playerGroup.ShowUserInfo(userInfo, isMy);
            if (isMy)
            {
                // MyPlayerGroup is assigned before the input and marquee setup calls and before
                // the game requests are sent.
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
                // The slot is cleared only when the station indexes UserInfos.
                UserInfos[userInfo.iDeskStation] = null;
            }
            int direction = GetFishPlayerDirection(userInfo.iDeskStation);
            if (direction < 0 || m_GameUIManager == null)
            {
                return;
            }
            UIPlayerGroup_40000110 playerGroup = m_GameUIManager.PlayerGroups[direction];
            // Any lock the leaving player held is released before the seat is hidden.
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
            UIPlayerGroup_40000110 playerGroup = m_GameUIManager.PlayerGroups[direction];
            // Only the money is copied, and only when the seat still shows the same user ID, so an
            // update for a player who has just left does not reach a reused seat.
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
            // Every active seat showing that user ID is refreshed and starts its own level-up
            // coroutine.
            for (int i = 0; i < m_GameUIManager.PlayerGroups.Length; i++)
            {
                UIPlayerGroup_40000110 playerGroup = m_GameUIManager.PlayerGroups[i];
                if (playerGroup.gameObject.activeSelf && playerGroup.UserInfo != null && playerGroup.UserInfo.uiUserID == updateLevelMsg.iUserID)
                {
                    playerGroup.UpDateUserInfo();
                    playerGroup.StartCoroutine(playerGroup.UpdateExpLevel(updateLevelMsg));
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
            // The quit is passed as the message box's callback instead of being called at once.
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
            // Chair IDs 0 to 5 are used directly as seat indexes, and any other value gives -1.
            // Callers check for -1 before they index PlayerGroups.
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
            // The origin moves to the centre and the Y axis is flipped. With the 1440x900
            // defaults, (0, 0) becomes (-720, 450), (720, 450) becomes (0, 0), and (1440, 900)
            // becomes (720, -450).
            float realX = x - ResolutionWidth / 2.0f;
            float realY = ResolutionHeigth / 2.0f - y;
            if (isLimit)
            {
                // Clamping keeps the point on the visible area. An input x of 1600 gives 880,
                // which is clamped to 720.
                realX = Mathf.Clamp(realX, -ResolutionWidth / 2.0f, ResolutionWidth / 2.0f);
                realY = Mathf.Clamp(realY, -ResolutionHeigth / 2.0f, ResolutionHeigth / 2.0f);
            }
            return new Vector3(realX, realY, z);
        }

        /// <summary>
        /// 鼠标位置（像素）转换为 Parent_FirstUI 下的本地坐标（界面按高度缩放）
        /// </summary>
        public Vector3 ScreenPointToRealPoint2(float mouseX, float mouseY, float z = 0f)
        {
            // The UI is scaled by height only, and y is not flipped, so the input y must already
            // count upward. On a 1920x1080 screen the scale is 900/1080 ≈ 0.833, so (960, 540)
            // maps to (0, 0) and (1920, 540) to (800, 0).
            float scale = ResolutionHeigth / Screen.height;
            return new Vector3((mouseX - Screen.width / 2.0f) * scale, (mouseY - Screen.height / 2.0f) * scale, z);
        }

        /// <summary>
        /// 本地坐标转换为服务器屏幕坐标
        /// </summary>
        public void RealPointToScreenPoint(ref float x, ref float y)
        {
            // This is the exact inverse of ScreenPointToRealPoint without clamping: local (0, 0)
            // gives back (720, 450).
            x = x + ResolutionWidth / 2.0f;
            y = ResolutionHeigth / 2.0f - y;
        }
        #endregion

        #region 鱼阵
        /// <summary>
        /// 场景切换结束后生成鱼阵（等待服务器的鱼阵数据，最多 3 秒）
        /// </summary>
        public IEnumerator LoadFishXml()
        {
            float waitTime = 0f;
            // Elapsed frame time is added up each frame, so the wait ends when the data arrives or
            // after about 3 seconds, whichever comes first.
            while (!HasFishZhenData && waitTime < 3f)
            {
                waitTime += Time.deltaTime;
                yield return null;
            }
            if (!HasFishZhenData || m_GameUIManager == null)
            {
                yield break;
            }
            // The flag is cleared first so the same formation data is not consumed twice.
            HasFishZhenData = false;
            CMD_S_FishZhen zhen = FishZhenData;
            // A formation with no rings or no fish per ring creates nothing.
            if (zhen.btTotalCircleCount == 0 || zhen.nFishCountEveryCircle <= 0)
            {
                yield break;
            }
            int depth = m_GameUIManager.GetYuZhenFishDepthByFishKind(zhen.btFishKind);
            if (zhen.btZhenType == 0)
            {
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
                // The IDs are consecutive from dwStartFishID. With start 1000, 3 rings and 8 fish
                // per ring, the IDs run from 1000 to 1023.
                for (int i = 0; i < zhen.btTotalCircleCount * zhen.nFishCountEveryCircle; i++)
                {
                    fishIDList.Add((uint)(zhen.dwStartFishID + i));
                }
                // Yielding on the nested coroutine keeps LoadFishXml running until every circle
                // fish has been created.
                yield return m_GameUIManager.StartCoroutine(m_GameUIManager.CreaterCircleFish_YuZhen(circleMsg, depth, fishIDList));
            }
            else
            {
                //围绕中心旋转的圈
                Vector3 centerPoint = ScreenPointToRealPoint(zhen.nCenterPX, zhen.nCenterPY);
                // Every fish is parented to this object, so RoundFishControl can turn the whole
                // formation about its position, which is the formation centre.
                GameObject roundObj = new GameObject("RoundFish");
                roundObj.transform.parent = m_GameUIManager.Parent_Fish;
                roundObj.transform.localPosition = centerPoint;
                roundObj.transform.localScale = Vector3.one;
                RoundFishControl_40000110 roundControl = roundObj.AddComponent<RoundFishControl_40000110>();
                // For 12 fish per ring, the step is 30 degrees.
                float angle = 360f / zhen.nFishCountEveryCircle;
                for (int i = 0; i < zhen.btTotalCircleCount; i++)
                {
                    for (int j = 0; j < zhen.nFishCountEveryCircle; j++)
                    {
                        float degAngle = angle * j * Mathf.Deg2Rad;
                        // The unit direction is negated. At j = 3 with a 30 degree step the angle
                        // is 90 degrees, so the direction is (0, -1). With a ring spacing of 80,
                        // ring i = 1 places that fish 160 units below the centre.
                        Vector3 direct = new Vector3(-Mathf.Cos(degAngle), -Mathf.Sin(degAngle), 0f);
                        Vector3 fishPos = centerPoint + direct * FishZhenCircleSpace * (i + 1);
                        List<FishPoint> fishPointList = new List<FishPoint>();
                        FishPoint fishPoint0 = new FishPoint();
                        fishPoint0.MovePoint = fishPos;
                        fishPoint0.MoveSpeed = zhen.nSpead * 0.01f;
                        fishPointList.Add(fishPoint0);
                        FishPoint fishPoint1 = new FishPoint();
                        // The second point is 10 units further out along the same direction. It
                        // only gives the fish a two-point path pointing away from the centre,
                        // which matches nInitCount 2.
                        fishPoint1.MovePoint = fishPos + direct * 10f;
                        fishPoint1.MoveSpeed = zhen.nSpead * 0.01f;
                        fishPointList.Add(fishPoint1);

                        CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                        // This uses the same numbering as the type 0 formation. With start 1000
                        // and 8 fish per ring, ring i = 1, fish j = 2 gets ID 1010.
                        fishData.dwFishID = (uint)(zhen.dwStartFishID + i * zhen.nFishCountEveryCircle + j);
                        fishData.btFishKind = zhen.btFishKind;
                        fishData.nInitCount = 2;
                        GameObject fishObj = m_GameUIManager.CreateFish(fishData, fishPointList, depth, false, true);
                        if (fishObj != null)
                        {
                            fishObj.transform.parent = roundObj.transform;
                            fishObj.collider.enabled = true;   //hit while the rings turn (InitMoveData, which turns the collider on, comes after)
                            roundControl.MyFishList.Add(fishObj.GetComponent<Fish_40000110>());
                        }
                    }
                    // One ring is created per frame, which spreads the instantiation over
                    // btTotalCircleCount frames.
                    yield return null;
                }
                // Rotation starts only after every ring exists. nRotateTime is in milliseconds, so
                // 5000 gives 5 seconds, and the axis is the local forward (Z) axis.
                roundControl.InitData(zhen.nRotateTime / 1000f, zhen.nRotateSpeed, zhen.nSpead * 0.01f, Vector3.forward);
            }
        }
        #endregion
    }
}
