// Stand-in for InControl's InputDevice: a gamepad with a stick (Direction) and the action button (Action1). A program
// plays the pad with SetDirection/SetAction1; the state holds from the next frame, as a pad read at the frame start.
// Only the members the highlight library reads, plus those setters.
using UnityEngine;

namespace InControl
{
    public class InputDevice
    {
        // The device InputManager.ActiveDevice answers when no device is attached: never pressed, stick at rest.
        public static readonly InputDevice Null = new InputDevice("None");

        public string Name { get; private set; }
        public TwoAxisInputControl Direction { get; private set; }
        public InputControl Action1 { get; private set; }

        internal int LastChangeFrame = -1;

        public InputDevice(string name)
        {
            Name = name;
            Direction = new TwoAxisInputControl();
            Action1 = new InputControl();
        }

        public void SetDirection(float x, float y)
        {
            if (this == Null) return;
            Direction.SetAxes(x, y, Time.frameCount + 1);
            LastChangeFrame = Time.frameCount + 1;
        }

        public void SetAction1(bool pressed)
        {
            if (this == Null) return;
            Action1.SetState(pressed, Time.frameCount + 1);
            LastChangeFrame = Time.frameCount + 1;
        }

        public override string ToString() { return Name; }
    }
}
