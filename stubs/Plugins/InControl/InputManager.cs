// Stand-in for InControl's InputManager: the attached devices and the attach/detach events. A program attaches its
// pad with AttachDevice and removes it with DetachDevice. ActiveDevice is the attached device that changed last
// (the last attached on a tie), or InputDevice.Null. Reset clears devices and listeners (InControl's ResetInternal).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;

        public static ReadOnlyCollection<InputDevice> Devices { get { return devices.AsReadOnly(); } }

        public static InputDevice ActiveDevice
        {
            get
            {
                InputDevice active = InputDevice.Null;
                foreach (InputDevice d in devices)
                    if (active == InputDevice.Null || d.LastChangeFrame >= active.LastChangeFrame) active = d;
                return active;
            }
        }

        public static void AttachDevice(InputDevice device)
        {
            if (device == null || device == InputDevice.Null || devices.Contains(device)) return;
            devices.Add(device);
            if (OnDeviceAttached != null) OnDeviceAttached(device);
        }

        public static void DetachDevice(InputDevice device)
        {
            if (!devices.Remove(device)) return;
            if (OnDeviceDetached != null) OnDeviceDetached(device);
        }

        public static void Reset()
        {
            devices.Clear();
            OnDeviceAttached = null;
            OnDeviceDetached = null;
        }
    }
}
