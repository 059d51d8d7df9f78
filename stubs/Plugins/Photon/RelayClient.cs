// Stand-in for Photon's client library (ExitGames.Client.Photon): the connection to the Photon relay
// stand-in (stubs/Server). It finds, creates and joins two-player rooms for a bet and passes events
// (code, Hashtable) to the other player in the room. Wire: one JSON object a line over TCP, the Hashtable
// as a JSON object (Newtonsoft.Json). The callbacks run on the connection's receiving thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ExitGames.Client.Photon
{
    public class RelayClient
    {
        // connected to the relay
        public event Action Connected;
        // in a room: its name, the slot (1 = created it, 2 = joined it) and its bet
        public event Action<string, int, int> Joined;
        // a room request failed: the request ("join_random", "create", "join") and the reason
        public event Action<string, string> JoinFailed;
        // the room has both players
        public event Action PeerJoined;
        // the other player left the room or lost the connection
        public event Action PeerLeft;
        public event Action<byte, Hashtable> EventReceived;
        // the connection could not be made or was lost (not raised after Disconnect())
        public event Action Disconnected;

        private readonly object sync = new object();
        private TcpClient tcp;
        private StreamWriter writer;
        private bool isClosed;
        private int isDone;

        public void Connect(string host, int port)
        {
            var thread = new Thread(() => Run(host, port));
            thread.IsBackground = true;
            thread.Name = "RelayClient";
            thread.Start();
        }

        public void JoinRandom(int bet)
        {
            Write(new JObject { { "op", "join_random" }, { "bet", bet } });
        }

        public void Create(string name, int bet)
        {
            Write(new JObject { { "op", "create" }, { "room", name }, { "bet", bet } });
        }

        public void Join(string name, int bet)
        {
            Write(new JObject { { "op", "join" }, { "room", name }, { "bet", bet } });
        }

        public void Send(byte code, Hashtable data)
        {
            Write(new JObject { { "op", "event" }, { "code", code }, { "data", ToJson(data) } });
        }

        public void Disconnect()
        {
            lock (sync)
            {
                isClosed = true;
                if (tcp != null)
                    tcp.Close();
            }
        }

        private void Run(string host, int port)
        {
            StreamReader reader;
            try
            {
                var client = new TcpClient();
                lock (sync)
                {
                    if (isClosed)
                        return;
                    tcp = client;
                }
                client.NoDelay = true;
                client.Connect(host, port);
                NetworkStream stream = client.GetStream();
                lock (sync)
                {
                    if (isClosed)
                        return;
                    writer = new StreamWriter(stream, new UTF8Encoding(false));
                    writer.NewLine = "\n";
                    writer.AutoFlush = true;
                }
                reader = new StreamReader(stream, new UTF8Encoding(false));
            }
            catch (Exception)
            {
                Lost();
                return;
            }

            Raise(Connected);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                        Receive(JObject.Parse(line));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (JsonException)
            {
            }
            Lost();
        }

        private void Receive(JObject message)
        {
            switch ((string)message["op"])
            {
                case "joined":
                    if (Joined != null)
                        Joined((string)message["room"], (int)message["slot"], (int)message["bet"]);
                    break;
                case "error":
                    if (JoinFailed != null)
                        JoinFailed((string)message["req"], (string)message["reason"]);
                    break;
                case "peer_joined":
                    Raise(PeerJoined);
                    break;
                case "peer_left":
                    Raise(PeerLeft);
                    break;
                case "event":
                    if (EventReceived != null)
                        EventReceived((byte)(int)message["code"], ToHashtable(message["data"] as JObject));
                    break;
            }
        }

        private void Write(JObject message)
        {
            lock (sync)
            {
                if (isClosed || writer == null)
                    return;
                try
                {
                    writer.WriteLine(message.ToString(Formatting.None));
                }
                catch (IOException)
                {
                    // the receiving thread sees the broken connection and reports it
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private void Lost()
        {
            lock (sync)
            {
                if (tcp != null)
                    tcp.Close();
                if (isClosed)
                    return;
                isClosed = true;
            }
            if (Interlocked.Exchange(ref isDone, 1) == 0)
                Raise(Disconnected);
        }

        private static void Raise(Action action)
        {
            if (action != null)
                action();
        }

        private static JObject ToJson(Hashtable data)
        {
            var json = new JObject();
            if (data == null)
                return json;
            foreach (KeyValuePair<object, object> entry in data)
                json[entry.Key.ToString()] = entry.Value == null ? JValue.CreateNull() : JToken.FromObject(entry.Value);
            return json;
        }

        private static Hashtable ToHashtable(JObject json)
        {
            var data = new Hashtable();
            if (json == null)
                return data;
            foreach (JProperty property in json.Properties())
                data[property.Name] = ToValue(property.Value);
            return data;
        }

        // Numbers come back as the types Photon keeps: int where it fits, else long; double for fractions.
        private static object ToValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                    return null;
                case JTokenType.Integer:
                    long number = (long)token;
                    if (number >= int.MinValue && number <= int.MaxValue)
                        return (int)number;
                    return number;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Object:
                    return ToHashtable((JObject)token);
                case JTokenType.Array:
                    var items = new List<object>();
                    foreach (JToken item in token)
                        items.Add(ToValue(item));
                    return items.ToArray();
                default:
                    return token.ToString();
            }
        }
    }
}
