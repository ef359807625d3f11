// Server stand-in: the table logic of the fish games (main ID 180), one class for all of them; FishGames gives the per-game table.
//
// The exchange (sub IDs in Game_Fish.FishMsgID, layouts in Game_40000108/FishProtocol_40000108.cs, which the three
// fish protocol files share): a seated client asks for the scene with (180,1) and gets the configuration, the scene
// and the live fish; from the first sit on the table sends fish traces (kinds, multiples, paths across the logical
// 1440x900 screen, origin top left, y down; speeds in hundredths of a world unit a second, a world unit being half the
// screen height as under the client's UI root (Fish_40000112 multiplies by ResolutionHeightHalf, Fish_40000108 moves
// in world space); stop times in hundredths of a second), now and then a line of fish, and every SceneSeconds a scene change followed by a formation.
// A shot costs the cannon value of its level (taken from the account) and is shown to the other seats; a hit of a
// shot on a live fish adds the cannon value to the fish, and once the fish has taken its multiple times the cannon
// value of the hitting shot it is caught: CMD_S_HitFish to every seat, multiple x cannon value to the account.
// Collector kinds are paid when the shooter's client names the fish near them (0x1000000D): a second hit of kind
// 99 with those fish as HitSubFishItem. Settlement answers what the seat won since it sat and the fish it caught.
using System;
using System.Collections.Generic;
using System.Threading;
using Game_Fish;
using Game_40000108;

namespace GameServer
{
    /// <summary>
    /// The fish table of one desk (TableGames.Modules). Wallets change in the account only: the clients move the
    /// money labels themselves (a shot takes the cannon value, a CMD_S_HitFish adds its score), so no USERPOINT
    /// (a delta the clients would count twice); the room gets the account's money when the player stands up.
    /// </summary>
    public partial class FishTable : ITableGame
    {
        /// <summary>Sub IDs the fish games send C->S on main 180.</summary>
        static class ClientMsgID
        {
            public const int C_UserShoot = 0x10000001;
            public const int C_HitFish = 0x10000002;
            public const int C_Settlement = 0x10000003;
            public const int C_RefreshScore = 0x10000005;
            public const int C_LockFish = 0x10000009;
            public const int C_PartBombKilledList = 0x1000000D;
            public const int C_LiKuiEatFishHit = 0x1000000F;
            public const int C_RobotHitFishFromUser = 0x10000014;
            public const int C_CannonChanged = 0x10000032;
        }

        public const float ScreenWidth = 1440f;
        public const float ScreenHeight = 900f;
        public const int ResultKind = 99;       //kind of the second hit of a collector (never a live fish)
        const uint GameMain = 180;               //MDM_GR_GAME: C->S logic main ID and S->C game messages
        const uint SceneRequest = 1;             //(180,1) sent by the game manager on its own sit

        // Timing (seconds); the tests' 30 s after login see fish at once.
        public static float TraceSeconds = 0.8f;       //an ordinary trace (or two) this often
        public static float LineSeconds = 20f;         //a line of fish this often
        public static float SceneSeconds = 150f;       //scene change this often
        public static float SceneWaveSeconds = 8f;     //no ordinary traces while the wave runs and the formation starts
        public static float BombWaitSeconds = 5f;      //a collector is paid alone when its list does not come
        const int FirstFishCount = 6;                  //traces sent at once when the first player sits
        const float FirstFishSpeed = 80f;              //... slowly (screen units a second), already on the screen
        const float WorldUnit = ScreenHeight / 2;      //screen units in a world unit (speeds are in world units)
        const int BulletsKept = 200;                   //unanswered shots remembered per seat

        class LiveFish
        {
            public uint ID;
            public byte Kind, Group1, Group2;
            public int Multiple;
            public DateTime Born, Expires;
            public List<tagFishTracePoint> Points;  //null for line / formation fish (not resent to a late comer)
            public int HitValue;                    //cannon value taken so far
            public int BombChair = -1;              //a caught collector waits for the shooter's list
            public byte BombLevel;
            public DateTime BombDeadline;
        }

        class Seat
        {
            public bool Used, Ready;
            public int StartMoney;
            public byte CannonType;
            public readonly Dictionary<uint, byte> Bullets = new Dictionary<uint, byte>();   //bullet id -> cannon level index
            public readonly Queue<uint> BulletOrder = new Queue<uint>();
            public readonly uint[] Counts = new uint[32];
        }

