// Stand-in for the Facebook SDK sign-in: logs in as the account the host names (--fb-user ID:NAME),
// hands out an access token and a picture URL on the local server; without an account the login fails.
using System;

namespace Facebook
{
    public static class FacebookSignIn
    {
        // The device's Facebook account as "ID:NAME", set by the host; null or empty: none.
        public static string User { get; set; }

        // Base URL of the picture server (the local server stand-in); empty: no picture.
        public static string PictureServer { get; set; }

        public static bool IsLoggedIn { get; private set; }
        public static string UserId { get; private set; }
        public static string UserName { get; private set; }
        public static string AccessToken { get; private set; }
        public static string PictureUrl { get; private set; }

        // Logs in as User; returns false with the reason when there is no account to log in with.
        public static bool Login(out string error)
        {
            error = null;
            string user = User == null ? string.Empty : User.Trim();
            int colon = user.IndexOf(':');
            string id = colon < 0 ? user : user.Substring(0, colon).Trim();
            string name = colon < 0 ? string.Empty : user.Substring(colon + 1).Trim();
            if (id.Length == 0)
            {
                error = "No Facebook account on this device";
                return false;
            }
            UserId = id;
            UserName = name.Length > 0 ? name : id;
            AccessToken = Guid.NewGuid().ToString("N");
            PictureUrl = string.IsNullOrEmpty(PictureServer) ? string.Empty
                : PictureServer.TrimEnd('/') + "/avatar/" + Uri.EscapeDataString(id);
            IsLoggedIn = true;
            return true;
        }

        public static void Logout()
        {
            IsLoggedIn = false;
            UserId = null;
            UserName = null;
            AccessToken = null;
            PictureUrl = null;
        }
    }
}
