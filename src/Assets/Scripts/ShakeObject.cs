using System.Collections;
using UnityEngine;

// Shakes its transform around its rest position for a moment (the cameras on a blocked move).
public class ShakeObject : MonoBehaviour
{
    public float Duration = 0.3f;
    public float Magnitude = 0.1f;

    private bool isShaking;
    private Vector3 restPosition;

    public void Shake()
    {
        if (isShaking)
            return;
        StartCoroutine(ShakeRoutine());
    }

    private IEnumerator ShakeRoutine()
    {
        isShaking = true;
        restPosition = transform.localPosition;
        float elapsed = 0f;
        while (elapsed < Duration)
        {
            float damping = 1f - elapsed / Duration;
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * (Magnitude * damping);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.localPosition = restPosition;
        isShaking = false;
    }
}
