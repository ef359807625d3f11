namespace Game_11000800
{
    /// <summary>
    /// 彩金更新 (UICaijing.StatUpdate)
    /// </summary>
    public struct GameStateUpdate_Note
    {
        [MyTypeAttribute(10)]
        public int[] mHandselData;  //滚动显示的彩金
        public int mHandselCount;   //mHandselData 中有效个数
        public int mLastHandsel;    //最后的彩金
        public int Tick;            //滚动时间 毫秒
    }
}
