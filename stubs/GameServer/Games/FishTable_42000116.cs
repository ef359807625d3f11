// Server stand-in: the chain bomb (连环炸弹, ZDX) of 42000116 (CMD_S_HitLhzdxFish), for a FishGameDef with a LhzdxKind.
//
// A caught chain bomb explodes LhzdxZhenCount times; each explosion brings a formation of 40 new fish (5 rows of 8,
// kinds 1..PartMaxKind) out of the bomb, and kills about half of them. The hit message carries the formations (the
// fish ids, kinds and which died; stLhzdxZhenItem) and the whole score: the bomb's multiple and the dead fish's, each
// times the cannon value (the clients pay the shooter's label when the animation ends, the others' at once). The fish
// that live on swim off as ordinary fish.
using System;
using System.Collections.Generic;
using Game_Fish;
using CMD_S_HitLhzdxFish = Game_42000116.CMD_S_HitLhzdxFish;
using stLhzdxZhenItem = Game_42000116.stLhzdxZhenItem;

namespace GameServer
{
    public partial class FishTable
    {
        const int S_HitLhzdxFish = 0x10000046;
        const int LhzdxZhenCount = 2;
        const int LhzdxZhenSize = 40;

        /// <summary>A catch answered with a message of its own (true: done, no CMD_S_HitFish).</summary>
        bool HitSpecial(int chair, LiveFish f, byte level, short netX, short netY)
        {
            if (Game.LhzdxKind == 0 || f.Kind != Game.LhzdxKind)
            {
                return false;
            }
            Seat s = seats[chair];
            int cost = cannonValues[level];
            DateTime now = DateTime.UtcNow;
            fish.Remove(f.ID);
            CountCatch(s, f.Kind);
            int score = f.Multiple * cost;
            List<stLhzdxZhenItem> zhens = new List<stLhzdxZhenItem>();
            for (int z = 0; z < LhzdxZhenCount; z++)
            {
                stLhzdxZhenItem item = new stLhzdxZhenItem();
                item.btKilledByBomb = new byte[LhzdxZhenSize];
                item.btArrFishKind = new byte[LhzdxZhenSize];
                item.dwArrFishID = new uint[LhzdxZhenSize];
                for (int i = 0; i < LhzdxZhenSize; i++)
                {
                    LiveFish one = NewFish((byte)rnd.Next(1, Game.PartMaxKind + 1), now);
                    item.btArrFishKind[i] = one.Kind;
                    item.dwArrFishID[i] = one.ID;
                    if (rnd.Next(2) == 0)
                    {
                        item.btKilledByBomb[i] = 1;
                        score += one.Multiple * cost;
                        CountCatch(s, one.Kind);
                    }
                    else
                    {
                        one.Expires = now.AddSeconds(30);
                        fish[one.ID] = one;
                    }
                }
                zhens.Add(item);
            }
            PayCatch(chair, score);
            Log.Write("fish " + Game.GameID + " desk " + desk.DeskNo + ": seat " + chair + " hits fish " + f.ID + " kind " + f.Kind + " score " + score);
            CMD_S_HitLhzdxFish msg = new CMD_S_HitLhzdxFish();
            msg.btChairID = (byte)chair;
            msg.btCannonLevelIndex = level;
            msg.iFishScore = score;
            msg.dwFishID = f.ID;
            msg.btZhenCount = (byte)zhens.Count;
            List<byte> bytes = new List<byte>(DataParse.StructToBytes(msg));
            foreach (stLhzdxZhenItem item in zhens)
            {
                bytes.AddRange(DataParse.StructToBytes(item));
            }
            SendAll(S_HitLhzdxFish, bytes.ToArray());
            return true;
        }
    }
}
