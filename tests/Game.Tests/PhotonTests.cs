using System.Collections.Generic;
using ExitGames.Client.Photon;
using GameServer;
using IxlaVel.Gaming.Engine;
using UnityEngine.Headless;
using Xunit;

public class PhotonTests : System.IDisposable
{
    readonly Relay relay = TestServers.StartRelay();

    public PhotonTests()
    {
        Player.Reset();
        Player.DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "photon-tests-" + System.Guid.NewGuid());
        TestServers.UsePorts(relay.Port);
        Scenes.Start();
    }

    public void Dispose()
    {
        relay.Stop();
    }

    [Fact]
    public void TheRelayPassesEventsBetweenTheTwoPlayersOfARoom()
    {
        var photon = Singleton<PhotonClient>.Me;
        var received = new List<GameEvents>();
        photon.Manager.DataReceviedEvent += (code, data) => received.Add(code);
        photon.PlayerStateChangeEvent += state => { if (state == PlayerStates.JoiningRoom) photon.JoinRandomRoom(100); };
        photon.ConnectPhoton();
        Assert.True(TestServers.RunUntil(() => Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st));

        var peer = new RelayClient();
        var peerGot = new List<byte>();
        peer.EventReceived += (code, data) => { lock (peerGot) peerGot.Add(code); };
        peer.Connected += () => peer.JoinRandom(100);
        peer.Connect("127.0.0.1", relay.Port);

        Assert.True(TestServers.RunUntil(() => { lock (peerGot) return peerGot.Contains((byte)GameEvents.AnotherPlayerID); }));
        peer.Send((byte)GameEvents.ClickOnTile, new Hashtable { { "sender", "peer" }, { "click", "{}" } });
        Assert.True(TestServers.RunUntil(() => received.Contains(GameEvents.ClickOnTile)));
        peer.Disconnect();
    }
}
