using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using IxlaVel.Gaming.Engine;

// Multiplayer over the Photon relay, kept across scenes: connects, finds a random room for a bet or
// opens/joins a friend's named room, tells the other player who this player is, and carries the game
// events both ways. The room's creator plays as InRoomAs1st, the joiner as InRoomAs2nd.
public class PhotonClient : Singleton<PhotonClient>
{
    // seconds to wait for the friend in a challenge before giving up
    private const float FB_WAIT_TIME = 30f;

    #region Public
    [NonSerialized] public PhotonManager Manager;

    // the opponent, as its AnotherPlayerID event told (set by the multiplayer menu)
    [NonSerialized] public string APlayerID = string.Empty;
    [NonSerialized] public string APlayerName = string.Empty;
    [NonSerialized] public string APlayerFBPUrl = string.Empty;
    [NonSerialized] public List<string> MPlayerIDs = new List<string>();
    [NonSerialized] public bool IsAnotherPlayerJoin;

    [NonSerialized] public int MPBetAmount;
    [NonSerialized] public MultiplayerMode MPMode = MultiplayerMode.Random;

    // how often the other player's leaving was reported this match (it is reported once)
    [NonSerialized] public int IsLeave;
    // stops the wait for the friend in a challenge
    [NonSerialized] public bool StopFBCounter;

    public event PlayerStateChangeEventHandler PlayerStateChangeEvent;
    #endregion

    private float fbCounter;
    private bool isFBWaiting;
    private bool isJoinPending;
    private int searchNumber;
    private string lastLevelName;

    private void Awake()
    {
        Singleton<PhotonClient>.Me = this;
        DontDestroyOnLoad(gameObject);
        Manager = new PhotonManager(this);
    }

    private void Update()
    {
        // back in the menus after a match: leave its room, so the old opponent's leaving is not taken for a new one
        if (Application.loadedLevelName != lastLevelName)
        {
            if (Application.loadedLevelName.Equals("MainMenu") && !string.IsNullOrEmpty(lastLevelName))
                Manager.Disconnect();
            lastLevelName = Application.loadedLevelName;
        }

        Manager.Dispatch();

        if (isFBWaiting && !StopFBCounter)
        {
            fbCounter += Time.unscaledDeltaTime;
            if (fbCounter > FB_WAIT_TIME)
            {
                MyDebug.Log("PhotonClient::Update => the friend did not come in " + FB_WAIT_TIME + " s");
                DisconnectFromServer();
            }
        }
    }

    #region Connect / Rooms
    // Connects to the relay; PlayerStateChangeEvent(JoiningRoom) follows, or Disconnected when it fails.
    public void ConnectPhoton()
    {
        Manager.Disconnect();
        searchNumber++;
        APlayerID = string.Empty;
        APlayerName = string.Empty;
        APlayerFBPUrl = string.Empty;
        IsAnotherPlayerJoin = false;
        IsLeave = 0;
        StopFBCounter = false;
        isFBWaiting = false;
        isJoinPending = false;

        string server = PluginManager.GetLocalParameter("PHOTON_SERVER");
        MyDebug.Log("PhotonClient::ConnectPhoton => " + server);
        string[] hostPort = server.Split(':');
        Manager.Connect(hostPort[0], int.Parse(hostPort[1]));
    }

    public void JoinRandomRoom(int bet)
    {
        MPMode = MultiplayerMode.Random;
        MPBetAmount = bet;
        isJoinPending = true;
        Manager.JoinRandom(bet);
    }

    // Joins the friend's room, asking again while the friend has not opened it yet.
    public IEnumerator JoinFixRoom(string roomId, int bet)
    {
        MPMode = MultiplayerMode.Challenge;
        MPBetAmount = bet;
        StartFBWait();
        int search = searchNumber;
        while (search == searchNumber && Manager.State == PlayerStates.JoiningRoom && !StopFBCounter)
        {
            isJoinPending = true;
            Manager.Join(roomId, bet);
            while (isJoinPending && search == searchNumber && Manager.State == PlayerStates.JoiningRoom)
                yield return null;
            if (search != searchNumber || Manager.State != PlayerStates.JoiningRoom)
                yield break;
            yield return new WaitForSeconds(1f);
        }
    }

    public void CreateFixRoom(string roomId, int bet)
    {
        MPMode = MultiplayerMode.Challenge;
        MPBetAmount = bet;
        StartFBWait();
        isJoinPending = true;
        Manager.Create(roomId, bet);
    }

    public void SendData(GameEvents eventCode, Hashtable eventData)
    {
        Manager.Send(eventCode, eventData);
    }
    #endregion

    #region Disconnect
    public void DisconnectFromServer()
    {
        DisconnectFromServer(true, false);
    }

    // isNotify: raise PlayerStateChangeEvent(Disconnected); isStopFind: also end the wait for a friend
    public void DisconnectFromServer(bool isNotify, bool isStopFind)
    {
        MyDebug.Log("PhotonClient::DisconnectFromServer => notify: " + isNotify + ", stop find: " + isStopFind);
        if (isStopFind)
            StopFBCounter = true;
        isFBWaiting = false;
        isJoinPending = false;
        Manager.Disconnect();
        if (isNotify)
            OnPlayerStateChange(PlayerStates.Disconnected);
    }

    // The player left the search screen: leave quietly.
    public void StopFindPlayer()
    {
        DisconnectFromServer(false, true);
    }

    // The friend left the challenge before it started.
    public void FBFriendLeave()
    {
        DisconnectFromServer();
    }
    #endregion

    #region From the connection (main thread)
    internal void OnConnected()
    {
        OnPlayerStateChange(PlayerStates.JoiningRoom);
    }

    internal void OnJoinedRoom()
    {
        isJoinPending = false;
    }

    internal void OnJoinFailed(string request, string reason)
    {
        isJoinPending = false;
        // only a friend's room that is not open yet is worth asking for again (JoinFixRoom does)
        if (!(request.Equals("join") && reason.Equals("no_room")))
            DisconnectFromServer();
    }

    // Both are in the room: tell the other player who this player is.
    internal void OnPeerJoined()
    {
        isFBWaiting = false;
        FBInfo me = Singleton<GUtility>.Me.PProgress.MyFBInfo;
        var eventData = new Hashtable();
        eventData.Add("sender", me.ID);
        eventData.Add("id", me.ID);
        eventData.Add("name", me.Name);
        eventData.Add("photourl", me.PhotoURL);
        SendData(GameEvents.AnotherPlayerID, eventData);
    }

    internal void OnDisconnected()
    {
        isFBWaiting = false;
        isJoinPending = false;
        OnPlayerStateChange(PlayerStates.Disconnected);
    }
    #endregion

    private void StartFBWait()
    {
        fbCounter = 0f;
        isFBWaiting = true;
    }

    private void OnPlayerStateChange(PlayerStates newState)
    {
        MyDebug.Log("PhotonClient::OnPlayerStateChange => " + newState);
        if (PlayerStateChangeEvent != null)
            PlayerStateChangeEvent(newState);
    }
}
