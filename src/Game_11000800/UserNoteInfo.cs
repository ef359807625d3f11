/*
 * Per-seat bet record: user, desk station, money, winnings and twelve note slots.
 */
namespace Game_11000800
{
    public struct UserNoteInfo
    {
        public int mUserID;
        public int mDeskStation;
        public int mUserMoney;
        public int mWinMoney;
        [MyTypeAttribute(12)]
        public int[] mNote;

        /// <summary>
        /// Private; size is ignored and twelve slots are always made.
        /// </summary>
        private UserNoteInfo(int size)
        {
            mUserID = 0;
            mDeskStation = 0;
            mUserMoney = 0;
            mWinMoney = 0;
            mNote = new int[12];
        }
    }
}
