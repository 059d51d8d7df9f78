using UnityEngine;
using IxlaVel.Gaming.Engine;

// Sound effects: plays one of its clips once, unless the player has muted the game.
// While the application is paused the effects are paused too (GameEngine.IsSFXPaused).
public class SFX : Singleton<SFX>
{
    public AudioClip[] SFXClips;

    private AudioSource aSource;

    private void Awake()
    {
        Singleton<SFX>.Me = this;
        aSource = GetComponent<AudioSource>();
        if (aSource == null)
            aSource = gameObject.AddComponent<AudioSource>();
    }

    public void AudioPlaySFX(int index)
    {
        if (Singleton<GUtility>.Me.PProgress.IsMute || GameEngine.IsSFXPaused)
            return;
        aSource.PlayOneShot(SFXClips[index]);
    }

    private void OnApplicationPause(bool isPaused)
    {
        GameEngine.IsSFXPaused = isPaused;
        if (isPaused)
            aSource.Pause();
        else
            aSource.UnPause();
    }
}
