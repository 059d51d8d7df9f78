using IxlaVel.Gaming.Engine;

// Remote (push) notifications: they are on once the device has registered a push token.
public class RemoteNotiManager : Singleton<RemoteNotiManager>
{
    private void Awake()
    {
        Singleton<RemoteNotiManager>.Me = this;
    }

    public bool CheckPushON()
    {
        return !string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.PushToken);
    }
}
