// Server stand-in: the competition (比赛) of the fish tables whose FishGameDef has Competition (40000118, 42000116, 42000106).
//
// What the three games' GameManagers read (S->C on MDM_GR_GAME; one layout in Game_40000118/42000116/42000106):
//   0x10000041 CMD_S_CompetitionRule   with the scene: iIsOpen 1 shows the competition button; iWaitComOverTime is the
//                                      seconds left of a competition already running (a late comer waits for its end)
//   0x10000040 CMD_S_GameState         CurGameState 2 with iCompetitionStartTs = seconds of the countdown: the scene change
//                                      sent right after (its fish stay) counts down and then plays the round (the client's own
//                                      countdown label runs 60 s; the server ends the round earlier or later as it likes);
//                                      CurGameState 0 after the end clears the client's timers
//   0x10000042 CMD_S_CompetitionScores a participant's score whenever it changes
//   0x10000043 CMD_S_CompetitionOver   + One_AwardCompetition[nCount]: rank, award and returnBeas of each participant
//   0x10000044 CMD_S_CompetitionBreakLine a participant who broke off (left the table): to the others; to himself when
//                                      he comes back before the end (his client drops its competition state)
// The clients send nothing to join: every player seated (scene received) when the countdown starts takes part.
// During the round a participant's shots are free and his catches score their value (multiple x cannon value) as
// competition points instead of money (the clients leave the money labels alone while CurrentGameState is the
// competition). At the end the participants are ranked by points; the first three get iFirst/Second/ThirdAward and
// every participant gets iExtraScore back as returnBeas, each only with at least iCompetitionLowScore points; both are
// paid into the account, and the client asks for its money afterwards (0x10000005). Players who sat down after the
// start play for money as usual.
// FishTable joins it at: StartSwimming (CompetitionReset), Tick (SpecialTick -> CompetitionTick), SendScene
// (SendCompetitionScene), UserLeft (CompetitionLeft), OnShoot (ShotCost: free in the round), OnHit/PayBomb (PayCatch).
using System;
using System.Collections.Generic;
using Game_Fish;
using CMD_S_GameState = Game_40000118.CMD_S_GameState;
using CMD_S_CompetitionRule = Game_40000118.CMD_S_CompetitionRule;
using CMD_S_CompetitionScores = Game_40000118.CMD_S_CompetitionScores;
using CMD_S_CompetitionOver = Game_40000118.CMD_S_CompetitionOver;
using CMD_S_CompetitionBreakLine = Game_40000118.CMD_S_CompetitionBreakLine;
using One_AwardCompetition = Game_40000118.One_AwardCompetition;

namespace GameServer
{
    public partial class FishTable
    {
        // S->C sub IDs (GameMsgID_40000118 / _42000116 / _42000106 give the same numbers)
        const int S_GameState = 0x10000040;
        const int S_CompetitionRule = 0x10000041;
        const int S_CompetitionScores = 0x10000042;
        const int S_CompetitionOver = 0x10000043;
        const int S_CompetitionBreakLine = 0x10000044;

        // Timing (seconds), short enough for a test: the first countdown starts this long after the table's first sit,
        // then the countdown, the round, and the next countdown that long after the end.
        public static float CompetitionFirstSeconds = 11f;
        public static int CompetitionCountDownSeconds = 2;
        public static int CompetitionRoundSeconds = 6;
        public static float CompetitionEverySeconds = 120f;
        public static int CompetitionFrameSeconds = 4;      //the clients show the rank frames this long

        enum CompetitionState { None, CountDown, Round }

        class Competitor
        {
            public int UserID;
            public int Chair;
            public int Score;
            public int Order;       //ties rank by who took part first (chair order)
        }

        CompetitionState compState = CompetitionState.None;
        DateTime compNext, compRoundStart, compRoundEnd;
        readonly Dictionary<int, Competitor> competitors = new Dictionary<int, Competitor>();     //by user id
        readonly HashSet<int> compBrokeOff = new HashSet<int>();                                    //user ids

        /// <summary>A table starts swimming: no competition yet, the first one comes CompetitionFirstSeconds on.</summary>
        void CompetitionReset(DateTime now)
        {
            compState = CompetitionState.None;
            compNext = now.AddSeconds(CompetitionFirstSeconds);
            competitors.Clear();
            compBrokeOff.Clear();
            later.Clear();      //nothing left due from the last players (FishGunStatus.cs)
        }

