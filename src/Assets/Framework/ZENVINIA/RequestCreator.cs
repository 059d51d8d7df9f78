using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;

namespace ZENVINIA
{
    /// <summary>
    /// Builds the form fields of every ZENVINIA request.
    /// Every form holds "AppID", "PlayerID" and "Country" (the device's localization), the call's own fields
    /// (floats in invariant culture, bools as "true"/"false", arrays as JSON, null arguments left out),
    /// and "HashStamp" and "Auth" from AddHashStampAndAuth.
    /// </summary>
    public static class RequestCreator
    {
        /// <summary> The stamp of the last form stamped by AddHashStampAndAuth. </summary>
        public static string lastHashStamp;

        private static readonly object stampLock = new object();
        private static long stampCounter;

        /// <summary>
        /// Adds "HashStamp" (a fresh stamp: unix time in milliseconds, a dot and a running number) and
        /// "Auth" = lower-case hex SHA-256 of the UTF-8 text AppID + PlayerID + HashStamp + AMPWFX code,
        /// where AppID and PlayerID are the form's fields ("" when missing) and the AMPWFX code is ZENVINIARequests.ampwfxCode.
        /// Stores the stamp in lastHashStamp. Thread-safe.
        /// </summary>
        public static Dictionary<string, string> AddHashStampAndAuth(Dictionary<string, string> form)
        {
            lock (stampLock)
            {
                stampCounter++;
                string stamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture) + "." + stampCounter.ToString(CultureInfo.InvariantCulture);

                string appId;
                string playerId;
                form.TryGetValue("AppID", out appId);
                form.TryGetValue("PlayerID", out playerId);

                form["HashStamp"] = stamp;
                form["Auth"] = Sha256Hex((appId ?? string.Empty) + (playerId ?? string.Empty) + stamp + (ZENVINIARequests.ampwfxCode ?? string.Empty));
                lastHashStamp = stamp;
                return form;
            }
        }

        public static Dictionary<string, string> GetApplicationInfoFromServer()
        {
            return AddHashStampAndAuth(CreateForm());
        }

        public static Dictionary<string, string> GetTimeStamp()
        {
            return AddHashStampAndAuth(CreateForm());
        }

        public static Dictionary<string, string> GetRewardFromServer()
        {
            return AddHashStampAndAuth(CreateForm());
        }

