using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using IxlaVel.Gaming.Engine;

// The connection behind PhotonClient: the relay client, where this player stands (State), and the game
// events of the other player. The relay answers on its own thread; everything it reports is queued and
// handled on the main thread when PhotonClient's Update calls Dispatch.
public class PhotonManager
{
    public event DataReceivedEventHandler DataReceviedEvent;

    private readonly PhotonClient client;
    private readonly Queue<KeyValuePair<RelayClient, Action>> inbox = new Queue<KeyValuePair<RelayClient, Action>>();
    private RelayClient relay;

    public PhotonManager(PhotonClient client)
    {
        this.client = client;
        State = PlayerStates.Disconnected;
    }

    // Disconnected; JoiningRoom (connecting, or connected and not in a room); InRoomAs1st (opened the room); InRoomAs2nd
    public PlayerStates State { get; private set; }

    // both players are in the room
    public bool IsPeerInRoom { get; private set; }

    public void Connect(string host, int port)
    {
        Disconnect();
        var r = new RelayClient();
        r.Connected += () => Post(r, OnConnected);
        r.Joined += (room, slot, bet) => Post(r, () => OnJoined(room, slot, bet));
        r.JoinFailed += (request, reason) => Post(r, () => OnJoinFailed(request, reason));
        r.PeerJoined += () => Post(r, OnPeerJoined);
        r.PeerLeft += () => Post(r, OnPeerLeft);
        r.EventReceived += (code, data) => Post(r, () => RaiseData((GameEvents)code, data));
        r.Disconnected += () => Post(r, OnConnectionLost);
        relay = r;
        State = PlayerStates.JoiningRoom;
        IsPeerInRoom = false;
        r.Connect(host, port);
    }

    public void JoinRandom(int bet)
    {
        if (relay != null)
            relay.JoinRandom(bet);
    }

    public void Create(string roomId, int bet)
    {
        if (relay != null)
            relay.Create(roomId, bet);
    }

    public void Join(string roomId, int bet)
    {
        if (relay != null)
            relay.Join(roomId, bet);
    }

    public void Send(GameEvents eventCode, Hashtable eventData)
    {
        if (relay == null || !IsPeerInRoom)
        {
            MyDebug.LogWarning("PhotonManager::Send => nobody to send " + eventCode + " to, state: " + State);
            return;
        }
        relay.Send((byte)eventCode, eventData);
    }

    // Leaves the room and closes the connection without reporting it.
    public void Disconnect()
    {
        if (relay != null)
        {
            relay.Disconnect();
            relay = null;
        }
        State = PlayerStates.Disconnected;
        IsPeerInRoom = false;
    }

    // Ends the match here as if the other player had gone: a UserAbondon with this reason.
    public void SendTimoutEvent(GameOverReason reason)
    {
        RaiseUserAbondon(reason);
    }

    // Runs what the relay reported since the last frame (main thread).
    public void Dispatch()
    {
        while (true)
        {
            KeyValuePair<RelayClient, Action> item;
            lock (inbox)
            {
                if (inbox.Count == 0)
                    return;
                item = inbox.Dequeue();
            }
            // reports of a connection closed since are dropped
            if (item.Key == relay)
                item.Value();
        }
    }

    private void Post(RelayClient from, Action action)
    {
        lock (inbox)
            inbox.Enqueue(new KeyValuePair<RelayClient, Action>(from, action));
    }

    private void OnConnected()
    {
        MyDebug.Log("PhotonManager::OnConnected => connected to the relay");
        client.OnConnected();
    }

    private void OnJoined(string room, int slot, int bet)
    {
        MyDebug.Log("PhotonManager::OnJoined => room " + room + ", slot " + slot + ", bet " + bet);
        State = slot == 1 ? PlayerStates.InRoomAs1st : PlayerStates.InRoomAs2nd;
        Singleton<GUtility>.Me.PlayerState = State;
        client.OnJoinedRoom();
    }

    private void OnJoinFailed(string request, string reason)
    {
        MyDebug.LogWarning("PhotonManager::OnJoinFailed => " + request + ": " + reason);
        client.OnJoinFailed(request, reason);
    }

    private void OnPeerJoined()
    {
        MyDebug.Log("PhotonManager::OnPeerJoined => both players are in the room");
        IsPeerInRoom = true;
        client.OnPeerJoined();
    }

    private void OnPeerLeft()
    {
        MyDebug.Log("PhotonManager::OnPeerLeft => the other player left");
        IsPeerInRoom = false;
        RaiseUserAbondon(GameOverReason.UserLeave);
    }

    private void OnConnectionLost()
    {
        MyDebug.LogWarning("PhotonManager::OnConnectionLost => state was " + State);
        bool wasPeerInRoom = IsPeerInRoom;
        relay = null;
        State = PlayerStates.Disconnected;
        IsPeerInRoom = false;
        // with an opponent the match ends for this player; while searching the search fails
        if (wasPeerInRoom)
            RaiseUserAbondon(GameOverReason.ServerTimeout);
        else
            client.OnDisconnected();
    }

    // The other player is gone: reported once a match, from the other player's id.
    private void RaiseUserAbondon(GameOverReason reason)
    {
        if (client.IsLeave > 0)
            return;
        client.IsLeave++;
        var eventData = new Hashtable();
        eventData.Add("sender", client.APlayerID);
        eventData.Add("reason", (int)reason);
        RaiseData(GameEvents.UserAbondon, eventData);
    }

    private void RaiseData(GameEvents eventCode, Hashtable eventData)
    {
        MyDebug.Log("PhotonManager::RaiseData => " + eventCode);
        if (DataReceviedEvent != null)
            DataReceviedEvent(eventCode, eventData);
    }
}
