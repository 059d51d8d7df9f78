using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// One entry of a highscore list or of a ranking (Elo/ladder), as the server sends it in "Hs" and "HP":
    /// "Id" player id, "N" nickname, "Rk" place (1 = first), "S" score (or ranking points), "ST" score text,
    /// "C" country, "G" is a guest.
    /// </summary>
    public class Ranking
    {
        public enum RankingType
        {
            Highscore, Ranking
        }

        public string id;
        public string nickname;
        /// <summary> Place as shown to the player. </summary>
        public string rank;
        /// <summary> Place as a number (0 when unranked). </summary>
        public int realRank;
        public float score;
        public string scoreText;
        public string country;
        public bool isGuest;

        private Sprite _sprite;

        /// <summary>
        /// Picture of the player, loaded on first use. Profile pictures are not downloaded: every entry shows the default picture.
        /// </summary>
        public Sprite sprite
        {
            get
            {
                if (_sprite == null)
                {
                    _sprite = Resources.Load<Sprite>("ZENVINIAResources/DefaultPicture");
                }
                return _sprite;
            }
        }

        public Ranking()
        {
        }

        public Ranking(RankingType type, Dictionary<string, object> data)
        {
            id = GetString(data, "Id");
            nickname = GetString(data, "N");
            country = GetString(data, "C");
            isGuest = data.ContainsKey("G") && data["G"] != null && Convert.ToBoolean(data["G"]);
            realRank = data.ContainsKey("Rk") && data["Rk"] != null ? Convert.ToInt32(data["Rk"]) : 0;
            rank = realRank > 0 ? realRank.ToString(CultureInfo.InvariantCulture) : "-";
            score = data.ContainsKey("S") && data["S"] != null ? (float)Convert.ToDouble(data["S"], CultureInfo.InvariantCulture) : 0f;

            scoreText = GetString(data, "ST");
            if (scoreText == null)
            {
                scoreText = type == RankingType.Ranking
                    ? Mathf.RoundToInt(score).ToString(CultureInfo.InvariantCulture)
                    : score.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static string GetString(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) && data[key] != null ? Convert.ToString(data[key], CultureInfo.InvariantCulture) : null;
        }
    }
}