        public static Dictionary<string, string> AuthRewardFromServer(string previousHashstamp)
        {
            var form = CreateForm();
            Put(form, "PrevHashStamp", previousHashstamp);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> InitBattleOnServer(string[] opponentIds, string[] opponentNames, int totalRounds, float? score, string scoreText, string primaryData, bool withAD)
        {
            var form = CreateForm();
            Put(form, "OpponentIDs", opponentIds);
            Put(form, "OpponentNames", opponentNames);
            Put(form, "Rounds", totalRounds);
            Put(form, "Score", score);
            Put(form, "ScoreText", scoreText);
            Put(form, "PrimaryData", primaryData);
            Put(form, "WithAD", withAD);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetBattlesInfoFromServer(string deviceId, bool withAdditionalData)
        {
            var form = CreateForm();
            Put(form, "DeviceID", deviceId);
            Put(form, "WithAD", withAdditionalData);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> ReportScoreToServer(string opponentId, float score, string scoreText, int roundStamp, string primaryData, bool withAD)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            Put(form, "Score", score);
            Put(form, "ScoreText", scoreText);
            Put(form, "RoundStamp", roundStamp);
            Put(form, "PrimaryData", primaryData);
            Put(form, "WithAD", withAD);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> ReportEloResultToServer(string opponentId, string winner)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            Put(form, "Winner", winner);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> SimulateDuelScore(string opponentId, string winner)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            Put(form, "Winner", winner);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetAdditionalDataFromServer(string opponentId)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> SetBattleDataOnServer(string opponentId)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            return AddHashStampAndAuth(form);
        }

        /// <summary> A ghost is fetched from its url as it is (GET): no form. </summary>
        public static Dictionary<string, string> GetAdditionalDataFromGhostServer(string serverUrl)
        {
            return null;
        }

        public static Dictionary<string, string> SetBattleDataOnGhostServer(string serverUrl, string additionalData)
        {
            var form = CreateForm();
            Put(form, "AD", additionalData);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetGuestIdFromServer(string nickname, string additionalData, string deviceID)
        {
            var form = CreateForm();
            Put(form, "Nickname", nickname);
            Put(form, "AdditionalData", additionalData);
            Put(form, "DeviceID", deviceID);
            return AddHashStampAndAuth(form);
        }

        /// <summary> Asks for an opponent (or a bot) of a random battle; shares the url with ReportRandomBattleOnServer ("Action" tells them apart). </summary>
        public static Dictionary<string, string> PlayRandomBattleOnServer(int totalRounds, float? score, string scoreText, string primaryData)
        {
            var form = CreateForm();
            Put(form, "Action", "Play");
            Put(form, "Rounds", totalRounds);
            Put(form, "Score", score);
            Put(form, "ScoreText", scoreText);
            Put(form, "PrimaryData", primaryData);
            return AddHashStampAndAuth(form);
        }

        /// <summary> Starts a random battle with the player's score; shares the url with PlayRandomBattleOnServer ("Action" tells them apart). </summary>
        public static Dictionary<string, string> ReportRandomBattleOnServer(int totalRounds, float? score, string scoreText, string primaryData)
        {
            var form = CreateForm();
            Put(form, "Action", "Report");
            Put(form, "Rounds", totalRounds);
            Put(form, "Score", score);
            Put(form, "ScoreText", scoreText);
            Put(form, "PrimaryData", primaryData);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> PlayInvitedBattleOnServer(int totalRounds, string pub)
        {
            var form = CreateForm();
            Put(form, "Rounds", totalRounds);
            Put(form, "Pub", pub);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> CancelBattleOnServer(string opponentId)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> MergePlayerOnServer(string oldPlayerId, string newPlayerId, string nickname)
        {
            var form = CreateForm();
            Put(form, "OldPlayerID", oldPlayerId);
            Put(form, "NewPlayerID", newPlayerId);
            Put(form, "Nickname", nickname);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> PokeOnServer(string opponentId)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> RegisterDeviceOnServer(string deviceId)
        {
            var form = CreateForm();
            Put(form, "DeviceID", deviceId);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> UnregisterDeviceOnServer(string deviceId)
        {
            var form = CreateForm();
            Put(form, "DeviceID", deviceId);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> IsBattleStartedOnServer(string[] opponentIds, bool isPub)
        {
            var form = CreateForm();
            Put(form, "OpponentIDs", opponentIds);
            Put(form, "IsPub", isPub);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> SetPlayerDataOnServer(string nickname, string[] friendsIds, string realName, string additionalData, string deviceId, string shoppingData)
        {
            var form = CreateForm();
            Put(form, "Nickname", nickname);
            Put(form, "Friends", friendsIds);
            Put(form, "RealName", realName);
            Put(form, "AdditionalData", additionalData);
            Put(form, "DeviceID", deviceId);
            Put(form, "ShoppingData", shoppingData);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> ReportHighscoreToServer(string category, float score, string scoreText, string primaryData)
        {
            var form = CreateForm();
            Put(form, "Category", category);
            Put(form, "Score", score);
            Put(form, "ScoreText", scoreText);
            Put(form, "PrimaryData", primaryData);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetFriendsHighscoresFromServer(string category)
        {
            var form = CreateForm();
            Put(form, "Category", category);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetFriendsRankingsFromServer()
        {
            return AddHashStampAndAuth(CreateForm());
        }

        public static Dictionary<string, string> GetHighscoresFromServer(string category, int top, int? from)
        {
            var form = CreateForm();
            Put(form, "Category", category);
            Put(form, "Top", top);
            Put(form, "From", from);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetRankingsFromServer(int top, int? from, string rankingType)
        {
            var form = CreateForm();
            Put(form, "Top", top);
            Put(form, "From", from);
            Put(form, "RankingType", rankingType);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetHighscoreInfo(string opponentId, string category)
        {
            var form = CreateForm();
            Put(form, "OpponentID", opponentId);
            Put(form, "Category", category);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetChallenges(string from, string to, bool country, string category)
        {
            var form = CreateForm();
            Put(form, "From", from);
            Put(form, "To", to);
            Put(form, "CountryOnly", country);
            Put(form, "Category", category);
            return AddHashStampAndAuth(form);
        }

        public static Dictionary<string, string> GetFriendsChallenges(string category)
        {
            var form = CreateForm();
            Put(form, "Category", category);
            return AddHashStampAndAuth(form);
        }

        private static Dictionary<string, string> CreateForm()
        {
            var form = new Dictionary<string, string>();
            Put(form, "AppID", ZENVINIARequests.appID);
            Put(form, "PlayerID", ZENVINIARequests.playerID);
            Put(form, "Country", PluginManager.GetDeviceLocalization());
            return form;
        }

        private static void Put(Dictionary<string, string> form, string key, string value)
        {
            if (value != null)
            {
                form[key] = value;
            }
        }

        private static void Put(Dictionary<string, string> form, string key, string[] values)
        {
            if (values != null)
            {
                form[key] = Json.Serialize(values);
            }
        }

        private static void Put(Dictionary<string, string> form, string key, int? value)
        {
            if (value.HasValue)
            {
                form[key] = value.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static void Put(Dictionary<string, string> form, string key, float? value)
        {
            if (value.HasValue)
            {
                form[key] = value.Value.ToString("R", CultureInfo.InvariantCulture);
            }
        }

        private static void Put(Dictionary<string, string> form, string key, bool value)
        {
            form[key] = value ? "true" : "false";
        }

        private static string Sha256Hex(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                var hex = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
