using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZENVINIA
{
    /// <summary>
    /// The highscore of one player with its ghost, as the server sends it in "HI":
    /// "Id" player id, "N" nickname, "S" score, "ST" score text, "PD" primary data,
    /// "AD" url of the ghost's additional data (fetched with ZENVINIARequests.GetAdditionalDataFromGhost), "A" avatar id, "Cat" category.
    /// </summary>
    public class HighscoreInfo
    {
        public string id;
        public string nickname;
        public float score;
        public string scoreText;
        public string primaryData;
        public string additionalDataUrl;
        public string avatarId;
        public string category;

        public HighscoreInfo(Dictionary<string, object> data)
        {
            id = GetString(data, "Id");
            nickname = GetString(data, "N");
            score = data.ContainsKey("S") && data["S"] != null ? (float)Convert.ToDouble(data["S"], CultureInfo.InvariantCulture) : 0f;
            scoreText = GetString(data, "ST");
            primaryData = GetString(data, "PD");
            additionalDataUrl = GetString(data, "AD");
            avatarId = GetString(data, "A");
            category = GetString(data, "Cat");
        }

        private static string GetString(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) && data[key] != null ? Convert.ToString(data[key], CultureInfo.InvariantCulture) : null;
        }
    }
}
