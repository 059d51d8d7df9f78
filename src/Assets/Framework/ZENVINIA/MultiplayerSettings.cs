namespace ZENVINIA
{
    /// <summary>
    /// Settings of the multiplayer part; isAba comes with the application info ("PlayerOrder").
    /// </summary>
    public static class MultiplayerSettings
    {
        /// <summary> Player order of the game is a-b-a ("abar" or "abas" in the application info): no rematch from the result screen. </summary>
        public static bool isAba;
        public static bool isFacebookEnabled = true;
        /// <summary> Number of entries asked for in global highscores and rankings. </summary>
        public static int topScores = 50;
    }
}
