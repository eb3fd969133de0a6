/*
 * Plays the player's layered audio. A looping idle clip crossfades between two loop sources on
 * each state change, while one-shot transition and effect clips play on a separate source.
 * Background music follows the configuration. PlayerIdle restarts the crossfade routine and
 * StopAll pauses the loops. Start sets the volumes and subscribes to configuration changes, and
 * OnDestroy removes that subscription.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PlayerSounds : MonoBehaviour
{
    [System.Serializable]
    public class StateSoundPack
    {
        public AudioClip stateStart;
        public AudioClip stateIdle;
        public AudioClip stateStop;
    }

    public AudioSource[] loopAudioSources;
    public AudioSource shotAudioSource;
    public AudioSource musicAudioSource;

    public AudioClip normalStart;
    public AudioClip normalIdle;
    public AudioClip normalDie;

    public StateSoundPack hugeSounds;
    public StateSoundPack attackSounds;
    public StateSoundPack defenceSounds;
    public StateSoundPack speedSounds;

    /// <summary>
    /// Flips on each CoPlayIdle call and picks which of the two loop sources takes the new clip;
    /// the other one is faded out.
    /// </summary>
    private bool currentIdle;

    #region API

    public void PlayerIdle(AudioClip transition, AudioClip clip)
    {
        if (!GameCore.instance.sceneRunner.isRunning)
            return;
        // Stopping any running crossfade first keeps two routines from changing the same sources'
        // volumes.
        StopAllCoroutines();
        StartCoroutine(CoPlayIdle(transition, clip));
    }

    public void PlaySound(AudioClip clip)
    {
        shotAudioSource.PlayOneShot(clip);
    }

    public void StartPlaying()
    {
        StartCoroutine(CoPlayIdle(normalStart, normalIdle));
    }

    public void StopAll()
    {
        StopAllCoroutines();
        for (int i = 0; i < loopAudioSources.Length; i++)
        {
            loopAudioSources[i].Pause();
        }
    }

    #endregion

    #region Routines

    private IEnumerator CoPlayIdle(AudioClip transition, AudioClip clip)
    {
        // Needs at least two loop sources: with currentIdle false, source 1 plays and source 0
        // stops, and the next call swaps them.
        AudioSource sourceToPlay = loopAudioSources[currentIdle ? 0 : 1];
        AudioSource sourceToStop = loopAudioSources[currentIdle ? 1 : 0];
        currentIdle = !currentIdle;

        sourceToPlay.clip = clip;

        if (transition != null)
        {
            shotAudioSource.PlayOneShot(transition);
            float fadeTime = Time.time;

            sourceToPlay.volume = 0f;

            if (!sourceToPlay.isPlaying)
            {
                sourceToPlay.Play();
            }
            else
            {
                sourceToPlay.UnPause();
            }

            // The fade lasts the transition clip's length minus 0.1 seconds; a 1.1 s clip gives a
            // 1 s fade with both sources at 0.5 halfway. The same length is then waited again
            // before the old source is paused.
            while(Time.time - fadeTime < transition.length - 0.1f)
            {
                float progress = (Time.time - fadeTime) / (transition.length - 0.1f);
                sourceToStop.volume = 1f - progress;
                sourceToPlay.volume = progress;
                yield return null;
            }

            yield return new WaitForSeconds(transition.length - 0.1f);
        }
        else
        {
            sourceToPlay.volume = 1f;

            if (!sourceToPlay.isPlaying)
            {
                sourceToPlay.Play();
            }
            else
            {
                sourceToPlay.UnPause();
            }
            yield return null;
        }

        sourceToStop.volume = 0f;
        sourceToStop.Pause();
    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        loopAudioSources[0].volume = GameCore.instance.soundVolume;
        loopAudioSources[1].volume = GameCore.instance.soundVolume;
        shotAudioSource.volume = GameCore.instance.soundVolume;

        // Called once directly so the music matches the current setting before any change event
        // arrives.
        OnConfigChanged("music");
        Configuration.OnConfigChanged += OnConfigChanged;
    }

    void OnDestroy()
    {
        Configuration.OnConfigChanged -= OnConfigChanged;
    }

    #endregion

    #region Callbacks

    private void OnConfigChanged(string key)
    {
        // Only the music and init keys affect playback; every other key is ignored.
        if (key != "music" && key != "init")
            return;

        if (!musicAudioSource.isPlaying && Configuration.Music)
        {
            musicAudioSource.Play();
        }
        else if (musicAudioSource.isPlaying && !Configuration.Music)
        {
            musicAudioSource.Stop();
        }
    }

    #endregion
}
