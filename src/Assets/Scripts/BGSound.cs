using UnityEngine;
using IxlaVel.Gaming.Engine;

// Background music: loops one of its clips; silent while the player has muted the game.
public class BGSound : Singleton<BGSound>
{
    public AudioClip[] BGClips;

    private AudioSource aSource;

    private void Awake()
    {
        Singleton<BGSound>.Me = this;
        aSource = GetComponent<AudioSource>();
        if (aSource == null)
            aSource = gameObject.AddComponent<AudioSource>();
        aSource.loop = true;
    }

    private void Update()
    {
        aSource.mute = Singleton<GUtility>.Me.PProgress.IsMute;
    }

    public void AudioPlayBG(int index)
    {
        AudioClip clip = BGClips[index];
        if (aSource.clip == clip && aSource.isPlaying)
            return;
        aSource.clip = clip;
        aSource.mute = Singleton<GUtility>.Me.PProgress.IsMute;
        aSource.Play();
    }

    public void PauseBGMusic()
    {
        aSource.Pause();
    }

    public void ResumeBGMusic()
    {
        aSource.UnPause();
    }
}
