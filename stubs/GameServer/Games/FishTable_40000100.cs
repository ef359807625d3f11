// Server stand-in: the special catches of 40000100 / 40000102 (and any FishGameDef that names them): 全屏炸弹, 定屏, rings.
//
// KillAllKinds: the catch kills every live fish (not a collector still waiting for its list); each is paid its multiple
// x the cannon value of the shot and listed as HitSubFishItem after the CMD_S_HitFish (the clients kill every fish
// they see and show the listed scores). FreezeKind: every live fish stands still for the configuration's btFixTimes,
// as on the clients (the server's paths and ends move on by as much). RingKinds: after the catch the table sends rings
// of fish from where the fish died (CMD_S_FishSpecialTrace2 with dwFishID = the caught fish, which the clients use
// to centre the rings on its death spot). PaoDianSeconds (跑点, the online reward that GameManager_40000100 keeps): the
// seat that asks for the scene gets the reward's configuration and its seconds left (MDM_PAODIAN_MSG), and every
// PaoDianSeconds seated the reward goes into the account and the user data comes again with handle code 1 (NetWServer
// adds the reward to the player's money).
using System;
using System.Collections.Generic;
using Game_Fish;
using CMD_S_FishSpecialTrace2 = Game_40000108.CMD_S_FishSpecialTrace2;

namespace GameServer
{
    public partial class FishTable
    {
        const int FixSeconds = 10;              //btFixTimes of the configuration
        const byte RingCircles = 2;
        const int RingFishPerCircle = 12;
        const float RingFishSpeed = 80f;        //screen units a second
        const float RingFishSeconds = 30f;      //a ring fish is gone by then (it swims off the screen)
        readonly Dictionary<int, int> paoDianUsers = new Dictionary<int, int>();   //chair -> user whose reward runs

        /// <summary>A catch of a KillAllKinds fish: every other live fish dies with it (null when none).</summary>
        List<HitSubFishItem> KillAll(Seat s, LiveFish f, int cost, ref int score)
        {
            if (!Game.Is(Game.KillAllKinds, f.Kind))
            {
                return null;
            }
            List<HitSubFishItem> subs = new List<HitSubFishItem>();
            foreach (LiveFish other in new List<LiveFish>(fish.Values))
            {
                if (other.BombChair >= 0)
                {
                    continue;
                }
                fish.Remove(other.ID);
                CountCatch(s, other.Kind);
                HitSubFishItem item = new HitSubFishItem();
                item.dwFishID = other.ID;
                item.iFishScore = other.Multiple * cost;
                score += item.iFishScore;
                subs.Add(item);
            }
            return subs;
        }

        /// <summary>After the CMD_S_HitFish of a catch: the freeze and the rings.</summary>
        void AfterCatch(LiveFish f, short netX, short netY)
        {
            DateTime now = DateTime.UtcNow;
            if (Game.FreezeKind != 0 && f.Kind == Game.FreezeKind)
            {
                foreach (LiveFish other in fish.Values)
                {
                    other.Born = other.Born.AddSeconds(FixSeconds);
                    other.Expires = other.Expires.AddSeconds(FixSeconds);
                }
            }
            if (Game.Is(Game.RingKinds, f.Kind))
            {
                CMD_S_FishSpecialTrace2 ring = new CMD_S_FishSpecialTrace2();
                ring.dwFishID = f.ID;
                ring.nCenterPX = netX;
                ring.nCenterPY = netY;
                ring.btFishKind = Game.LineKinds[rnd.Next(Game.LineKinds.Length)];
                ring.nSpead = SpeedOf(RingFishSpeed);
                ring.btTotalCircleCount = RingCircles;
                ring.nFishCountEveryCircle = RingFishPerCircle;
                ring.dwStartFishID = nextFishID;
                ring.dwRedFishID = 0;       //no red fish among them (fish ids start at 1)
                for (int i = 0; i < RingCircles * RingFishPerCircle; i++)
                {
                    LiveFish r = NewFish(ring.btFishKind, now);
                    r.Expires = now.AddSeconds(RingFishSeconds);
                    fish[r.ID] = r;
                }
                Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": rings of kind " + ring.btFishKind + " from fish " + f.ID
                    + ", fish " + ring.dwStartFishID + "-" + (nextFishID - 1));
                SendAllReady(FishMsgID.S_FishSpecialTrace2, DataParse.StructToBytes(ring));
            }
        }

        /// <summary>The online reward's configuration and the seconds left, to a seat that asks for the scene.</summary>
        void SendPaoDian(int chair)
        {
            WUser u = UserOn(chair);
            if (Game.PaoDianSeconds <= 0 || u == null)
            {
                return;
            }
            MSG_PaoDian_Config config = new MSG_PaoDian_Config();
            config.iEverySendMoney = Game.PaoDianMoney;
            config.iSendSecond = Game.PaoDianSeconds;
            desk.Send(u, (uint)MainID_t.MDM_PAODIAN_MSG, (uint)AssistantID_t.ASS_PAODIAN_CONFIG, DataParse.StructToBytes(config));
            int running;
            bool runs = paoDianUsers.TryGetValue(chair, out running) && running == u.UserID;
            paoDianUsers[chair] = u.UserID;
            SendPaoDianUser(u, 0, !runs);
        }

        void SendPaoDianUser(WUser u, uint handle, bool next)
        {
            MSG_PaoDian_UserData data = new MSG_PaoDian_UserData();
            data.iUserID = u.UserID;
            data.iLeftSecond = Game.PaoDianSeconds;
            desk.Send(u, (uint)MainID_t.MDM_PAODIAN_MSG, (uint)AssistantID_t.ASS_PAODIAN_USERDATA, DataParse.StructToBytes(data), handle);
            if (next)
            {
                int chair = u.Station, userID = u.UserID;
                Later(Game.PaoDianSeconds, () => PaoDianDue(chair, userID));
            }
        }

        /// <summary>The reward is due: paid while the same user still sits on the chair, else the reward stops.</summary>
        void PaoDianDue(int chair, int userID)
        {
            WUser u = UserOn(chair);
            int running;
            if (u == null || u.UserID != userID || !seats[chair].Used || !paoDianUsers.TryGetValue(chair, out running) || running != userID)
            {
                paoDianUsers.Remove(chair);
                return;
            }
            AddMoney(chair, Game.PaoDianMoney);
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": seat " + chair + " online reward " + Game.PaoDianMoney);
            SendPaoDianUser(u, 1, true);
        }
    }
}
