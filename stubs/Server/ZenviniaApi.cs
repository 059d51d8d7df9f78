// Stand-in for the ZENVINIA challenge server (/api/...): players, highscores, rankings, battles and rewards in memory.
// Every form carries AppID, PlayerID, Country, HashStamp and Auth = lower-case hex SHA-256 of AppID + PlayerID +
// HashStamp + the app's AMPWFX code (the server's own configuration, below); a form whose Auth does not match is
// answered {"Error":{...}}. Ghosts (a round's additional data) are kept at /ghost/<id>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
    public class ZenviniaApi
    {
        const string Additive = "additive";
        static readonly string[] Periods = { "day", "week", "month" };

        // The address the battle server and the ghosts are reached at (the HTTP server's own).
        public string Url = "http://127.0.0.1:5080";
        // The clock (tests may move it).
        public Func<DateTime> Now = () => DateTime.UtcNow;

        class Player
        {
            public string Id, Nick, Country, Device, Shopping, Data, Pub;
            public bool Guest;
            public string[] Friends = new string[0];
            public double Elo = 1000;
            public List<string> Pokes = new List<string>();
        }

        class Score { public string Player, Category, Text, Primary, Ghost; public double Value; public DateTime Time; }
        class Elo { public string Player; public double Change; public DateTime Time; }

        class Battle
        {
            public int Id, Rounds;
            public string A, B, Pub;
            public bool Bot, Cancelled;
            public List<double?[]> Scores = new List<double?[]>();
            public List<string[]> Texts = new List<string[]>();
            public int Side(string player) { return player == A ? 0 : 1; }
            public string Other(string player) { return player == A ? B : A; }
        }

        // The apps' AMPWFX codes: the secret each app shares with the server, never sent
        readonly Dictionary<string, string> apps = new Dictionary<string, string> { { "cell-connect", "CC-7f3a9d" } };
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly List<Score> scores = new List<Score>();
        readonly List<Elo> elos = new List<Elo>();
        readonly List<Battle> battles = new List<Battle>();
        readonly Dictionary<string, string> ghosts = new Dictionary<string, string>();
        // rewards answered by CheckReward: the request's stamp -> player, code
        readonly Dictionary<string, string[]> rewardStamps = new Dictionary<string, string[]>();
        readonly HashSet<string> rewarded = new HashSet<string>();
        int nextId = 1;

        // The reply's bytes, or null for a path it does not serve.
        public byte[] Handle(string method, string path, Dictionary<string, string> form, string body)
        {
            if (path.StartsWith("/ghost/"))
            {
                string key = path.Substring(7);
                if (method == "POST")
                {
                    if (!Authentic(form))
                        return Reply(Error("wrong Auth"));
                    ghosts[key] = Get(form, "AD") ?? "";
                    return Reply(new Dictionary<string, object>());
                }
                return ghosts.TryGetValue(key, out string ghost) ? Encoding.UTF8.GetBytes(ghost) : null;
            }
            string call = path.Substring(5);
            if (!Authentic(form))
                return Reply(Error("wrong Auth for " + call));
            string me = Get(form, "PlayerID");
            if (call != "GetGuestId" && call != "GetApplicationInfo" && call != "GetUTC" && call != "MergePlayer")
                Me(form);
            Dictionary<string, object> reply;
            switch (call)
            {
                case "GetApplicationInfo": reply = Obj("Config", Obj("URL", Url, "PlayerOrder", "abab")); break;
                case "GetUTC": reply = Obj("C", Now().ToString("o", CultureInfo.InvariantCulture)); break;
                case "GetGuestId":
                    var guest = Me(form, "G" + (nextId++));
                    guest.Guest = true;
                    guest.Nick = Get(form, "Nickname") ?? guest.Nick;
                    guest.Data = Get(form, "AdditionalData");
                    guest.Device = Get(form, "DeviceID");
                    reply = Obj("GId", guest.Id, "Pub", guest.Pub);
                    break;
                case "SetPlayerData":
                    var p = Me(form);
                    p.Nick = Get(form, "Nickname") ?? p.Nick;
                    p.Friends = Array(form, "Friends") ?? p.Friends;
                    p.Data = Get(form, "AdditionalData") ?? p.Data;
                    p.Device = Get(form, "DeviceID") ?? p.Device;
                    p.Shopping = Get(form, "ShoppingData") ?? p.Shopping;
                    p.Guest = false;
                    reply = Obj("Pub", p.Pub, "SHP", p.Shopping);
                    break;
                case "MergePlayer": reply = Merge(Get(form, "OldPlayerID"), Get(form, "NewPlayerID"), Get(form, "Nickname")); break;
                case "RegisterDevice": Me(form).Device = Get(form, "DeviceID"); reply = Obj(); break;
                case "UnregisterDevice": Me(form).Device = null; reply = Obj(); break;
                case "ReportHighscore": reply = ReportHighscore(me, form); break;
                case "GetHighscores": reply = List(me, Highscores(Get(form, "Category") ?? "open", null, null), form, null); break;
                case "GetFriendsHighscores": reply = List(me, Friends(me, Highscores(Get(form, "Category") ?? "open", null, null)), null, null); break;
                case "GetChallenges":
                    reply = List(me, Highscores(Get(form, "Category") ?? "open", "week", Get(form, "CountryOnly") == "true" ? players[me].Country : null), form, "week");
                    break;
                case "GetFriendsChallenges": reply = List(me, Friends(me, Highscores(Get(form, "Category") ?? "open", "week", null)), null, "week"); break;
                case "GetEloChallenges": reply = List(me, Ratings("week", Get(form, "CountryOnly") == "true" ? players[me].Country : null), form, "week"); break;
                case "GetFriendsEloChallenges": reply = List(me, Friends(me, Ratings("week", null)), null, "week"); break;
                case "GetRankings": reply = List(me, Ratings(Get(form, "RankingType"), null), form, Get(form, "RankingType") ?? "week"); break;
                case "GetFriendsRankings": reply = List(me, Friends(me, Ratings(null, null)), null, null); break;
                case "GetHighscoreInfo": reply = HighscoreInfo(Get(form, "OpponentID"), Get(form, "Category") ?? "open"); break;
                case "CheckReward": reply = CheckReward(me, form["HashStamp"]); break;
                case "AuthReward": reply = AuthReward(me, Get(form, "PrevHashStamp")); break;
                case "Random": reply = Get(form, "Action") == "Play" ? PlayRandom(me, form) : ReportRandom(me, form); break;
                case "Friends": reply = InitBattle(me, form); break;
                case "Invited": reply = Invited(me, form); break;
                case "ReportScore": reply = ReportScore(me, form); break;
                case "GetBattlesInfo":
                    reply = Obj("CB", battles.Where(b => !b.Cancelled && (b.A == me || b.B == me)).Select(b => (object)View(b, me)).ToList());
                    break;
                case "CancelBattle": reply = WithBattle(me, form, b => { b.Cancelled = true; return Obj(); }); break;
                case "Poke":
                    if (!players.ContainsKey(Get(form, "OpponentID") ?? ""))
                        return Reply(Error("no player " + Get(form, "OpponentID")));
                    players[form["OpponentID"]].Pokes.Add(me);
                    reply = Obj();
                    break;
                case "IsBattleStarted":
                    var ids = Array(form, "OpponentIDs") ?? new string[0];
                    reply = Obj("IsS", battles.Any(b => !b.Cancelled && ids.Contains(b.Other(me)) && (b.A == me || b.B == me)));
                    break;
                case "ReportEloResult": reply = EloResult(me, form, true); break;
                case "SimScore": reply = EloResult(me, form, false); break;
                case "GetAdditionalInfo":
                    reply = WithBattle(me, form, b => Obj("AD", ghosts.TryGetValue(GhostKey(b, b.Other(me)), out string g) ? g : null));
                    break;
                case "SetBattleData": reply = WithBattle(me, form, b => Obj("AD", Url + "/ghost/" + GhostKey(b, me))); break;
                default: return null;
            }
            return Reply(reply);
        }

        // ---- players ----

        bool Authentic(Dictionary<string, string> form)
        {
            string app = Get(form, "AppID") ?? "";
            string stamp = Get(form, "HashStamp");
            return stamp != null && apps.ContainsKey(app) && Get(form, "Auth") == Sha256(app + (Get(form, "PlayerID") ?? "") + stamp + apps[app]);
        }

        Player Me(Dictionary<string, string> form, string id = null)
        {
            id = id ?? Get(form, "PlayerID") ?? "";
            if (!players.TryGetValue(id, out Player p))
                players[id] = p = new Player { Id = id, Nick = id, Pub = "P" + (nextId++) };
            p.Country = Get(form, "Country") ?? p.Country;
            return p;
        }

        Dictionary<string, object> Merge(string oldId, string newId, string nick)
        {
            if (oldId == null || newId == null)
                return Error("MergePlayer needs OldPlayerID and NewPlayerID");
            players.TryGetValue(oldId, out Player old);
            if (!players.TryGetValue(newId, out Player p))
                players[newId] = p = new Player { Id = newId, Pub = old != null ? old.Pub : "P" + (nextId++), Elo = old != null ? old.Elo : 1000, Country = old?.Country };
            p.Nick = nick ?? p.Nick ?? newId;
            p.Guest = false;
            players.Remove(oldId);
            foreach (var s in scores.Where(s => s.Player == oldId)) s.Player = newId;
            foreach (var e in elos.Where(e => e.Player == oldId)) e.Player = newId;
            foreach (var b in battles) { if (b.A == oldId) b.A = newId; if (b.B == oldId) b.B = newId; }
            return Obj();
        }

        // ---- highscores and rankings ----

        Dictionary<string, object> ReportHighscore(string me, Dictionary<string, string> form)
        {
            if (!double.TryParse(Get(form, "Score"), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                return Error("ReportHighscore needs a Score");
            var score = new Score { Player = me, Category = Get(form, "Category") ?? "open", Value = value, Text = Get(form, "ScoreText"), Primary = Get(form, "PrimaryData"), Time = Now() };
            score.Ghost = Url + "/ghost/h" + (nextId++);
            scores.Add(score);
            return Obj("SAD", score.Ghost);
        }

        DateTime Start(string period)
        {
            DateTime day = Now().Date;
            switch (period)
            {
                case "day": return day;
                case "week": return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
                case "month": return new DateTime(day.Year, day.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                default: return DateTime.MinValue;
            }
        }

        int SecondsLeft(string period)
        {
            DateTime start = Start(period);
            DateTime end = period == "day" ? start.AddDays(1) : period == "month" ? start.AddMonths(1) : start.AddDays(7);
            return (int)(end - Now()).TotalSeconds;
        }

        // Each player's best score of the category in the period (the additive category adds up), best first.
        List<Dictionary<string, object>> Highscores(string category, string period, string country)
        {
            DateTime from = Start(period);
            return scores.Where(s => s.Category == category && s.Time >= from)
                .GroupBy(s => s.Player)
                .Select(g => category == Additive
                    ? new Score { Player = g.Key, Value = g.Sum(s => s.Value), Text = g.Sum(s => s.Value).ToString(CultureInfo.InvariantCulture) }
                    : g.OrderByDescending(s => s.Value).First())
                .Where(s => country == null || players[s.Player].Country == country)
                .OrderByDescending(s => s.Value)
                .Select(s => Row(s.Player, s.Value, s.Text))
                .ToList();
        }

        // Elo ratings (overall), or the points won in the period.
        List<Dictionary<string, object>> Ratings(string period, string country)
        {
            DateTime from = Start(period);
            return players.Values.Where(p => country == null || p.Country == country)
                .Select(p => new { p.Id, Points = period == null ? p.Elo : elos.Where(e => e.Player == p.Id && e.Time >= from).Sum(e => e.Change) })
                .Where(x => period == null || elos.Any(e => e.Player == x.Id && e.Time >= from))
                .OrderByDescending(x => x.Points)
                .Select(x => Row(x.Id, Math.Round(x.Points), null))
                .ToList();
        }

        Dictionary<string, object> Row(string id, double score, string text)
        {
            var p = players[id];
            return Obj("Id", id, "N", p.Nick, "S", score, "ST", text, "C", p.Country, "G", p.Guest);
        }

        List<Dictionary<string, object>> Friends(string me, List<Dictionary<string, object>> rows)
        {
            var p = players[me];
            return rows.Where(r => (string)r["Id"] == me || p.Friends.Contains((string)r["Id"])
                || players[(string)r["Id"]].Friends.Contains(me)).ToList();
        }

        // Ranks the rows; Hs the rows From..To (or From and Top), HP the player's own, Tot, E and WE.
        Dictionary<string, object> List(string me, List<Dictionary<string, object>> rows, Dictionary<string, string> form, string period)
        {
            for (int i = 0; i < rows.Count; i++)
                rows[i]["Rk"] = i + 1;
            var reply = Obj("Tot", rows.Count, "HP", rows.FirstOrDefault(r => (string)r["Id"] == me) ?? Row(me, 0, null));
            int from = Math.Max(1, Int(form, "From") ?? 1);
            int count = Int(form, "Top") ?? (Int(form, "To") is int to ? to - from + 1 : rows.Count);
            reply["Hs"] = rows.Skip(from - 1).Take(Math.Max(0, count)).ToList();
            if (period != null)
            {
                reply["E"] = SecondsLeft(period);
                reply["WE"] = SecondsLeft("week");
            }
            return reply;
        }

        Dictionary<string, object> HighscoreInfo(string id, string category)
        {
            var best = scores.Where(s => s.Player == id && s.Category == category).OrderByDescending(s => s.Value).FirstOrDefault();
            if (best == null)
                return Obj("HI", null);
            var info = Obj("Id", id, "N", players[id].Nick, "S", best.Value, "ST", best.Text, "PD", best.Primary, "Cat", category);
            if (ghosts.ContainsKey(best.Ghost.Substring(best.Ghost.LastIndexOf('/') + 1)))
                info["AD"] = best.Ghost;
            return Obj("HI", info);
        }

        // ---- rewards: the week's places in the challenges of every category, global ("challenge") and country ("challengec") ----

        Dictionary<string, object> CheckReward(string me, string stamp)
        {
            var rewards = Obj();
            var ranks = Obj();
            string week = Start("week").ToString("yyyyMMdd");
            foreach (string name in new[] { "challenge", "challengec" })
            {
                if (rewarded.Contains(me + name + week))
                    continue;
                string country = name == "challenge" ? null : players[me].Country;
                var best = scores.Select(s => s.Category).Distinct()
                    .Select(c => Highscores(c, "week", country).FindIndex(r => (string)r["Id"] == me) + 1)
                    .Where(rank => rank > 0).DefaultIfEmpty(0).Min();
                if (best == 0)
                    continue;
                rewards[name] = Obj("COINS", 100 / best);
                ranks[name] = Obj("Rk", best, "S", scores.Where(s => s.Player == me).Max(s => s.Value));
                rewarded.Add(me + name + week);
            }
            if (rewards.Count == 0)
                return Obj("E", 1);
            string code = Sha256(me + stamp + nextId++);
            rewardStamps[stamp] = new[] { me, code };
            return Obj("Rwd", rewards, "RwdI", ranks, "RwdC", code);
        }

        // The code of the reward answered to the player's earlier request with that stamp: once.
        Dictionary<string, object> AuthReward(string me, string previousStamp)
        {
            if (previousStamp == null || !rewardStamps.TryGetValue(previousStamp, out string[] reward) || reward[0] != me)
                return Obj("C", null);
            rewardStamps.Remove(previousStamp);
            return Obj("C", reward[1]);
        }

        // ---- battles: A started (or waits), B joined; Scores[round] = { A's, B's } ----

        Battle NewBattle(string a, string b, int rounds)
        {
            var battle = new Battle { Id = nextId++, A = a, B = b, Rounds = Math.Max(1, rounds) };
            battles.Add(battle);
            return battle;
        }

        int Round(Battle b) { return b.Scores.Count(r => r[0] != null && r[1] != null); }

        bool Completed(Battle b)
        {
            int need = b.Rounds / 2 + 1, done = Round(b);
            return b.Cancelled || done >= b.Rounds || Wins(b, 0) >= need || Wins(b, 1) >= need;
        }

        int Wins(Battle b, int side)
        {
            return b.Scores.Count(r => r[0] != null && r[1] != null && r[side] > r[1 - side]);
        }

        void Put(Battle b, string player, double score, string text)
        {
            int side = b.Side(player), round = b.Scores.FindIndex(r => r[side] == null);
            if (round < 0)
            {
                b.Scores.Add(new double?[2]);
                b.Texts.Add(new string[2]);
                round = b.Scores.Count - 1;
            }
            b.Scores[round][side] = score;
            b.Texts[round][side] = text ?? score.ToString(CultureInfo.InvariantCulture);
            if (b.Bot && b.Scores[round][1] == null)
            {
                b.Scores[round][1] = BotScore(player);
                b.Texts[round][1] = b.Scores[round][1].Value.ToString(CultureInfo.InvariantCulture);
            }
            if (Completed(b) && b.B != null && !b.Bot && Round(b) == b.Scores.Count)
            {
                int a = Wins(b, 0), o = Wins(b, 1);
                Rate(b.A, b.B, a > o ? 1 : a < o ? 0 : 0.5, true);
            }
        }

        // The bot plays the mean of the players' best scores (of every category but the additive one).
        double BotScore(string me)
        {
            var best = scores.Where(s => s.Category != Additive).GroupBy(s => s.Player).Select(g => g.Max(s => s.Value)).ToList();
            return best.Count == 0 ? 0 : Math.Round(best.Average());
        }

        Dictionary<string, object> View(Battle b, string me)
        {
            int side = b.Side(me), last = Round(b) - 1;
            string opponent = b.Bot ? "bot" : b.Other(me);
            Player o = opponent != null && players.ContainsKey(opponent) ? players[opponent] : null;
            var view = Obj("OId", opponent, "ON", b.Bot ? "Bot" : o?.Nick, "OG", o == null || o.Guest, "TR", b.Rounds, "CR", Round(b),
                "IC", Completed(b), "PT", !Completed(b) && !b.Scores.Any(r => r[side] != null && r[1 - side] == null), "PW", Wins(b, side), "OW", Wins(b, 1 - side),
                "SAD", Url + "/ghost/" + GhostKey(b, me));
            if (last >= 0)
            {
                view["PST"] = b.Texts[last][side];
                view["OST"] = b.Texts[last][1 - side];
                double? mine = b.Scores[last][side], theirs = b.Scores[last][1 - side];
                view["RW"] = mine > theirs ? "player" : mine < theirs ? "opponent" : "draw";
            }
            return view;
        }

        string GhostKey(Battle b, string player) { return "b" + b.Id + "-" + player + "-" + Round(b); }

        static double? Number(Dictionary<string, string> form, string key)
        {
            return double.TryParse(Get(form, key), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : (double?)null;
        }

        // Play: a human waiting for an opponent leaves the bot off (the round is then reported); else a battle with the bot.
        Dictionary<string, object> PlayRandom(string me, Dictionary<string, string> form)
        {
            if (battles.Any(b => b.B == null && b.Pub == null && !b.Cancelled && b.A != me))
                return Obj("BE", false);
            var battle = NewBattle(me, null, Int(form, "Rounds") ?? 1);
            battle.Bot = true;
            if (Number(form, "Score") is double score)
                Put(battle, me, score, Get(form, "ScoreText"));
            return Obj("BE", true, "BI", View(battle, me));
        }

        // Report: joins the battle of a human waiting for an opponent, or waits for one.
        Dictionary<string, object> ReportRandom(string me, Dictionary<string, string> form)
        {
            var battle = battles.FirstOrDefault(b => b.B == null && b.Pub == null && !b.Cancelled && !b.Bot && b.A != me);
            if (battle != null)
                battle.B = me;
            else
                battle = NewBattle(me, null, Int(form, "Rounds") ?? 1);
            if (Number(form, "Score") is double score)
                Put(battle, me, score, Get(form, "ScoreText"));
            return Obj("SAD", Url + "/ghost/" + GhostKey(battle, me));
        }

        // A battle with each friend named, or, with none, one that whoever has the player's Pub joins (Invited).
        Dictionary<string, object> InitBattle(string me, Dictionary<string, string> form)
        {
            var ids = Array(form, "OpponentIDs") ?? new string[0];
            var created = new List<Battle>();
            foreach (string id in ids.Length == 0 ? new string[] { null } : ids)
            {
                var battle = NewBattle(me, id, Int(form, "Rounds") ?? 1);
                if (id == null)
                    battle.Pub = players[me].Pub;
                else if (!players.ContainsKey(id))
                    players[id] = new Player { Id = id, Nick = id, Pub = "P" + (nextId++) };
                if (Number(form, "Score") is double score)
                    Put(battle, me, score, Get(form, "ScoreText"));
                created.Add(battle);
            }
            return Obj("SAD", Url + "/ghost/" + GhostKey(created[0], me));
        }

        Dictionary<string, object> Invited(string me, Dictionary<string, string> form)
        {
            string pub = Get(form, "Pub");
            var inviter = players.Values.FirstOrDefault(p => p.Pub == pub);
            if (inviter == null || inviter.Id == me)
                return Error("no invitation " + pub);
            var battle = battles.FirstOrDefault(b => b.Pub == pub && b.B == null && !b.Cancelled) ?? NewBattle(inviter.Id, null, Int(form, "Rounds") ?? 1);
            battle.B = me;
            return Obj("BI", View(battle, me));
        }

        Dictionary<string, object> WithBattle(string me, Dictionary<string, string> form, Func<Battle, Dictionary<string, object>> answer)
        {
            string opponent = Get(form, "OpponentID");
            var battle = battles.LastOrDefault(b => !b.Cancelled && (b.A == me || b.B == me) && (b.Bot ? opponent == "bot" : b.Other(me) == opponent));
            return battle == null ? Error("no battle with " + opponent) : answer(battle);
        }

        Dictionary<string, object> ReportScore(string me, Dictionary<string, string> form)
        {
            if (!(Number(form, "Score") is double score))
                return Error("ReportScore needs a Score");
            return WithBattle(me, form, b =>
            {
                if (Completed(b))
                    return Error("the battle with " + Get(form, "OpponentID") + " is over");
                Put(b, me, score, Get(form, "ScoreText"));
                return View(b, me);
            });
        }

        // Elo with K = 32; "player"/"me" the player won, "opponent" lost, else a draw. PR and OR the new ratings.
        Dictionary<string, object> EloResult(string me, Dictionary<string, string> form, bool store)
        {
            string opponent = Get(form, "OpponentID");
            if (opponent == null || !players.ContainsKey(opponent))
                return Error("no player " + opponent);
            string winner = Get(form, "Winner");
            double result = winner == "player" || winner == "me" ? 1 : winner == "opponent" ? 0 : 0.5;
            var change = Rate(me, opponent, result, store);
            return Obj("PR", Obj("Id", me, "S", Math.Round(players[me].Elo + (store ? 0 : change[0]))),
                "OR", Obj("Id", opponent, "S", Math.Round(players[opponent].Elo + (store ? 0 : change[1]))));
        }

        double[] Rate(string a, string b, double result, bool store)
        {
            double expected = 1 / (1 + Math.Pow(10, (players[b].Elo - players[a].Elo) / 400));
            double change = 32 * (result - expected);
            if (store)
            {
                players[a].Elo += change;
                players[b].Elo -= change;
                elos.Add(new Elo { Player = a, Change = change, Time = Now() });
                elos.Add(new Elo { Player = b, Change = -change, Time = Now() });
            }
            return new[] { change, -change };
        }

        // ---- helpers ----

        static string Get(Dictionary<string, string> form, string key)
        {
            return form != null && form.TryGetValue(key, out string value) ? value : null;
        }

        static int? Int(Dictionary<string, string> form, string key)
        {
            return int.TryParse(Get(form, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : (int?)null;
        }

        static string[] Array(Dictionary<string, string> form, string key)
        {
            string json = Get(form, key);
            return json == null ? null : JsonConvert.DeserializeObject<string[]>(json);
        }

        static Dictionary<string, object> Obj(params object[] pairs)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        static Dictionary<string, object> Error(string message)
        {
            return Obj("Error", Obj("Message", message));
        }

        static byte[] Reply(Dictionary<string, object> reply)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
        }

        static string Sha256(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