        public readonly FishGameDef Game;
        TableDesk desk;
        object sync = new object();
        Seat[] seats;
        readonly Dictionary<uint, LiveFish> fish = new Dictionary<uint, LiveFish>();
        readonly Random rnd = TableRandom.New();             //paths and kinds (GAMESERVER_SEED fixes the first fish's paths)
        readonly Random formationRnd = TableRandom.New();    //the scene changes' formations (GAMESERVER_SEED fixes them)
        int[] cannonValues;
        Timer timer;
        uint nextFishID = 1;
        int sceneIndex;
        bool inFormation;
        DateTime nextTrace, nextLine, nextScene, waveEnd;

        public FishTable(uint gameID)
        {
            Game = FishGames.Table[gameID];
        }

        public void Start(TableDesk desk)
        {
            this.desk = desk;
            sync = desk.Lock;
            seats = new Seat[Math.Min(Game.Seats, desk.Seats.Length)];
            for (int i = 0; i < seats.Length; i++)
            {
                seats[i] = new Seat();
            }
            //cannon values: the room's base point times these steps
            int basePoint = Math.Max(1, desk.Room.Def.BasePoint);
            int[] steps = { 1, 2, 3, 5, 8, 10, 20, 30, 50, 100 };
            cannonValues = new int[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                cannonValues[i] = steps[i] * basePoint;
            }
        }

        #region seats
        public void UserSit(WUser user)
        {
            UserSit(user.Station);
        }

        public void UserUp(WUser user)
        {
            UserLeft(user.Station);
            //the money the room and the hall show: the account's (absolute, so nothing counts twice)
            desk.W.FlashUser(user.UserID);
        }

        public void HandleMessage(WUser user, NetMessageHead head, byte[] body)
        {
            HandleMessage(user.Station, head.dwMainID, head.dwAssistantID, body);
        }

        /// <summary>A user took the chair: fish start swimming with the first one.</summary>
        void UserSit(int chair)
        {
            lock (sync)
            {
                if (chair < 0 || chair >= seats.Length)
                {
                    return;
                }
                Seat s = seats[chair];
                bool first = !AnyUsed();
                s.Used = true;
                s.Ready = false;
                s.StartMoney = MoneyOf(chair);
                s.CannonType = 0;
                s.Bullets.Clear();
                s.BulletOrder.Clear();
                Array.Clear(s.Counts, 0, s.Counts.Length);
                if (first)
                {
                    StartSwimming();
                }
            }
        }

        /// <summary>The user left the chair; the last one out stops the fish.</summary>
        void UserLeft(int chair)
        {
            lock (sync)
            {
                if (chair < 0 || chair >= seats.Length)
                {
                    return;
                }
                CompetitionLeft(chair);
                seats[chair].Used = false;
                seats[chair].Ready = false;
                foreach (LiveFish f in fish.Values)
                {
                    if (f.BombChair == chair)
                    {
                        f.BombChair = -1;
                    }
                }
                if (!AnyUsed())
                {
                    StopSwimming();
                }
            }
        }

        bool AnyUsed()
        {
            foreach (Seat s in seats)
            {
                if (s.Used)
                {
                    return true;
                }
            }
            return false;
        }

        void StartSwimming()
        {
            fish.Clear();
            DateTime now = DateTime.UtcNow;
            inFormation = false;
            nextTrace = now;
            nextLine = now.AddSeconds(LineSeconds);
            nextScene = now.AddSeconds(SceneSeconds);
            waveEnd = now;
            //the first fish: one of each of the smallest kinds, already on the screen, slowly to the right edge
            for (int i = 1; i <= FirstFishCount; i++)
            {
                NewTrace(now, Game.FirstKinds != null ? Game.FirstKinds[i - 1] : (byte)i);
            }
            CompetitionReset(now);
            if (timer == null)
            {
                timer = new Timer(Tick, null, 100, 100);
            }
        }

        void StopSwimming()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            fish.Clear();
        }
        #endregion

