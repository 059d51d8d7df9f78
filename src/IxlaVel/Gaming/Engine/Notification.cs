using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    // A message posted through the NotificationCentre: the observers' method called Name receives Data.
    public class Notification
    {
        public Component Sender;
        public string Name;
        public object Data;

        public Notification(Component sender, string name, object data = null)
        {
            Sender = sender;
            Name = name;
            Data = data;
        }
    }
}
