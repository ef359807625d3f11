/*
 * Wraps a ten-byte array; the constructor ignores size and always allocates ten.
 */
namespace Game_11000800
{
    public struct BYTE_10
    {
        [MyTypeAttribute(10)]
        private byte[] Data;

        public BYTE_10(int size)
        {
            Data = new byte[10];
        }
    }
}
