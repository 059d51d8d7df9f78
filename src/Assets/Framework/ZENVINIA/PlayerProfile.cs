using System.Collections.Generic;

namespace ZENVINIA
{
    /// <summary>
    /// The current player as the ZENVINIA client knows him.
    /// </summary>
    public static class PlayerProfile
    {
        public static string myNickname;
        public static bool isLoggedInAsGuest;
        /// <summary> Finished battles; null while the multiplayer is not active. </summary>
        public static int? battleCount;
        /// <summary> Place in the last highscore list or ranking shown. </summary>
        public static int positionInRanking;
        public static List<Ranking> currentFriendsHighscores = new List<Ranking>();
        public static float lastResult;
        public static string lastResultText;
    }
}