        #region messages
        /// <summary>A game message (main 180) from the user on that chair.</summary>
        void HandleMessage(int chair, uint mainID, uint assistantID, byte[] body)
        {
            if (mainID != GameMain || chair < 0 || chair >= seats.Length)
            {
                return;
            }
            body = body ?? new byte[0];
            lock (sync)
            {
                if (!seats[chair].Used)
                {
                    return;
                }
                switch ((int)assistantID)
                {
                    case (int)SceneRequest:
                        SendScene(chair);
                        break;
                    case ClientMsgID.C_UserShoot:
                        OnShoot(chair, DataParse.BytesToStruct<CMD_C_UserShoot>(Fit<CMD_C_UserShoot>(body)));
                        break;
                    case ClientMsgID.C_HitFish:
                        {
                            CMD_C_HitFish hit = DataParse.BytesToStruct<CMD_C_HitFish>(Fit<CMD_C_HitFish>(body));
                            OnHit(chair, hit.dwBulletID, hit.dwFishID, hit.nCaptureNetX, hit.nCaptureNetY);
                        }
                        break;
                    case ClientMsgID.C_RobotHitFishFromUser:
                        //no robots sit at the stand-in's tables, so no client reports for one
                        break;
                    case ClientMsgID.C_Settlement:
                        OnSettlement(chair);
                        break;
                    case ClientMsgID.C_RefreshScore:
                        desk.W.FlashUser(desk.Seats[chair].UserID);
                        SendRefreshScore(chair);
                        break;
                    case ClientMsgID.C_LockFish:
                        OnLock(chair, DataParse.BytesToStruct<CMD_C_LockFish>(Fit<CMD_C_LockFish>(body)));
                        break;
                    case ClientMsgID.C_PartBombKilledList:
                        OnBombList(chair, body);
                        break;
                    case ClientMsgID.C_LiKuiEatFishHit:
                        OnEat(DataParse.BytesToStruct<Game_40000112.CMD_C_LIKUI_EATFISH_HIT>(Fit<Game_40000112.CMD_C_LIKUI_EATFISH_HIT>(body)));
                        break;
                    case ClientMsgID.C_CannonChanged:
                        if (body.Length >= 2)
                        {
                            seats[chair].CannonType = body[1];
                            CannonChanged(chair);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        static byte[] Fit<T>(byte[] body)
        {
            int n = DataParse.GetStructLength<T>();
            if (body.Length >= n)
            {
                return body;
            }
            byte[] b = new byte[n];
            Array.Copy(body, b, body.Length);
            return b;
        }

        void SendScene(int chair)
        {
            Seat s = seats[chair];
            Send(chair, FishMsgID.S_GameConfig, Config());
            CMD_S_SceneInfo scene = new CMD_S_SceneInfo();
            scene.btSceneIndex = (byte)sceneIndex;
            scene.btGameState = (byte)(inFormation ? 1 : 0);
            Send(chair, FishMsgID.S_SceneInfo, scene);
            if (Game.LiKuiKind != 0)
            {
                Game_40000112.CMD_S_LIKUI_EATFISH_CONFIG eat = new Game_40000112.CMD_S_LIKUI_EATFISH_CONFIG();
                eat.btEatFishKindMin = Game.EatKindMin;
                eat.btEatFishKindMax = Game.EatKindMax;
                Send(chair, FishMsgID.S_LiKuiEatConfig, eat);
            }
            SendCompetitionScene(chair);
            SendPaoDian(chair);                                             //FishTable_40000100.cs
            s.Ready = true;
            //the fish already swimming, from where they are now
            DateTime now = DateTime.UtcNow;
            foreach (LiveFish f in fish.Values)
            {
                if (f.Points == null || f.BombChair >= 0)
                {
                    continue;
                }
                List<tagFishTracePoint> rest = RemainingPath(f, now);
                if (rest.Count >= 2)
                {
                    SendTo(chair, FishMsgID.S_FishTrace, TraceBytes(f, rest));
                }
            }
        }

        CMD_S_CONFIG_INFO Config()
        {
            CMD_S_CONFIG_INFO c = new CMD_S_CONFIG_INFO();
            c.nCannonLevelValSize = cannonValues.Length;
            c.nCannonLevelValList = new int[10];
            c.nCannonShowNumList = new int[10];
            for (int i = 0; i < cannonValues.Length; i++)
            {
                c.nCannonLevelValList[i] = cannonValues[i];
                c.nCannonShowNumList[i] = i < cannonValues.Length / 2 ? 2 : 3;
            }
            c.nBulletCountInSereen = Game.BulletsOnScreen;
            c.iClientNotOperateTipTimes = 180;
            c.iClientExitTimes = 30;
            c.iClientLessMoneyTip = cannonValues[0];
            c.iTipBaoJiMoney = 100000000;
            c.btFixTimes = FixSeconds;
            c.fishTypeBaseMul = new tagFishBaseCfgItem[40];
            for (int k = 1; k <= c.fishTypeBaseMul.Length; k++)
            {
                tagFishBaseCfgItem item = new tagFishBaseCfgItem();
                item.btFishKind = (byte)k;
                item.nBaseMultiple = Game.MultipleOf((byte)k);
                item.nFishWidth = FishWidth((byte)k);
                c.fishTypeBaseMul[k - 1] = item;
            }
            return c;
        }

        void OnShoot(int chair, CMD_C_UserShoot shoot)
        {
            if (shoot.byCannonLevelIndex >= cannonValues.Length)
            {
                return;
            }
            int cost = ShotCost(chair, shoot.byCannonLevelIndex, shoot.btCurCannonType);
            if (MoneyOf(chair) < cost)
            {
                return;
            }
            AddMoney(chair, -cost);
            Seat s = seats[chair];
            if (!s.Bullets.ContainsKey(shoot.dwBulletID))
            {
                s.BulletOrder.Enqueue(shoot.dwBulletID);
            }
            s.Bullets[shoot.dwBulletID] = shoot.byCannonLevelIndex;
            while (s.BulletOrder.Count > BulletsKept)
            {
                s.Bullets.Remove(s.BulletOrder.Dequeue());
            }
            CMD_S_UserShoot msg = new CMD_S_UserShoot();
            msg.wChairID = (ushort)chair;
            msg.byCannonLevelIndex = shoot.byCannonLevelIndex;
            msg.dwBulletID = shoot.dwBulletID;
            msg.fAngle = shoot.fAngle;
            msg.btCurCannonType = s.CannonType;
            SendOthers(chair, FishMsgID.S_UserShoot, DataParse.StructToBytes(msg));
        }

        void OnHit(int chair, uint bulletID, uint fishID, short netX, short netY)
        {
            Seat s = seats[chair];
            byte level;
            if (!s.Bullets.TryGetValue(bulletID, out level))
            {
                return;     //a shot the server never took (or one already spent)
            }
            s.Bullets.Remove(bulletID);
            LiveFish f;
            if (!fish.TryGetValue(fishID, out f) || f.BombChair >= 0)
            {
                return;     //the fish is gone: the shot is spent
            }
            int cost = cannonValues[level];
            f.HitValue += cost;
            if (f.HitValue < f.Multiple * cost)
            {
                return;
            }
            if (HitSpecial(chair, f, level, netX, netY))
            {
                return;
            }
            if (Game.Is(Game.BombKinds, f.Kind))
            {
                //the shooter's client answers with the fish near it; until then the collector stays
                f.BombChair = chair;
                f.BombLevel = level;
                f.BombDeadline = DateTime.UtcNow.AddSeconds(BombWaitSeconds);
                SendHit(chair, f.ID, f.Kind, 0, level, netX, netY, f.Group1, null);
                return;
            }
            fish.Remove(f.ID);
            int score = f.Multiple * cost;
            CountCatch(s, f.Kind);
            if ((f.Kind == Game.KillKindKind || Game.Is(Game.MoreKillKindKinds, f.Kind)) && f.Group1 != 0)
            {
                //every live fish of the part kind dies with it (the clients kill them by kind)
                List<uint> dead = new List<uint>();
                foreach (LiveFish other in fish.Values)
                {
                    if (other.Kind == f.Group1 && other.BombChair < 0)
                    {
                        dead.Add(other.ID);
                        score += other.Multiple * cost;
                        CountCatch(s, other.Kind);
                    }
                }
                foreach (uint id in dead)
                {
                    fish.Remove(id);
                }
            }
            List<HitSubFishItem> subs = KillAll(s, f, cost, ref score);    //FishTable_40000100.cs
            PayCatch(chair, score);
            SendHit(chair, f.ID, f.Kind, score, level, netX, netY, f.Group1, subs);
            AfterCatch(f, netX, netY);                                      //FishTable_40000100.cs: freeze, rings
        }

        void OnBombList(int chair, byte[] body)
        {
            byte[] tail;
            CMD_C_PartBombKilledList head = FishMsgParse.ReadHead<CMD_C_PartBombKilledList>(body, out tail);
            LiveFish bomb;
            if (!fish.TryGetValue(head.dwBombFishID, out bomb) || bomb.BombChair != chair)
            {
                return;     //every client that sees the collector sends a list: only the shooter's counts
            }
            List<uint> ids = new List<uint>();
            for (int i = 0; i < head.nListCount && (i + 1) * 4 <= tail.Length; i++)
            {
                ids.Add(BitConverter.ToUInt32(tail, i * 4));
            }
            PayBomb(bomb, ids);
        }

        void PayBomb(LiveFish bomb, List<uint> ids)
        {
            int chair = bomb.BombChair;
            Seat s = seats[chair];
            int cost = cannonValues[bomb.BombLevel];
            fish.Remove(bomb.ID);
            CountCatch(s, bomb.Kind);
            int score = bomb.Multiple * cost;
            List<HitSubFishItem> subs = new List<HitSubFishItem>();
            foreach (uint id in ids)
            {
                LiveFish f;
                if (!fish.TryGetValue(id, out f) || f.BombChair >= 0 || Game.Is(Game.BombKinds, f.Kind))
                {
                    continue;
                }
                fish.Remove(id);
                CountCatch(s, f.Kind);
                HitSubFishItem item = new HitSubFishItem();
                item.dwFishID = id;
                item.iFishScore = f.Multiple * cost;
                score += item.iFishScore;
                subs.Add(item);
            }
            PayCatch(chair, score);
            SendHit(chair, bomb.ID, ResultKind, score, bomb.BombLevel, 0, 0, bomb.Kind, subs);
        }

        void SendHit(int chair, uint fishID, int kind, int score, byte level, short netX, short netY, byte group1, List<HitSubFishItem> subs)
        {
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": seat " + chair + " hits fish " + fishID + " kind " + kind + " score " + score);
            CMD_S_HitFish hit = new CMD_S_HitFish();
            hit.wChairID = (ushort)chair;
            hit.dwFishID = fishID;
            hit.btFishKind = (byte)kind;
            hit.iFishScore = score;
            hit.byCannonLevelIndex = level;
            hit.nCaptureNetX = netX;
            hit.nCaptureNetY = netY;
            hit.FishKindGroup1 = group1;
            hit.btPropMark = CatchGunStatus(chair, kind, score);
            hit.nSubFishCount = (short)(subs == null ? 0 : subs.Count);
            List<byte> bytes = new List<byte>(DataParse.StructToBytes(hit));
            if (subs != null)
            {
                foreach (HitSubFishItem item in subs)
                {
                    bytes.AddRange(DataParse.StructToBytes(item));
                }
            }
            SendAll(FishMsgID.S_HitFish, bytes.ToArray());
        }

        void CountCatch(Seat s, byte kind)
        {
            if (kind >= 1 && kind <= s.Counts.Length)
            {
                s.Counts[kind - 1]++;
            }
        }

        void OnLock(int chair, CMD_C_LockFish lockMsg)
        {
            CMD_S_LockFish msg = new CMD_S_LockFish();
            msg.wChairID = (ushort)chair;
            msg.btLock = lockMsg.btLock;
            msg.dwFishID = lockMsg.dwFishID;
            SendOthers(chair, FishMsgID.S_LockFish, DataParse.StructToBytes(msg));
        }

        void OnSettlement(int chair)
        {
            Seat s = seats[chair];
            CMD_S_Settlement msg = new CMD_S_Settlement();
            int money = MoneyOf(chair);
            msg.iWinMoney = money - s.StartMoney;
            msg.iTotalMoney = money;
            msg.dwFishCounts = (uint[])s.Counts.Clone();
            Send(chair, FishMsgID.S_Settlement, msg);
        }

        void OnEat(Game_40000112.CMD_C_LIKUI_EATFISH_HIT eat)
        {
            LiveFish liKui, eaten;
            if (Game.LiKuiKind == 0 || !fish.TryGetValue(eat.dwLiKuiFishID, out liKui) || liKui.Kind != Game.LiKuiKind
                || !fish.TryGetValue(eat.dwHitFishID, out eaten) || eaten.BombChair >= 0
                || eaten.Kind < Game.EatKindMin || eaten.Kind > Game.EatKindMax)
            {
                return;     //every client that sees it asks: the first ask eats, the others find the fish gone
            }
            fish.Remove(eaten.ID);
            liKui.Multiple = Math.Min(liKui.Multiple + eaten.Multiple, 999);
            Game_40000112.CMD_S_LIKUI_EATFISH_BROADCAST msg = new Game_40000112.CMD_S_LIKUI_EATFISH_BROADCAST();
            msg.dwLiKuiFishID = liKui.ID;
            msg.dwEatFishID = eaten.ID;
            msg.iLiKuiBaseMul = liKui.Multiple;
            SendAll(FishMsgID.S_LiKuiEatBroadcast, DataParse.StructToBytes(msg));
        }
        #endregion

        #region fish over time
        void Tick(object state)
        {
            try
            {
                lock (sync)
                {
                    if (timer == null)
                    {
                        return;
                    }
                    DateTime now = DateTime.UtcNow;
                    List<uint> gone = new List<uint>();
                    List<LiveFish> bombs = new List<LiveFish>();
                    foreach (LiveFish f in fish.Values)
                    {
                        if (f.BombChair >= 0)
                        {
                            if (now >= f.BombDeadline)
                            {
                                bombs.Add(f);
                            }
                        }
                        else if (now >= f.Expires)
                        {
                            gone.Add(f.ID);
                        }
                    }
                    foreach (uint id in gone)
                    {
                        fish.Remove(id);
                    }
                    foreach (LiveFish b in bombs)
                    {
                        PayBomb(b, new List<uint>());
                    }
                    if (SpecialTick(now))
                    {
                        return;
                    }
                    if (now >= nextScene)
                    {
                        ChangeScene(now);
                        return;
                    }
                    if (now < waveEnd)
                    {
                        return;
                    }
                    if (now >= nextLine)
                    {
                        nextLine = now.AddSeconds(LineSeconds);
                        NewLine(now);
                    }
                    if (now >= nextTrace)
                    {
                        nextTrace = now.AddSeconds(TraceSeconds);
                        int n = rnd.Next(1, 3);
                        for (int i = 0; i < n; i++)
                        {
                            NewTrace(now, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("fish table " + Game.GameID + ": " + ex);
            }
        }

        /// <summary>A fish of that kind (0 = one drawn from SwimKinds) on a path of its own.</summary>
        void NewTrace(DateTime now, byte firstKind)
        {
            byte kind = firstKind != 0 ? firstKind : Game.SwimKinds[rnd.Next(Game.SwimKinds.Length)];
            LiveFish f = NewFish(kind, now);
            if (Game.Is(Game.Group1Kinds, kind))
            {
                f.Group1 = (byte)rnd.Next(1, Game.PartMaxKind + 1);
            }
            if (Game.Is(Game.Group2Kinds, kind))
            {
                f.Group2 = (byte)rnd.Next(1, Game.PartMaxKind + 1);
            }
            f.Points = RandomPath(kind, firstKind != 0);
            if (firstKind != 0)
            {
                for (int i = 0; i < f.Points.Count; i++)
                {
                    tagFishTracePoint p = f.Points[i];
                    p.nSpeed = SpeedOf(FirstFishSpeed);
                    f.Points[i] = p;
                }
            }
            f.Expires = now.AddSeconds(PathSeconds(f.Points) + 5);
            fish[f.ID] = f;
            SendAllReady(FishMsgID.S_FishTrace, TraceBytes(f, f.Points));
        }

        LiveFish NewFish(byte kind, DateTime now)
        {
            LiveFish f = new LiveFish();
            f.ID = nextFishID++;
            f.Kind = kind;
            f.Multiple = Math.Max(1, Game.MultipleOf(kind));
            f.Born = now;
            return f;
        }

        /// <summary>A line of fish of one kind on one path (CMD_S_FishSpecialTrace1; ids count up from the first).</summary>
        void NewLine(DateTime now)
        {
            byte kind = Game.LineKinds[rnd.Next(Game.LineKinds.Length)];
            List<tagFishTracePoint> points = RandomPath(kind, false);
            Game_40000108.CMD_S_FishSpecialTrace1 line = new Game_40000108.CMD_S_FishSpecialTrace1();
            line.nFishCount = 6;
            line.btFishKind = kind;
            line.dwStartFishID = nextFishID;
            line.nFishDistance = FishWidth(kind) + 20;
            line.nPointCount = (short)points.Count;
            double extra = line.nFishCount * line.nFishDistance / ScreenSpeed(points[0]);
            for (int i = 0; i < line.nFishCount; i++)
            {
                LiveFish f = NewFish(kind, now);
                f.Expires = now.AddSeconds(PathSeconds(points) + extra + 5);
                fish[f.ID] = f;
            }
            List<byte> bytes = new List<byte>(DataParse.StructToBytes(line));
            foreach (tagFishTracePoint p in points)
            {
                bytes.AddRange(DataParse.StructToBytes(p));
            }
            SendAllReady(FishMsgID.S_FishSpecialTrace1, bytes.ToArray());
        }

        /// <summary>Scene change: the clients wash the fish away and, once the wave ends, build the formation sent right after.</summary>
        void ChangeScene(DateTime now, byte zhenKind = 0, int zhenType = -1)
        {
            fish.Clear();
            sceneIndex = (sceneIndex + 1) % Math.Max(1, Game.SceneCount);
            inFormation = true;
            nextScene = now.AddSeconds(SceneSeconds);
            waveEnd = now.AddSeconds(SceneWaveSeconds);
            nextLine = waveEnd.AddSeconds(LineSeconds);
            Game_Fish.CMD_S_ChangeScene change = new Game_Fish.CMD_S_ChangeScene();
            change.btSceneIndex = (byte)sceneIndex;
            SendAllReady(FishMsgID.S_ChangeScene, DataParse.StructToBytes(change));

            CMD_S_FishZhen zhen = new CMD_S_FishZhen();
            zhen.btZhenType = (byte)(zhenType >= 0 ? zhenType : formationRnd.Next(0, 2));
            zhen.nCenterPX = (short)(ScreenWidth / 2);
            zhen.nCenterPY = (short)(ScreenHeight / 2);
            zhen.btFishKind = zhenKind != 0 ? zhenKind : Game.ZhenKinds[formationRnd.Next(Game.ZhenKinds.Length)];
            zhen.nSpead = SpeedOf(80f);
            zhen.btTotalCircleCount = 3;
            zhen.nFishCountEveryCircle = 12;
            zhen.dwStartFishID = nextFishID;
            zhen.nRotateTime = 10000;
            zhen.nRotateSpeed = 30;
            int count = zhen.btTotalCircleCount * zhen.nFishCountEveryCircle;
            for (int i = 0; i < count; i++)
            {
                LiveFish f = NewFish(zhen.btFishKind, now);
                f.Expires = now.AddSeconds(SceneWaveSeconds + 40);
                fish[f.ID] = f;
            }
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": scene " + sceneIndex + ", formation of kind " + zhen.btFishKind
                + ", fish " + zhen.dwStartFishID + "-" + (nextFishID - 1));
            SendAllReady(FishMsgID.S_FishZhen, DataParse.StructToBytes(zhen));
        }

        /// <summary>
        /// From outside one edge, through one or two points on the screen, to outside another edge (throughMiddle:
        /// from the left part of the screen through the middle to outside the right edge).
        /// </summary>
        List<tagFishTracePoint> RandomPath(byte kind, bool throughMiddle)
        {
            int multiple = Math.Max(1, Game.MultipleOf(kind));
            short speed = SpeedOf(Math.Max(50f, 140f - multiple));
            float margin = FishWidth(kind) / 2f + 60f;
            int side = throughMiddle ? 0 : rnd.Next(4);
            List<float[]> pts = new List<float[]>();
            pts.Add(throughMiddle ? new float[] { 150f + (float)rnd.NextDouble() * 250f, 250f + (float)rnd.NextDouble() * 400f } : EdgePoint(side, margin));
            int inner = rnd.Next(1, 3);
            for (int i = 0; i < inner; i++)
            {
                float x = throughMiddle ? 400f + (float)rnd.NextDouble() * 640f : 150f + (float)rnd.NextDouble() * (ScreenWidth - 300f);
                float y = throughMiddle ? 250f + (float)rnd.NextDouble() * 400f : 150f + (float)rnd.NextDouble() * (ScreenHeight - 300f);
                pts.Add(new float[] { x, y });
            }
            if (throughMiddle)
            {
                pts.Sort((a, b) => a[0].CompareTo(b[0]));
            }
            pts.Add(EdgePoint(throughMiddle ? 1 : (side + 1 + rnd.Next(3)) % 4, margin));
            List<tagFishTracePoint> points = new List<tagFishTracePoint>();
            for (int i = 0; i < pts.Count; i++)
            {
                tagFishTracePoint p = new tagFishTracePoint();
                p.nPointX = (short)pts[i][0];
                p.nPointY = (short)pts[i][1];
                p.nSpeed = speed;
                //big fish pause a moment on the screen
                p.nStopTime = (short)(i == 1 && multiple >= 40 ? 150 : 0);
                points.Add(p);
            }
            return points;
        }

        float[] EdgePoint(int side, float margin)
        {
            switch (side)
            {
                case 0: return new float[] { -margin, 100f + (float)rnd.NextDouble() * (ScreenHeight - 200f) };
                case 1: return new float[] { ScreenWidth + margin, 100f + (float)rnd.NextDouble() * (ScreenHeight - 200f) };
                case 2: return new float[] { 100f + (float)rnd.NextDouble() * (ScreenWidth - 200f), -margin };
                default: return new float[] { 100f + (float)rnd.NextDouble() * (ScreenWidth - 200f), ScreenHeight + margin };
            }
        }

        /// <summary>A speed in screen units a second as the trace carries it (hundredths of a world unit a second).</summary>
        static short SpeedOf(float screenUnits)
        {
            return (short)Math.Max(1, Math.Round(screenUnits * 100 / WorldUnit));
        }

        static double ScreenSpeed(tagFishTracePoint p)
        {
            return Math.Max(1.0, p.nSpeed * 0.01 * WorldUnit);
        }

        static double SegmentSeconds(tagFishTracePoint a, tagFishTracePoint b)
        {
            double dx = b.nPointX - a.nPointX, dy = b.nPointY - a.nPointY;
            return Math.Sqrt(dx * dx + dy * dy) / ScreenSpeed(a) + a.nStopTime * 0.01;
        }

        static double PathSeconds(List<tagFishTracePoint> points)
        {
            double t = 0;
            for (int i = 0; i + 1 < points.Count; i++)
            {
                t += SegmentSeconds(points[i], points[i + 1]);
            }
            return t;
        }

        /// <summary>The rest of a fish's path from where it is now (for a client that comes in late).</summary>
        static List<tagFishTracePoint> RemainingPath(LiveFish f, DateTime now)
        {
            double t = (now - f.Born).TotalSeconds;
            List<tagFishTracePoint> rest = new List<tagFishTracePoint>();
            for (int i = 0; i + 1 < f.Points.Count; i++)
            {
                tagFishTracePoint a = f.Points[i], b = f.Points[i + 1];
                double seg = SegmentSeconds(a, b);
                if (t < seg)
                {
                    double move = Math.Max(0, t - a.nStopTime * 0.01);
                    double len = Math.Sqrt((b.nPointX - a.nPointX) * (double)(b.nPointX - a.nPointX) + (b.nPointY - a.nPointY) * (double)(b.nPointY - a.nPointY));
                    double k = len <= 0 ? 1 : Math.Min(1, move * ScreenSpeed(a) / len);
                    tagFishTracePoint here = a;
                    here.nPointX = (short)(a.nPointX + (b.nPointX - a.nPointX) * k);
                    here.nPointY = (short)(a.nPointY + (b.nPointY - a.nPointY) * k);
                    here.nStopTime = 0;
                    rest.Add(here);
                    for (int j = i + 1; j < f.Points.Count; j++)
                    {
                        rest.Add(f.Points[j]);
                    }
                    return rest;
                }
                t -= seg;
            }
            return rest;
        }

        static int FishWidth(byte kind)
        {
            return kind <= 10 ? 60 + kind * 8 : kind <= 20 ? 150 + (kind - 10) * 15 : 260;
        }

        static byte[] TraceBytes(LiveFish f, List<tagFishTracePoint> points)
        {
            CMD_S_FishTrace trace = new CMD_S_FishTrace();
            trace.dwFishID = f.ID;
            trace.btFishKind = f.Kind;
            trace.FishKindGroup1 = f.Group1;
            trace.FishKindGroup2 = f.Group2;
            trace.iBaseMul = f.Multiple;
            trace.nInitCount = (short)points.Count;
            List<byte> bytes = new List<byte>(DataParse.StructToBytes(trace));
            foreach (tagFishTracePoint p in points)
            {
                bytes.AddRange(DataParse.StructToBytes(p));
            }
            return bytes.ToArray();
        }
        #endregion

        #region sending
        WUser UserOn(int chair)
        {
            return chair >= 0 && chair < desk.Seats.Length ? desk.Seats[chair] : null;
        }

        int MoneyOf(int chair)
        {
            WUser u = UserOn(chair);
            return u == null ? 0 : u.Account.Money;
        }

        /// <summary>The account only (written at once); the clients keep their labels themselves.</summary>
        void AddMoney(int chair, int delta)
        {
            WUser u = UserOn(chair);
            if (u != null && delta != 0)
            {
                desk.W.ChangeMoney(u.Account, delta, null);
            }
        }

        void Send<T>(int chair, int assistantID, T msg)
        {
            SendTo(chair, assistantID, DataParse.StructToBytes(msg));
        }

        void SendTo(int chair, int assistantID, byte[] body)
        {
            WUser u = UserOn(chair);
            if (u != null)
            {
                desk.Send(u, GameMain, (uint)assistantID, body);
            }
        }

        void SendAll(int assistantID, byte[] body)
        {
            for (int i = 0; i < seats.Length; i++)
            {
                if (seats[i].Used)
                {
                    SendTo(i, assistantID, body);
                }
            }
        }

        void SendAllReady(int assistantID, byte[] body)
        {
            for (int i = 0; i < seats.Length; i++)
            {
                if (seats[i].Used && seats[i].Ready)
                {
                    SendTo(i, assistantID, body);
                }
            }
        }

        void SendOthers(int chair, int assistantID, byte[] body)
        {
            for (int i = 0; i < seats.Length; i++)
            {
                if (i != chair && seats[i].Used)
                {
                    SendTo(i, assistantID, body);
                }
            }
        }
        #endregion
    }
}
