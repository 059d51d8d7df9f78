using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    // A menu button: a click posts its notification with a ButtonEventArgs, but only while the game is on the
    // button's layer and the button is not disabled.
    public class Button : MonoBehaviour
    {
        public string NotificationName;
        public string Data = "";
        public string Layer;
        public GameObject ExtraGameObject;

        // Shown in the normal and in the selected state (e.g. the sound on/off icon); either may be unset.
        public GameObject NormalState;
        public GameObject SelectedState;

        public bool IsDisabled;

        private void OnMouseUpAsButton()
        {
            if (IsDisabled || GameEngine.CurrentLayer != Layer)
                return;

            ButtonEventArgs args = new ButtonEventArgs(this, Data, gameObject);
            args.ExtraGameObject = ExtraGameObject;
            SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this, NotificationName, args));
        }

        public void SetDisable(bool isDisable)
        {
            IsDisabled = isDisable;
        }

        public void SetSelcted(bool isSelected)
        {
            if (NormalState != null)
                NormalState.SetActive(!isSelected);
            if (SelectedState != null)
                SelectedState.SetActive(isSelected);
        }
    }
}
