// Stand-in for Unity's UnityEngine.EventSystems (headless player): pointer event data and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public Vector2 position;
        public InputButton button = InputButton.Left;
        public int clickCount = 1;
        public GameObject pointerPress;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}
