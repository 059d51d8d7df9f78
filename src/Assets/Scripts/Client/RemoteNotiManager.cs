using IxlaVel.Gaming.Engine;
using UnityEngine;

// Remote (push) notifications: the device registers with the push service at launch; they are on once it gave a
// token. The game's server pushes a friend's challenge, and the room of the friend who took this player's challenge.
public class RemoteNotiManager : Singleton<RemoteNotiManager>
{
    private void Awake()
    {
        Singleton<RemoteNotiManager>.Me = this;
        Singleton<GUtility>.Me.PProgress.PushToken = Push.PushService.Register(PluginManager.GetLocalParameter("PUSH_SERVER"), OnPushReceived);
    }

    public bool CheckPushON()
    {
        return !string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.PushToken);
    }

    private void OnPushReceived(string push)
    {
        if (push == "challenge")
            Singleton<WebService>.Me.WBCheckChallangeThread();
        else if (push == "room")
            Singleton<WebService>.Me.RetriveRoomsForChallange();
    }
}
