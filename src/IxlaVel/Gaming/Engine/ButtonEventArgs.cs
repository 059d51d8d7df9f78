using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    // What a Button click hands to the handler of its notification.
    public class ButtonEventArgs
    {
        public object Sender;
        public string Data = "";
        public GameObject Container;
        public GameObject ExtraGameObject;

        public ButtonEventArgs()
        {
        }

        public ButtonEventArgs(ButtonEventArgs args)
        {
            Sender = args.Sender;
            Data = args.Data;
            Container = args.Container;
            ExtraGameObject = args.ExtraGameObject;
        }

        public ButtonEventArgs(object sender, string data, GameObject container)
        {
            Sender = sender;
            Data = data;
            Container = container;
        }
    }
}
