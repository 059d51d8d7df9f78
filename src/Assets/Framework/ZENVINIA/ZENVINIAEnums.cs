namespace ZENVINIA
{
    public enum ChallengeRankingType
    {
        Highscore,
        HighscoreAdditive
    }

    public enum ChallengeRankingFilter
    {
        Global,
        Country,
        Friends
    }

    public enum EloWinner
    {
        Player,
        Opponent,
        Draw
    }

    public enum ZENVINIATrackingType
    {
        ResultScreenRematch,
        ResultScreenNotNow
    }

    public enum ZENVINIAAchievementType
    {
        RoundsWithFriendPlayed
    }

    public enum PopupMode
    {
        OK,
        OKCancel
    }
}
