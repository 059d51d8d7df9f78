using System;

namespace ZENVINIA
{
    /// <summary>
    /// Keeps the current score masked in memory, so that it cannot be found and changed by a memory scanner.
    /// </summary>
    public static class ScoreEncryption
    {
        private static readonly int key = new Random().Next(int.MinValue, int.MaxValue);
        private static int maskedScore = BitConverter.SingleToInt32Bits(0f) ^ key;

        public static float score
        {
            get { return BitConverter.Int32BitsToSingle(maskedScore ^ key); }
            set { maskedScore = BitConverter.SingleToInt32Bits(value) ^ key; }
        }
    }
}
