// Stand-in for the game's web service (client.php): players, friends, statuses, challenges and rooms in memory.
// Also the version file (/{Platform}.txt), the Facebook pictures (/avatar/ID) that the sign-in stand-in hands out,
// and the pushes it sends (a challenge to the challenged, a room to the challenger) at /push/TOKEN for the push stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
    public class WebApi
    {
        const string Version = "1.0";
        static readonly TimeSpan ChallengeLife = TimeSpan.FromSeconds(15); // the challenger waits 15 s for the room
        static readonly byte[] Picture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        static readonly string[][] Bots = { new[] { "AI_1", "Mia" }, new[] { "AI_2", "Leo" }, new[] { "AI_3", "Zoe" }, new[] { "AI_4", "Max" } };

        class User
        {
            public string Id, Name, Status = "offline", DeviceToken;
            public bool Facebook;
            public int Coins, Wins, Loses, Points;
        }

        class Challenge
        {
            public int Id, Coin;
            public string From, To, RoomId;
            public DateTime At;
            public bool Delivered;
        }

        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly List<Challenge> challenges = new List<Challenge>(); // A asks B
        readonly List<Challenge> rooms = new List<Challenge>();      // B opened RoomId for A (From = B, To = A)
        readonly Dictionary<string, List<string>> pushes = new Dictionary<string, List<string>>(); // by device token
        readonly Random random = new Random();
        int nextId = 1;

        // The base URL of the pictures (this server).
        public string Address = "http://127.0.0.1:5080";

        // The reply's bytes, or null for a path it does not serve.
        public byte[] Handle(string path, Dictionary<string, string> form)
        {
            if (path.StartsWith("/avatar/"))
                return Picture;
            if (path.StartsWith("/push/"))
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Take(path.Substring(6))));
            if (path.EndsWith(".txt") && path.LastIndexOf('/') == 0)
                return Encoding.UTF8.GetBytes(Version + "\n");
            if (path != "/client.php")
                return null;
            string method = Field(form, "method");
            object reply = method switch
            {
                "ConcurrentUsers" => Results(new { ccu = users.Values.Count(u => u.Status == "free" || u.Status == "busy") }),
                "FacebookLogin" => Login(form),
                "SetMPParams" => SetStats(form),
                "GetMPParams" => Results(Stats(Get(Field(form, "fbid")))),
                "AddDeviceToken" => Results(new { devicetoken = Get(Field(form, "fbid")).DeviceToken = Field(form, "devicetoken") }),
                "UpdateUserStatus" => Results(new { userstatus = Get(Field(form, "fbid")).Status = Field(form, "userstatus") }),
                "AddCoin" => Results(new { coin = Get(Field(form, "fbid")).Coins = Number(form, "coin") }),
                "GetFacebookFriend" => new { result = Friends(Field(form, "fbid")) },
                "GetAIInfo" => Bot(),
                "Challenge" => Send(form),
                "RetriveChallenge" => Retrieve(Field(form, "fbid")),
                "ChallengeResponse" => Respond(form),
                "CreateRoom" => CreateRoom(form),
                "RetriveRoomChallenge" => RetrieveRoom(Field(form, "fbid")),
                "DeleteRoomChallenge" => Results(new { deleted = rooms.RemoveAll(r => r.Id == Number(form, "roomchallengeid")) }),
                _ => new { Error = new { Type = "Method", Message = "unknown method " + method } }
            };
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
        }

        static string Field(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : string.Empty;
        }

        static int Number(Dictionary<string, string> form, string key)
        {
            int value;
            int.TryParse(Field(form, key), out value);
            return value;
        }

        static object Results(object results)
        {
            return new { results };
        }

        static object Stats(User u)
        {
            return new { wins = u.Wins, loses = u.Loses, points = u.Points };
        }

        User Get(string id)
        {
            User user;
            if (!users.TryGetValue(id, out user))
                users[id] = user = new User { Id = id, Name = id };
            return user;
        }

        string PictureOf(string id)
        {
            return Address + "/avatar/" + Uri.EscapeDataString(id);
        }

        object Login(Dictionary<string, string> form)
        {
            var user = Get(Field(form, "fbid"));
            user.Facebook = true;
            user.DeviceToken = Field(form, "devicetoken");
            string nickname = Field(form, "nickname");
            if (nickname.Length > 0 && nickname != "Guest")
                user.Name = nickname;
            return Results(new { id = user.Id, mp = Stats(user) });
        }

        object SetStats(Dictionary<string, string> form)
        {
            var user = Get(Field(form, "fbid"));
            user.Wins = Number(form, "wins");
            user.Loses = Number(form, "loses");
            user.Points = Number(form, "points");
            return Results(Stats(user));
        }

        // Every other player who logged in with Facebook
        object Friends(string id)
        {
            return users.Values.Where(u => u.Facebook && u.Id != id)
                .Select(u => new { fbid = u.Id, fbname = u.Name, fbpicture = PictureOf(u.Id) }).ToArray();
        }

        object Bot()
        {
            var bot = Bots[random.Next(Bots.Length)];
            return Results(new { userID = bot[0], userName = bot[1], imagePath = PictureOf(bot[0]) });
        }

        // A challenges B: refused while either has an open challenge (the older one wins) or B is not free
        object Send(Dictionary<string, string> form)
        {
            string from = Field(form, "fbid"), to = Field(form, "opponentfbid");
            challenges.RemoveAll(c => DateTime.UtcNow - c.At > ChallengeLife);
            if (challenges.Any(c => c.From == from || c.To == from))
                return Results(new { message = "-1" });
            if (challenges.Any(c => c.From == to || c.To == to))
                return Results(new { message = "1" });
            if (Get(to).Status != "free")
                return Results(new { message = "0" });
            challenges.Add(new Challenge { Id = nextId++, From = from, To = to, Coin = Number(form, "coin"), At = DateTime.UtcNow });
            Push(to, "challenge");
            return Results(new { opponnentStatus = "free" });
        }

        // B's open challenge, handed out once
        object Retrieve(string id)
        {
            var c = challenges.FirstOrDefault(x => x.To == id && !x.Delivered && DateTime.UtcNow - x.At <= ChallengeLife);
            if (c == null)
                return Results(new { });
            c.Delivered = true;
            return Results(new { challengeid = c.Id, fbid = c.From, fbname = Get(c.From).Name, coin = c.Coin });
        }

        object Respond(Dictionary<string, string> form)
        {
            string me = Field(form, "fbid"), challenger = Field(form, "opponentfbid");
            challenges.RemoveAll(c => c.From == challenger && c.To == me);
            return Results(new { userstatus = Get(challenger).Status, opponentfbid = challenger });
        }

        object CreateRoom(Dictionary<string, string> form)
        {
            var room = new Challenge { Id = nextId++, From = Field(form, "fbid"), To = Field(form, "opponentfbid"), Coin = Number(form, "coin"), RoomId = Field(form, "roomid"), At = DateTime.UtcNow };
            rooms.Add(room);
            Push(room.To, "room");
            return Results(new { roomchallengeid = room.Id });
        }

        // A push to the player's device, if it registered one
        void Push(string id, string message)
        {
            string token = Get(id).DeviceToken;
            if (string.IsNullOrEmpty(token))
                return;
            if (!pushes.ContainsKey(token))
                pushes[token] = new List<string>();
            pushes[token].Add(message);
        }

        List<string> Take(string token)
        {
            List<string> waiting;
            if (!pushes.Remove(token, out waiting))
                waiting = new List<string>();
            return waiting;
        }

        object RetrieveRoom(string id)
        {
            var r = rooms.FirstOrDefault(x => x.To == id);
            if (r == null)
                return Results(new { });
            return Results(new { fbid = r.From, roomid = r.RoomId, fbname = Get(r.From).Name, roomchallengeid = r.Id, coin = r.Coin });
        }
    }
}
