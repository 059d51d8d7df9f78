namespace ZENVINIA
{
    /// <summary>
    /// Starting games of a battle.
    /// </summary>
    public static class GameSession
    {
        /// <summary>
        /// Plays the current round of the battle. playChallenge starts the game; null starts it as the last game was started
        /// (ZENVINIAManager.PlayChallengeToRecall). The battle state is set after the start, so that the next reported score
        /// goes to this battle as a round (ReportDuelScore).
        /// </summary>
        public static void PlayChallenge(Battle battle, System.Action playChallenge)
        {
            if (playChallenge == null)
            {
                playChallenge = ZENVINIAManager.Instance.PlayChallengeToRecall;
            }

            if (playChallenge == null)
            {
                ZENVINIARequests.LogError("PlayChallenge: no game to start for the battle with " + battle.opponentId);
                return;
            }

            playChallenge();

            Client.Instance.curBattle = battle;
            MultiplayerState.actionOnReportScore = MultiplayerState.ActionOnReportScore.RandomBattle;
            MultiplayerState.isPlayingMultiplayer = true;
            ZENVINIAManager.Instance.isPlayingBattleMode = true;
        }
    }
}
