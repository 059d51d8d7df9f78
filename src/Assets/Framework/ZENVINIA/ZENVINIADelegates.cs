using System.Collections.Generic;

namespace ZENVINIA
{
    // Callbacks of ZENVINIARequests, with the arguments ResponseParser hands on.
    public delegate void ZENVINIAErrorDelegate(string message);
    public delegate void ZENVINIAGetApplicationInfoSuccessful();
    public delegate void ZENVINIAGetRewardSuccessful(string rewardsJson, string rewardIconsJson, string authorization, string hashstamp, int? error);
    public delegate void ZENVINIAAuthRewardSuccessful(string authorization, string currentHashstamp, string rewardHashstamp);
    public delegate void ZENVINIAInitBattleSuccessful(string battleAdditionalData);
    public delegate void ZENVINIAReportDuelScoreSuccessful(Battle battle);
    public delegate void ZENVINIASimulateDuelScoreSuccessful(Dictionary<string, object> playerResult, Dictionary<string, object> opponentResult);
    public delegate void ZENVINIAGetAdditionalDataSuccesful(string battleAdditionalData);
    public delegate void ZENVINIASetBattleDataSuccessful(string battleAdditionalData);
    public delegate void ZENVINIAGetAdditionalDataFromGhostServerSuccessful(string additionalData);
    public delegate void ZENVINIASetBattleDataOnGhostServerSuccessful();
    public delegate void ZENVINIAGetGuestIdSuccesful(string guestId, string pub);
    public delegate void ZENVINIAPlayRandomBattleSuccesful(bool isBotEnabled, Battle battle);
    public delegate void ZENVINIAReportRandomBattleSuccesful(string battleAdditionalData);
    public delegate void ZENVINIAPlayInvitedBattleSuccesful(Battle battle);
    public delegate void ZENVINIACancelBattleSuccesful();
    public delegate void ZENVINIAMergePlayerSuccesful();
    public delegate void ZENVINIAPokeSuccesful();
    public delegate void ZENVINIAReportEloResultSuccessful();
    public delegate void ZENVINIARegisterDeviceSuccesful();
    public delegate void ZENVINIAUnregisterDeviceSuccesful();
    public delegate void ZENVINIAIsBattleStartedSuccesful(bool isBattleStarted);
    public delegate void ZENVINIASetPlayerDataSuccesful(string pub, string playerHash);
    public delegate void ZENVINIAReportHighscoreSuccesful(string battleAdditionalData);
    public delegate void ZENVINIAGetHighscoresSuccesful(Ranking[] highscores, Ranking playerHighscore, int total, int? secondsToReset, int? week);
    public delegate void ZENVINIAGetFriendsHighscoresSuccesful(Ranking[] highscores, Ranking playerHighscore);
    public delegate void ZENVINIAGetRankingsSuccesful(Ranking[] rankings, Ranking playerRanking, int? secondsToReset);
    public delegate void ZENVINIAGetFriendsRankingsSuccesful(Ranking[] rankings, Ranking playerRanking);
    public delegate void ZENVINIAGetBattlesInfoSuccessful(Battle[] battles);
    public delegate void ZENVINIAGetHighscoreInfoSuccesful(HighscoreInfo highscoreInfo);

    // Events of ZENVINIAHandler.
    public delegate void ZENVINIAAction();
    public delegate void ZENVINIAAction<T>(T arg);
    public delegate void ZENVINIAAction<T1, T2>(T1 arg1, T2 arg2);

    // The host game's callbacks, passed to ZENVINIAHandler.StartZENVINIAManager.
    public delegate void PlayChallenge(string primaryData, byte[] additionalData);
    public delegate void PlayChallengeOld(string primaryData, string additionalData);
    public delegate void PlayChallengeWithParameters(string primaryData, byte[] additionalData, Category category, Avatar avatar);
    public delegate void BackFromBattlesScreen();
}
