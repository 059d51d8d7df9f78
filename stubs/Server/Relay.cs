// Stand-in for the Photon relay: rooms of at most two players for a bet, kept in memory.
// Clients send one JSON object a line:
//   {"op":"join_random","bet":N}            the oldest open random room with that bet and one player, else a new one
//   {"op":"create","room":NAME,"bet":N}     a new named room
//   {"op":"join","room":NAME,"bet":N}       the named room (it must be open, have one player and the same bet)
//   {"op":"event","code":C,"data":{...}}    passed on to the other player in the room
// and receive:
//   {"op":"joined","room":NAME,"slot":1|2,"bet":N}    slot 1 opened the room, slot 2 joined it
//   {"op":"peer_joined"}                              to both, when the second player enters
//   {"op":"event","code":C,"data":{...}}
//   {"op":"peer_left"}                                the other player left or lost the connection
//   {"op":"error","req":OP,"reason":R}                R: in_room, no_room, room_exists, room_full, bet_mismatch, bad_request
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Relay
    {
        private readonly object sync = new object();
        // in the order they were opened
        private readonly List<RelayRoom> rooms = new List<RelayRoom>();
        private readonly List<RelayPeer> peers = new List<RelayPeer>();
        private readonly int requestedPort;
        private TcpListener listener;
        private int randomRooms;

        // 0: any free port (read Port after Start)
        public Relay(int port)
        {
            requestedPort = port;
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, requestedPort);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Name = "Relay " + Port;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (sync)
            {
                foreach (RelayPeer peer in peers)
                    peer.Close();
                peers.Clear();
                rooms.Clear();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                var peer = new RelayPeer(tcp);
                lock (sync)
                    peers.Add(peer);
                var thread = new Thread(() =>
                {
                    peer.Run(Receive);
                    lock (sync)
                    {
                        LeaveRoom(peer);
                        peers.Remove(peer);
                    }
                    peer.Close();
                });
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Receive(RelayPeer peer, JObject message)
        {
            string op = (string)message["op"] ?? string.Empty;
            lock (sync)
            {
                switch (op)
                {
                    case "join_random":
                        JoinRandom(peer, message);
                        break;
                    case "create":
                        Create(peer, message);
                        break;
                    case "join":
                        Join(peer, message);
                        break;
                    case "event":
                        PassOn(peer, message);
                        break;
                    default:
                        Error(peer, op, "bad_request");
                        break;
                }
            }
        }

        private void JoinRandom(RelayPeer peer, JObject message)
        {
            int bet;
            if (!ReadBet(message, out bet))
            {
                Error(peer, "join_random", "bad_request");
                return;
            }
            if (peer.Room != null)
            {
                Error(peer, "join_random", "in_room");
                return;
            }

            RelayRoom room = rooms.Find(r => r.IsRandom && r.IsOpen && r.Players.Count == 1 && r.Bet == bet);
            if (room == null)
            {
                randomRooms++;
                room = new RelayRoom { Name = "random-" + randomRooms, Bet = bet, IsRandom = true };
                rooms.Add(room);
            }
            Enter(peer, room);
        }

        private void Create(RelayPeer peer, JObject message)
        {
            int bet;
            string name = (string)message["room"];
            if (string.IsNullOrEmpty(name) || !ReadBet(message, out bet))
            {
                Error(peer, "create", "bad_request");
                return;
            }
            if (peer.Room != null)
            {
                Error(peer, "create", "in_room");
                return;
            }
            if (rooms.Exists(r => r.Name == name))
            {
                Error(peer, "create", "room_exists");
                return;
            }

            var room = new RelayRoom { Name = name, Bet = bet };
            rooms.Add(room);
            Enter(peer, room);
        }

        private void Join(RelayPeer peer, JObject message)
        {
            int bet;
            string name = (string)message["room"];
            if (string.IsNullOrEmpty(name) || !ReadBet(message, out bet))
            {
                Error(peer, "join", "bad_request");
                return;
            }
            if (peer.Room != null)
            {
                Error(peer, "join", "in_room");
                return;
            }

            RelayRoom room = rooms.Find(r => r.Name == name);
            if (room == null)
                Error(peer, "join", "no_room");
            else if (!room.IsOpen || room.Players.Count >= RelayRoom.MaxPlayers)
                Error(peer, "join", "room_full");
            else if (room.Bet != bet)
                Error(peer, "join", "bet_mismatch");
            else
                Enter(peer, room);
        }

        private void Enter(RelayPeer peer, RelayRoom room)
        {
            room.Players.Add(peer);
            peer.Room = room;
            peer.Send(new JObject { { "op", "joined" }, { "room", room.Name }, { "slot", room.Players.Count }, { "bet", room.Bet } });
            if (room.Players.Count == RelayRoom.MaxPlayers)
            {
                room.IsOpen = false;
                foreach (RelayPeer player in room.Players)
                    player.Send(new JObject { { "op", "peer_joined" } });
            }
        }

        private void LeaveRoom(RelayPeer peer)
        {
            RelayRoom room = peer.Room;
            if (room == null)
                return;
            peer.Room = null;
            room.Players.Remove(peer);
            foreach (RelayPeer player in room.Players)
                player.Send(new JObject { { "op", "peer_left" } });
            if (room.Players.Count == 0)
                rooms.Remove(room);
        }

        private void PassOn(RelayPeer peer, JObject message)
        {
            JToken code = message["code"];
            if (code == null || code.Type != JTokenType.Integer)
            {
                Error(peer, "event", "bad_request");
                return;
            }
            if (peer.Room == null)
                return;
            RelayPeer other = peer.Room.Other(peer);
            if (other == null)
                return;
            other.Send(new JObject { { "op", "event" }, { "code", code }, { "data", message["data"] ?? new JObject() } });
        }

        private static bool ReadBet(JObject message, out int bet)
        {
            bet = 0;
            JToken token = message["bet"];
            if (token == null || token.Type != JTokenType.Integer)
                return false;
            bet = (int)token;
            return true;
        }

        private static void Error(RelayPeer peer, string op, string reason)
        {
            peer.Send(new JObject { { "op", "error" }, { "req", op }, { "reason", reason } });
        }
    }
}
