using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// Avatars and categories of the game, read once from Resources/ZENVINIAConfiguration.
    /// Avatars are listed from the weakest to the best; the same Avatar objects are handed out every time.
    /// </summary>
    public static class ConfigurationManager
    {
        private static List<Avatar> avatars;
        private static List<Category> categories;

        public static List<Avatar> GetAvatars()
        {
            Load();
            return avatars;
        }

        public static Avatar GetAvatar(string avatarId)
        {
            return GetAvatars().Find(x => x.avatarId == avatarId);
        }

        public static List<Category> GetCategories()
        {
            Load();
            return categories;
        }

        public static bool IsCorrectCategory(string categoryId)
        {
            return GetCategories().Exists(x => x.categoryId == categoryId);
        }

        public static void UpdateAvatarLevel(string avatarId, int level)
        {
            Avatar avatar = GetAvatar(avatarId);
            if (avatar == null)
            {
                ZENVINIARequests.LogError("UpdateAvatarLevel: no avatar " + avatarId);
                return;
            }
            avatar.level = level;
        }

        /// <summary>
        /// The first avatar after the given one that the player does not own, or null.
        /// </summary>
        public static Avatar GetLowestUnavailableAvatarAboveGiven(string avatarId)
        {
            return FirstUnavailableFrom(GetAvatars().FindIndex(x => x.avatarId == avatarId) + 1);
        }

        /// <summary>
        /// The first avatar after the given one that the player does not own; when the given one is the best avatar,
        /// the given one itself if the player does not own it; else null.
        /// </summary>
        public static Avatar GetLowestUnavailableAvatarAboveOrEqualIfMaxGiven(string avatarId)
        {
            List<Avatar> list = GetAvatars();
            int index = list.FindIndex(x => x.avatarId == avatarId);
            if (index == list.Count - 1)
            {
                return FirstUnavailableFrom(index);
            }
            return FirstUnavailableFrom(index + 1);
        }

        private static Avatar FirstUnavailableFrom(int start)
        {
            for (int i = Math.Max(start, 0); i < avatars.Count; i++)
            {
                if (!avatars[i].isAvailable)
                {
                    return avatars[i];
                }
            }
            return null;
        }

        private static void Load()
        {
            if (avatars != null)
            {
                return;
            }

            avatars = new List<Avatar>();
            categories = new List<Category>();

            TextAsset file = Resources.Load<TextAsset>("ZENVINIAConfiguration");
            var data = file == null ? null : Json.Deserialize(file.text) as Dictionary<string, object>;
            if (data == null)
            {
                ZENVINIARequests.LogError("ZENVINIAConfiguration is missing or broken");
                return;
            }

            foreach (Dictionary<string, object> entry in (List<object>)data["Categories"])
            {
                categories.Add(new Category((string)entry["Name"], (string)entry["Id"], Resources.Load<Sprite>((string)entry["Sprite"])));
            }

            foreach (Dictionary<string, object> entry in (List<object>)data["Avatars"])
            {
                var avatar = new Avatar((string)entry["Name"], (string)entry["Id"], (string)entry["InappId"], Resources.Load<Sprite>((string)entry["Sprite"]));
                avatar.isAvailable = (bool)entry["Available"];
                avatar.level = entry["Level"] == null ? (int?)null : Convert.ToInt32(entry["Level"]);
                avatars.Add(avatar);
            }
        }
    }
}
