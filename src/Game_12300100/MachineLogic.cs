/*
 * Declares two plain data holders: an event argument carrying an auto status byte, and a line
 * number with its result indexes.
 */
using System;
using UnityEngine;
using dfg;
using dfg.math;

namespace Game_12300100
{
    public class GameAutoParam : System.EventArgs
    {
        public byte AutoStatus = 0;
    }


    public class BetLine
    {
        /// <summary>
        /// 线路号
        /// </summary>
        public byte LineIndex;

        /// <summary>
        /// 结果索引
        /// </summary>
        public byte[] ResultIndexs;
    }
}
