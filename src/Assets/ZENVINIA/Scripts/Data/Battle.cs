using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZENVINIA
{
    /// <summary>
    /// A duel of several rounds against one opponent, seen from the player's side, as the server sends it
    /// (the whole "ReportScore" reply, "BI", the elements of "CB"):
    /// "OId" opponent id, "ON" opponent nickname, "OG" opponent is a guest, "TR" total rounds, "CR" current round (0-based),
    /// "IC" is completed, "PT" is the player's turn,
    /// "OST" the opponent's score text of the last played round, "RW" winner of the last round ("player", "opponent", "draw"),
    /// "SAD" the ghost url to upload the player's additional data to.
    /// </summary>
    public class Battle
    {
        public string opponentId;
        public string opponentName;
        public bool isOpponentAGuest;
        public int totalRounds;
        public int currentRound;
        public bool isCompleted;
        public bool isPlayersTurn;
        public string opponentScoreText;
        public Result.Winner roundWinner = Result.Winner.None;
        public string battleAdditionalData;

        public Battle(Dictionary<string, object> data)
        {
            opponentId = GetString(data, "OId");
            opponentName = GetString(data, "ON");
            isOpponentAGuest = GetBool(data, "OG");
            totalRounds = GetInt(data, "TR");
            currentRound = GetInt(data, "CR");
            isCompleted = GetBool(data, "IC");
            isPlayersTurn = GetBool(data, "PT");
            opponentScoreText = GetString(data, "OST");
            battleAdditionalData = GetString(data, "SAD");

            string winner = GetString(data, "RW");
            if (winner == "player")
            {
                roundWinner = Result.Winner.Player;
            }
            else if (winner == "opponent")
            {
                roundWinner = Result.Winner.Opponent;
            }
            else if (winner == "draw")
            {
                roundWinner = Result.Winner.Draw;
            }
        }

        private static string GetString(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) && data[key] != null ? Convert.ToString(data[key], CultureInfo.InvariantCulture) : null;
        }

        private static bool GetBool(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) && data[key] != null && Convert.ToBoolean(data[key]);
        }

        private static int GetInt(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) && data[key] != null ? Convert.ToInt32(data[key]) : 0;
        }
    }
}
