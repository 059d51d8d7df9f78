using System;
using ExitGames.Client.Photon;

// A game event from the other player (or raised locally when the other player is gone), with its data.
public delegate void DataReceivedEventHandler(GameEvents eventCode, Hashtable eventData);
