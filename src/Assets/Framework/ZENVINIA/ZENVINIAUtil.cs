using System;

namespace ZENVINIA
{
    public static class ZENVINIAUtil
    {
        /// <summary>
        /// Countdown text: "2d 03:04:05" from a day on, else "03:04:05"; nothing left shows "00:00:00".
        /// </summary>
        public static string SecondsToTimeString(int seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
            string clock = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            return time.Days > 0 ? time.Days + "d " + clock : clock;
        }
    }
}
