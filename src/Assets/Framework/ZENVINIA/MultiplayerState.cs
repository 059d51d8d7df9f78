namespace ZENVINIA
{
    /// <summary>
    /// What the multiplayer part is doing right now.
    /// </summary>
    public static class MultiplayerState
    {
        /// <summary> What ZENVINIAHandler.ReportScore does with a duel score. </summary>
        public enum ActionOnReportScore
        {
            /// <summary> Starts a random battle with the score (ReportRandomBattle). </summary>
            StartBattle,
            /// <summary> Starts a battle with a Facebook friend with the score (InitBattle). </summary>
            StartBattleWithFriend,
            /// <summary> Reports a round of the current battle (ReportDuelScore). </summary>
            RandomBattle
        }

        public static ActionOnReportScore actionOnReportScore = ActionOnReportScore.StartBattle;

        public static bool isZENVINIAInitialized;
        public static bool isPlayingMultiplayer;
        public static bool isFullControlOnMulti;
        public static bool isUIEnabled = true;
        public static bool touchesEnabled = true;
        public static bool multiplayerBlocked;
        public static bool shouldIgnoreRefreshingBattles;
        /// <summary> True when the current round was started by accepting an opponent's challenge. </summary>
        public static bool wasChallenged;
        /// <summary> Opponent the Elo result is reported against (ZENVINIAHandler.SetManualEloRankingOpponent). </summary>
        public static string manualEloRankingOpponent;
    }
}
