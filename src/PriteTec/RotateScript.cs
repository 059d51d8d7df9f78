/*
 * Turns the object about its local Z by -speed degrees per second.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour
{
    [Range(0, 1000)]
    public float speed;

    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, -speed * Time.deltaTime));
    }
}
