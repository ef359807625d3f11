// Server stand-in: the lucky seat of 40000118 (CMD_S_KillFish_LuckSeat_Ntf), for a FishGameDef with a LuckSeatKind.
//
// A catch of the LuckSeatKind fish draws one of the seated players a second after the catch: his award
// (LuckSeatMultiple x the cannon value of the catch) goes into his account at once, every seat is told the seat and
// the award (LuckChairControl_40000118 runs the icon round the seats and shows the award on the winner), and once
// that has played every seat gets his money (0x10000005 CMD_S_RefreshScore, as the clients show only the award).
using System;
using System.Collections.Generic;
using Game_Fish;
using CMD_S_KillFish_LuckSeat_Ntf = Game_40000118.CMD_S_KillFish_LuckSeat_Ntf;

namespace GameServer
{
    public partial class FishTable
    {
        const int S_LuckSeat = 0x10000045;
        const float LuckSeatDelaySeconds = 1f;      //after the catch (the fish dies first)
        const float LuckSeatShowSeconds = 5f;       //the clients' draw: particle 1 s, the icon three times round the seats, the award

        void CatchLuckSeat(int chair, int kind, int score)
        {
            if (Game.LuckSeatKind == 0 || kind != Game.LuckSeatKind || score <= 0)
            {
                return;
            }
            int cannon = score / Math.Max(1, Game.MultipleOf(Game.LuckSeatKind));
            Later(LuckSeatDelaySeconds, () => DrawLuckSeat(Math.Max(1, cannon)));
        }

        void DrawLuckSeat(int cannon)
        {
            List<int> used = new List<int>();
            for (int i = 0; i < seats.Length; i++)
            {
                if (seats[i].Used && seats[i].Ready)
                {
                    used.Add(i);
                }
            }
            if (used.Count == 0)
            {
                return;
            }
            int lucky = used[rnd.Next(used.Count)];
            int award = Game.LuckSeatMultiple * cannon;
            AddMoney(lucky, award);
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": lucky seat " + lucky + " award " + award);
            CMD_S_KillFish_LuckSeat_Ntf msg = new CMD_S_KillFish_LuckSeat_Ntf();
            msg.btChairID = (byte)lucky;
            msg.nAwardScore = award;
            SendAllReady(S_LuckSeat, DataParse.StructToBytes(msg));
            Later(LuckSeatShowSeconds, () =>
            {
                if (seats[lucky].Used)
                {
                    SendRefreshScore(lucky);
                }
            });
        }
    }
}
