// Stand-in for Unity's UnityEngine.UI.Button (headless player): onClick fires on a pointer click while interactable.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Behaviour, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }
}
