/*
 * Small client-side types shared by the fish games: path points, coin flights, the table state and
 * the cannon power types. Game_40000102 names FishPoint without `using Game_Fish`, so it gets its
 * own copy in its namespace below (a global one would shadow Game_Fish.FishPoint elsewhere).
 */
using UnityEngine;

namespace Game_Fish
{
    /// <summary>
    /// 鱼路径上的点（Parent_FirstUI 下的本地坐标），同一个点可被多条路径共用
    /// </summary>
    public class FishPoint
    {
        public Vector3 MovePoint;
        public float MoveSpeed;
        public float StopTime;
    }

    /// <summary>
    /// 金币飞行：从鱼的位置飞到炮台，FishBeilv 为鱼的倍率（决定金币数量）
    /// </summary>
    public class MoneyPoint
    {
        public Vector3 FishPos;
        public Vector3 TargetPos;
        public int FishBeilv;
    }

    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        GameState_None = 0,
        GameState_Jiesuan,          //切换场景中（不出鱼、不能射击、不能击中）
        GameState_FishZhen,         //鱼阵（场景切换结束后即为此状态，直到下一次切换）
        GameState_BaiFaBaiZhong,    //百发百中
    }

    public class GameTypeData
    {
        /// <summary>
        /// 能量炮类型 0 普通，1 蓝色（冰），2 红色（火）
        /// </summary>
        public enum PowerType : byte
        {
            Normal = 0,
            Ice = 1,
            Fire = 2,
        }
    }
}

namespace Game_40000102
{
    /// <summary>
    /// RoundFishControl_40000102 names FishPoint without `using Game_Fish`; same members as
    /// Game_Fish.FishPoint.
    /// </summary>
    public class FishPoint
    {
        public Vector3 MovePoint;
        public float MoveSpeed;
        public float StopTime;
    }
}
