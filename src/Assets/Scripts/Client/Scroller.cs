using UnityEngine;

// Drags its content (this transform) up and down with the finger while scrolling is on, kept within Boundry:
// x..y bounds the local x, z..w the local y (either order).
public class Scroller : MonoBehaviour
{
    public Vector4 Boundry;
    public float DragSpeed = 0.01f;

    private bool isScrollOn;
    private Vector3 defaultLocation;
    private Vector3 lastMousePosition;

    private void Awake()
    {
        defaultLocation = transform.localPosition;
    }

    public void PlacetoDefaultLoaction()
    {
        transform.localPosition = defaultLocation;
    }

    public void CheckScrollOn()
    {
        isScrollOn = true;
        transform.localPosition = Clamp(transform.localPosition);
    }

    public void CheckScrollOff()
    {
        isScrollOn = false;
        PlacetoDefaultLoaction();
    }

    private void Update()
    {
        if (!isScrollOn)
            return;

        if (Input.GetMouseButtonDown(0))
            lastMousePosition = Input.mousePosition;
        else if (Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;
            Vector3 pos = transform.localPosition;
            pos.y += delta.y * DragSpeed;
            transform.localPosition = Clamp(pos);
        }
    }

    private Vector3 Clamp(Vector3 pos)
    {
        pos.x = Mathf.Clamp(pos.x, defaultLocation.x + Mathf.Min(Boundry.x, Boundry.y), defaultLocation.x + Mathf.Max(Boundry.x, Boundry.y));
        pos.y = Mathf.Clamp(pos.y, defaultLocation.y + Mathf.Min(Boundry.z, Boundry.w), defaultLocation.y + Mathf.Max(Boundry.z, Boundry.w));
        return pos;
    }
}
