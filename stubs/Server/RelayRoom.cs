// Stand-in for the Photon relay: one room, at most two players, with the bet it was opened for.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class RelayRoom
    {
        public const int MaxPlayers = 2;

        public string Name;
        public int Bet;
        // opened by join_random (found by bet), else by create (found by name)
        public bool IsRandom;
        // takes players until it has been full once
        public bool IsOpen = true;
        // in the order they entered: [0] is the 1st slot
        public List<RelayPeer> Players = new List<RelayPeer>();

        public RelayPeer Other(RelayPeer peer)
        {
            foreach (RelayPeer player in Players)
            {
                if (player != peer)
                    return player;
            }
            return null;
        }
    }
}
