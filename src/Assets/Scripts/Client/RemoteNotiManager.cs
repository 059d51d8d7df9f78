using IxlaVel.Gaming.Engine;
using UnityEngine;

// Remote (push) notifications: they are on once the device has registered a push token.
// Stand-in for the pushes of the game's server: a Facebook player's program asks it every 2 s for a friend's
// challenge and, while its own challenge waits (the "friend busy" timer ran), for the room the friend opened.
public class RemoteNotiManager : Singleton<RemoteNotiManager>
{
    private float roomWaitUntil;

    private void Awake()
    {
        Singleton<RemoteNotiManager>.Me = this;
        InvokeRepeating("CheckPushes", 2f, 2f);
    }

    public bool CheckPushON()
    {
        return !string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.PushToken);
    }

    private void CheckPushes()
    {
        var web = Singleton<WebService>.Me;
        if (web == null || !Singleton<FBService>.Me.IsValidFB())
            return;
        if (!web.ChRespPopup.activeSelf)
            web.WBCheckChallangeThread();
        if (web.IsInvoking("ShowFriendBusy"))
        {
            // the room retrieval stops the timer: wait here instead
            web.CancelInvoke("ShowFriendBusy");
            roomWaitUntil = Time.time + 13f;
            Singleton<GUtility>.Me.ChResFBRoomID = string.Empty;
        }
        if (roomWaitUntil == 0f || !string.IsNullOrEmpty(Singleton<GUtility>.Me.ChResFBRoomID))
            roomWaitUntil = 0f;
        else if (Time.time < roomWaitUntil)
            web.RetriveRoomsForChallange();
        else
        {
            roomWaitUntil = 0f;
            web.Invoke("ShowFriendBusy", 0f);
        }
    }
}
