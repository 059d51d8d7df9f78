// Stand-in for the analytics service: the events go to the log instead of a server.
namespace Analytics
{
    public static class EventLog
    {
        public static void LogEvent(string name)
        {
            UnityEngine.Debug.Log("Analytics: " + name);
        }
    }
}
