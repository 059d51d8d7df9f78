using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// Counters kept between sessions (PlayerPrefs): avatar prompts, retries, rounds played with friends.
    /// </summary>
    public static class ZENVINIAStatistics
    {
        /// <summary> Every how many challenged games with a worse avatar the avatar prompt is shown (0 = never). </summary>
        public static int promptChallengedInterval = 3;
        /// <summary> Every how many shown prompts (challenged) the free variant is offered. </summary>
        public static int promptChallengedFreeInterval = 3;
        /// <summary> Every how many challenging games with a better avatar available the avatar prompt is shown (0 = never). </summary>
        public static int promptChallengingInterval = 3;
        /// <summary> Every how many shown prompts (challenging) the free variant is offered. </summary>
        public static int promptChallengingFreeInterval = 3;

        private const int startingRetries = 3;

        public static int promptChallengedCounter
        {
            get { return PlayerPrefs.GetInt("ZENVINIA_PromptChallengedCounter", 0); }
            set { PlayerPrefs.SetInt("ZENVINIA_PromptChallengedCounter", value); }
        }

        public static int promptChallengedFreeCounter
        {
            get { return PlayerPrefs.GetInt("ZENVINIA_PromptChallengedFreeCounter", 0); }
            set { PlayerPrefs.SetInt("ZENVINIA_PromptChallengedFreeCounter", value); }
        }

        public static int promptChallengingCounter
        {
            get { return PlayerPrefs.GetInt("ZENVINIA_PromptChallengingCounter", 0); }
            set { PlayerPrefs.SetInt("ZENVINIA_PromptChallengingCounter", value); }
        }

        public static int promptChallengingFreeCounter
        {
            get { return PlayerPrefs.GetInt("ZENVINIA_PromptChallengingFreeCounter", 0); }
            set { PlayerPrefs.SetInt("ZENVINIA_PromptChallengingFreeCounter", value); }
        }

        /// <summary> Retries of a challenge left (consumable). </summary>
        public static int retries
        {
            get { return PlayerPrefs.GetInt("ZENVINIA_Retries", startingRetries); }
            set
            {
                PlayerPrefs.SetInt("ZENVINIA_Retries", value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Counts a round played with a Facebook friend and reports the count as an achievement.
        /// </summary>
        public static void RoundWithFriendPlayed()
        {
            int rounds = PlayerPrefs.GetInt("ZENVINIA_RoundsWithFriend", 0) + 1;
            PlayerPrefs.SetInt("ZENVINIA_RoundsWithFriend", rounds);
            PlayerPrefs.Save();
            ZENVINIAHandler.OnAchievement(ZENVINIAAchievementType.RoundsWithFriendPlayed, rounds);
        }
    }
}
