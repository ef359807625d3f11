// Server stand-in: cannon statuses and score replies of the fish tables whose FishGameDef has CannonStatus (40000118, 42000116).
//
// The cannon status (UIPlayerGroup_X.GunStatusEnum: 0 normal, 1 big (speed), 2 drill, 3 railgun, 4 fire) travels in
// each shot (btCurCannonType) and in 0x10000032 CMD_C_CannonChanged: the client sends its normal/big choice, the server
// tells the other seats (their GameManager turns that seat's cannon). A catch of a FishGameDef.GunKinds kind gives the
// shooter a free status for GunShots shots (CMD_S_HitFish.btPropMark; the clients then charge nothing); after the last
// free shot the server sends 0x10000032 with the status from before to every seat (the shooter's client takes shooting
// back after its railgun shot). 0x10000005 from a client is answered with CMD_S_RefreshScore (the account's money) to
// every seat. Also the tick of the specials (competition, things due later).
using System;
using System.Collections.Generic;
using Game_Fish;
using CMD_C_CannonChanged = Game_40000118.CMD_C_CannonChanged;
using CMD_S_RefreshScore = Game_40000118.CMD_S_RefreshScore;

namespace GameServer
{
    public partial class FishTable
    {
        const int S_RefreshScore = 0x10000005;
        const int S_CannonChanged = 0x10000032;
        const byte CannonNormal = 0, CannonBig = 1;
        const float FreeEndSeconds = 0.5f;      //the end of a free status is told this long after its last shot

        int[] freeShots;                        //by chair: free shots left
        byte[] cannonBefore;                    //by chair: the status before the free one
        readonly List<KeyValuePair<DateTime, Action>> later = new List<KeyValuePair<DateTime, Action>>();

        /// <summary>Every tick (under the lock): what is due, then the competition. True when the scene changed.</summary>
        bool SpecialTick(DateTime now)
        {
            for (int i = 0; i < later.Count; i++)
            {
                if (now >= later[i].Key)
                {
                    Action a = later[i].Value;
                    later.RemoveAt(i--);
                    a();
                }
            }
            return CompetitionTick(now);
        }

        void Later(float seconds, Action a)
        {
            later.Add(new KeyValuePair<DateTime, Action>(DateTime.UtcNow.AddSeconds(seconds), a));
        }

        static bool IsFreeCannon(byte cannonType)
        {
            return cannonType != CannonNormal && cannonType != CannonBig;
        }

        /// <summary>What a shot takes from the account: nothing in a competition round or with a free cannon (one free shot used).</summary>
        int ShotCost(int chair, byte level, byte cannonType)
        {
            if (level >= cannonValues.Length)
            {
                return int.MaxValue;
            }
            if (CompetitorInRound(chair) != null)
            {
                return 0;
            }
            if (Game.CannonStatus && freeShots != null && freeShots[chair] > 0 && IsFreeCannon(seats[chair].CannonType))
            {
                if (--freeShots[chair] == 0)
                {
                    //the shot goes out with the free status; its end follows
                    Later(FreeEndSeconds, () => EndFreeCannon(chair));
                }
                return 0;
            }
            return cannonValues[level];
        }

        void EndFreeCannon(int chair)
        {
            if (!seats[chair].Used || freeShots[chair] > 0 || !IsFreeCannon(seats[chair].CannonType))
            {
                return;
            }
            seats[chair].CannonType = cannonBefore[chair];
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": seat " + chair + " cannon " + seats[chair].CannonType + " (free shots used)");
            CMD_C_CannonChanged msg = new CMD_C_CannonChanged();
            msg.btChairID = (byte)chair;
            msg.btCurCannonType = seats[chair].CannonType;
            SendAll(S_CannonChanged, DataParse.StructToBytes(msg));
        }

        /// <summary>The hit message's cannon status (btPropMark): a catch of a GunKinds kind gives the shooter a free cannon.</summary>
        byte CatchGunStatus(int chair, int kind, int score)
        {
            CatchLuckSeat(chair, kind, score);
            if (!Game.CannonStatus || Game.GunKinds == null || score <= 0)
            {
                return 0;
            }
            int i = Array.IndexOf(Game.GunKinds, (byte)kind);
            if (i < 0)
            {
                return 0;
            }
            if (freeShots == null)
            {
                freeShots = new int[seats.Length];
                cannonBefore = new byte[seats.Length];
            }
            Seat s = seats[chair];
            if (!IsFreeCannon(s.CannonType))
            {
                cannonBefore[chair] = s.CannonType;
            }
            s.CannonType = Game.GunStatuses[i];
            freeShots[chair] = Game.GunShots[i];
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": seat " + chair + " cannon " + s.CannonType + " for " + freeShots[chair] + " free shots");
            return s.CannonType;
        }

        /// <summary>0x10000032 from a client (its normal / big choice): the other seats turn its cannon.</summary>
        void CannonChanged(int chair)
        {
            if (!Game.CannonStatus)
            {
                return;
            }
            if (freeShots != null)
            {
                freeShots[chair] = 0;
            }
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": seat " + chair + " cannon " + seats[chair].CannonType);
            CMD_C_CannonChanged msg = new CMD_C_CannonChanged();
            msg.btChairID = (byte)chair;
            msg.btCurCannonType = seats[chair].CannonType;
            SendOthers(chair, S_CannonChanged, DataParse.StructToBytes(msg));
        }

        /// <summary>0x10000005: the account's money of that seat, to every seat.</summary>
        void SendRefreshScore(int chair)
        {
            if (!Game.CannonStatus)
            {
                return;
            }
            CMD_S_RefreshScore msg = new CMD_S_RefreshScore();
            msg.wChairID = (ushort)chair;
            msg.iMoney = MoneyOf(chair);
            SendAll(S_RefreshScore, DataParse.StructToBytes(msg));
        }
    }
}