        /// <summary>Every tick: start, begin and end the competition. True when it changed the scene this tick.</summary>
        bool CompetitionTick(DateTime now)
        {
            if (!Game.Competition)
            {
                return false;
            }
            switch (compState)
            {
                case CompetitionState.None:
                    if (now >= compNext)
                    {
                        return StartCompetition(now);
                    }
                    break;
                case CompetitionState.CountDown:
                    if (now >= compRoundStart)
                    {
                        compState = CompetitionState.Round;
                        Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": competition round starts with " + competitors.Count + " players");
                    }
                    break;
                case CompetitionState.Round:
                    if (now >= compRoundEnd)
                    {
                        EndCompetition(now);
                    }
                    break;
            }
            return false;
        }

        /// <summary>The countdown: every seated player takes part; the scene changes into the competition.</summary>
        bool StartCompetition(DateTime now)
        {
            competitors.Clear();
            compBrokeOff.Clear();
            for (int i = 0; i < seats.Length; i++)
            {
                WUser u = UserOn(i);
                if (seats[i].Used && seats[i].Ready && u != null)
                {
                    Competitor c = new Competitor();
                    c.UserID = u.UserID;
                    c.Chair = i;
                    c.Order = competitors.Count;
                    competitors[u.UserID] = c;
                }
            }
            if (competitors.Count == 0)
            {
                compNext = now.AddSeconds(CompetitionEverySeconds);
                return false;
            }
            compState = CompetitionState.CountDown;
            compRoundStart = now.AddSeconds(CompetitionCountDownSeconds);
            compRoundEnd = compRoundStart.AddSeconds(CompetitionRoundSeconds);
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": competition countdown " + CompetitionCountDownSeconds + " s, round " + CompetitionRoundSeconds + " s");
            CMD_S_GameState state = new CMD_S_GameState();
            state.CurGameState = 2;
            state.iCompetitionStartTs = CompetitionCountDownSeconds;
            state.iCompetitionEndTs = CompetitionRoundSeconds;
            SendAllReady(S_GameState, DataParse.StructToBytes(state));
            //the scene change the clients count down in (their fish stay: no wave sweeps them in a competition); no
            //ordinary fish until the round begins, no scene change in it
            //the round's formation: rings of the game's first formation kind spreading from the middle, their ids from
            //the next thousand and one on
            List<LiveFish> swimming = new List<LiveFish>(fish.Values);
            nextFishID = (nextFishID / 1000 + 1) * 1000 + 1;
            ChangeScene(now, Game.ZhenKinds[0], 0);
            foreach (LiveFish f in swimming)
            {
                fish[f.ID] = f;
            }
            waveEnd = compRoundStart;
            nextLine = compRoundStart.AddSeconds(LineSeconds);
            nextScene = compRoundEnd.AddSeconds(SceneSeconds);
            return true;
        }

        /// <summary>The end: rank, pay the awards into the accounts, tell every seat, back to the ordinary game.</summary>
        void EndCompetition(DateTime now)
        {
            compState = CompetitionState.None;
            compNext = now.AddSeconds(CompetitionEverySeconds);
            CMD_S_CompetitionRule rule = CompetitionRule(now);
            List<Competitor> ranked = new List<Competitor>(competitors.Values);
            ranked.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Order.CompareTo(b.Order));
            int[] awards = { rule.iFirstAward, rule.iSecondAward, rule.iThirdAward };
            List<byte> bytes = new List<byte>();
            CMD_S_CompetitionOver over = new CMD_S_CompetitionOver();
            over.nCount = (short)ranked.Count;
            bytes.AddRange(DataParse.StructToBytes(over));
            for (int i = 0; i < ranked.Count; i++)
            {
                Competitor c = ranked[i];
                One_AwardCompetition award = new One_AwardCompetition();
                award.userID = c.UserID;
                award.rank = i + 1;
                bool enough = c.Score >= rule.iCompetitionLowScore;
                award.award = enough && i < awards.Length ? awards[i] : 0;
                award.returnBeas = enough ? rule.iExtraScore : 0;
                bytes.AddRange(DataParse.StructToBytes(award));
                AddMoney(c.Chair, award.award + award.returnBeas);
                Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": competition over: user " + c.UserID + " rank " + award.rank
                    + " score " + c.Score + " award " + award.award + " return " + award.returnBeas);
            }
            SendAllReady(S_CompetitionOver, bytes.ToArray());
            CMD_S_GameState state = new CMD_S_GameState();
            state.CurGameState = 0;
            SendAllReady(S_GameState, DataParse.StructToBytes(state));
            foreach (Competitor c in ranked)
            {
                desk.W.FlashUser(c.UserID);     //the money shown: the account's (the round's shots were free, the award is in)
            }
            competitors.Clear();
            compBrokeOff.Clear();
        }

        CMD_S_CompetitionRule CompetitionRule(DateTime now)
        {
            int basePoint = cannonValues[0];
            CMD_S_CompetitionRule rule = new CMD_S_CompetitionRule();
            rule.iIsOpen = 1;
            rule.iWaitComOverTime = compState == CompetitionState.None ? 0 : (int)Math.Ceiling((compRoundEnd - now).TotalSeconds);
            rule.iFirstAward = 100 * basePoint;
            rule.iSecondAward = 50 * basePoint;
            rule.iThirdAward = 20 * basePoint;
            rule.iCompetitionLowScore = basePoint;
            rule.iCompetitionTime = CompetitionRoundSeconds;
            rule.iExtraScore = 5 * basePoint;
            rule.iCompetitionFrameDisPpayTs = CompetitionFrameSeconds;
            return rule;
        }

        /// <summary>With the scene: the rule; during a competition its state, and to a participant who broke off, his break.</summary>
        void SendCompetitionScene(int chair)
        {
            if (!Game.Competition)
            {
                return;
            }
            DateTime now = DateTime.UtcNow;
            Send(chair, S_CompetitionRule, CompetitionRule(now));
            if (compState == CompetitionState.None)
            {
                return;
            }
            CMD_S_GameState state = new CMD_S_GameState();
            state.CurGameState = 2;
            state.iCompetitionEndTs = Math.Max(1, (int)Math.Ceiling((compRoundEnd - now).TotalSeconds));
            Send(chair, S_GameState, state);
            WUser u = UserOn(chair);
            if (u != null && compBrokeOff.Contains(u.UserID))
            {
                CMD_S_CompetitionBreakLine breakLine = new CMD_S_CompetitionBreakLine();
                breakLine.iUserID = u.UserID;
                Send(chair, S_CompetitionBreakLine, breakLine);
            }
        }

        /// <summary>A participant leaves the table before the end: he is out, the others are told.</summary>
        void CompetitionLeft(int chair)
        {
            WUser u = UserOn(chair);
            if (compState == CompetitionState.None || u == null || !competitors.Remove(u.UserID))
            {
                return;
            }
            compBrokeOff.Add(u.UserID);
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": competition: user " + u.UserID + " broke off");
            CMD_S_CompetitionBreakLine breakLine = new CMD_S_CompetitionBreakLine();
            breakLine.iUserID = u.UserID;
            SendOthers(chair, S_CompetitionBreakLine, DataParse.StructToBytes(breakLine));
        }

        /// <summary>The participant on that chair while the round runs (null otherwise).</summary>
        Competitor CompetitorInRound(int chair)
        {
            WUser u = UserOn(chair);
            Competitor c;
            if (compState != CompetitionState.Round || u == null || !competitors.TryGetValue(u.UserID, out c) || c.Chair != chair)
            {
                return null;
            }
            return c;
        }

        /// <summary>What a catch pays: competition points to a participant in the round, money to everyone else.</summary>
        void PayCatch(int chair, int score)
        {
            Competitor c = CompetitorInRound(chair);
            if (c == null)
            {
                AddMoney(chair, score);
                return;
            }
            if (score == 0)
            {
                return;
            }
            c.Score += score;
            CMD_S_CompetitionScores msg = new CMD_S_CompetitionScores();
            msg.iUserID = c.UserID;
            msg.iScores = c.Score;
            SendAllReady(S_CompetitionScores, DataParse.StructToBytes(msg));
        }
    }
}
