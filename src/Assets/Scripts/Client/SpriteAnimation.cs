using UnityEngine;

// Cycles the sprites of its SpriteRenderer while playing (the search spinner).
public class SpriteAnimation : MonoBehaviour
{
    public Sprite[] Frames;
    public float FramesPerSecond = 12f;

    private SpriteRenderer spriteRenderer;
    private bool isPlaying;
    private float elapsed;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Play()
    {
        isPlaying = true;
        elapsed = 0f;
    }

    public void Stop()
    {
        isPlaying = false;
        if (Frames.Length > 0)
            spriteRenderer.sprite = Frames[0];
    }

    private void Update()
    {
        if (!isPlaying || Frames.Length == 0)
            return;
        elapsed += Time.deltaTime;
        int frame = (int)(elapsed * FramesPerSecond) % Frames.Length;
        spriteRenderer.sprite = Frames[frame];
    }
}
