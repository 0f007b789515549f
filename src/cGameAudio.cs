/*
 * Owns the game's sound. Open instantiates the Audio prefab from Resources, takes its music,
 * ambient and effect sources from rAudio, and starts the background tracks at half the prefab's
 * music volume. One-shot effects go through PlaySFX, which also fires a light vibration for
 * selected effects. Looping effects get their own sources added at run time, and a coroutine can
 * repeat an effect on a timer. Music and ambient always change together in mute, volume and fades,
 * and Open must run first because the other methods read the fields it sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public class cGameAudio : Singleton<cGameAudio>
{
    public AudioSource musicAudioSource;
    public AudioSource ambientAudioSource;
    public AudioSource sfxAudio;
    /// <summary>
    /// Looping sources keyed by the SFX value cast to int. PlaySfxInLoop creates the dictionary
    /// lazily, so it stays null until the first loop starts.
    /// </summary>
    Dictionary<int, AudioSource> audioSourceDict;

    cMasterPrefs masterPrefsInstance;
    GameObject audioGameObject;

    /// <summary>
    /// Fixed at 0.5 in Open; it scales both the starting volume and every fade target.
    /// </summary>
    float lowMusicFactor;
    /// <summary>
    /// Ceiling for music and ambient volume: the prefab's music volume times lowMusicFactor, so 0.8
    /// gives 0.4.
    /// </summary>
    float maxVolume;

    public rAudio audioRefs;

    public void Open()
    {

        masterPrefsInstance = cMasterPrefs.Instance;
        audioGameObject = GameObject.Instantiate(Resources.Load<GameObject>("Audio"));
        audioRefs = audioGameObject.GetComponent<rAudio>();
        musicAudioSource = audioRefs.musicAudioSource;
        sfxAudio = audioRefs.sfxAudio;
        ambientAudioSource = audioRefs.ambientAudioSource;
        this.lowMusicFactor = 0.5f;
        this.maxVolume = this.musicAudioSource.volume * this.lowMusicFactor;
        PlayMusic();

    }


    public void PlayMusic()
    {
        musicAudioSource.clip = audioRefs.farmBackgroundMusic;
        ambientAudioSource.clip = audioRefs.ambientBackgroundMusic;
        // With music off, the sources are muted but still started, so UnMuteMusic later makes them
        // audible without restarting playback.
        if (!masterPrefsInstance.IsMusicOn)
        {
            this.MuteMusic();
        }
        musicAudioSource.volume = this.maxVolume;
        ambientAudioSource.volume = this.maxVolume;
        if (!musicAudioSource.isPlaying)
        {
            musicAudioSource.Play();
        }
        if (!ambientAudioSource.isPlaying)
        {
            ambientAudioSource.Play();
        }
    }

    public void UnMuteMusic()
    {
        musicAudioSource.mute = false;
        ambientAudioSource.mute = false;
    }

    public void MuteMusic()
    {
        musicAudioSource.mute = true;
        ambientAudioSource.mute = true;
    }

    /// <summary>
    /// Example: FadeMusic(1) with maxVolume 0.4 gives 0.5, capped to 0.4. Earlier fades are not
    /// cancelled, so two fades started close together both step the volume.
    /// </summary>
    public void FadeMusic(float value)
    {
        value *= this.lowMusicFactor;
        if (value > this.maxVolume)
        {
            value = this.maxVolume;
        }
        StartCoroutine(FadeMusicCoroutine(value));
    }

    IEnumerator FadeMusicCoroutine(float value)
    {
        float currentVolume = musicAudioSource.volume;
        if (currentVolume > value)
        {
            // Moves in steps of 0.05 every 0.1 s and clamps at the target; 0.4 down to 0.1 takes
            // six steps, about 0.6 s.
            while (currentVolume > value)
            {
                currentVolume -= 0.05f;
                if (currentVolume < value)
                {
                    currentVolume = value;
                }
                musicAudioSource.volume = currentVolume;
                ambientAudioSource.volume = currentVolume;
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            while (currentVolume < value)
            {
                currentVolume += 0.05f;
                if (currentVolume > value)
                {
                    currentVolume = value;
                }
                musicAudioSource.volume = currentVolume;
                ambientAudioSource.volume = currentVolume;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }


    public void PlaySFX(kAudio.SFX sfxClip)
    {
        // Vibration comes before the sound-off check, so selected effects still vibrate when sound
        // is disabled.
        Vibrate(sfxClip);
        if (!masterPrefsInstance.IsSoundOn)
        {
            return;
        }
        switch (sfxClip)
        {
            case kAudio.SFX.ButtonClick:
                sfxAudio.PlayOneShot(audioRefs.btnClick);
                break;
            case kAudio.SFX.CashCollect:
                sfxAudio.PlayOneShot(audioRefs.cashCollect);
                break;
            case kAudio.SFX.TreeClick:
                sfxAudio.PlayOneShot(audioRefs.treeClick);
                break;
            case kAudio.SFX.FarmPlace:
                sfxAudio.PlayOneShot(audioRefs.farmPlace);
                break;
            case kAudio.SFX.BirdKill:
                // Picks one birdKills clip at random; integer Range already leaves out the length,
                // so the modulo leaves the index unchanged.
                int index = UnityEngine.Random.Range(0, audioRefs.birdKills.Length);
                index %= audioRefs.birdKills.Length;
                sfxAudio.PlayOneShot(audioRefs.birdKills[index]);
                break;
            case kAudio.SFX.FarmBG:
                sfxAudio.PlayOneShot(audioRefs.farmBackgroundMusic);
                break;
            case kAudio.SFX.MenuOpen:
                sfxAudio.PlayOneShot(audioRefs.menuOpen);
                break;
            case kAudio.SFX.MenuClose:
                sfxAudio.PlayOneShot(audioRefs.menuClose);
                break;
            case kAudio.SFX.TractorHorn:
                sfxAudio.PlayOneShot(audioRefs.tractorHorn);
                break;
            case kAudio.SFX.NewsPaper:
                sfxAudio.PlayOneShot(audioRefs.newsPaper);
                break;
            case kAudio.SFX.squarecrowEntry:
                sfxAudio.PlayOneShot(audioRefs.squarecrowEntry);
                break;
            case kAudio.SFX.Upgrade:
                sfxAudio.PlayOneShot(audioRefs.upgrade);
                break;
            case kAudio.SFX.HireManager:
                sfxAudio.PlayOneShot(audioRefs.hireManager);
                break;
            case kAudio.SFX.SpinWheelWithReward:
                sfxAudio.PlayOneShot(audioRefs.spinWheelWithReward);
                break;
            case kAudio.SFX.AddCoin:
                sfxAudio.PlayOneShot(audioRefs.addCoin);
                break;
            case kAudio.SFX.BoostSuccess:
                sfxAudio.PlayOneShot(audioRefs.boostSuccess);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays Vibrate(50, Light) for a fixed subset of effects. TreeClick, FarmBG, TractorHorn,
    /// NewsPaper, SpinWheelWithReward, AddCoin and None play without it.
    /// </summary>
    public void Vibrate(kAudio.SFX sfxClip)
    {
        switch (sfxClip)
        {
            case kAudio.SFX.ButtonClick:
            case kAudio.SFX.CashCollect:
            case kAudio.SFX.FarmPlace:
            case kAudio.SFX.BirdKill:
            case kAudio.SFX.MenuOpen:
            case kAudio.SFX.MenuClose:
            case kAudio.SFX.squarecrowEntry:
            case kAudio.SFX.Upgrade:
            case kAudio.SFX.HireManager:
            case kAudio.SFX.BoostSuccess:
                Vibration.Vibrate(50, TapticPlugin.ImpactFeedback.Light);
                break;
        }
    }


    /// <summary>
    /// Only FarmBG has a loop clip; every other value returns null, and a source with a null clip
    /// plays nothing.
    /// </summary>
    AudioClip GetAudioClip(kAudio.SFX soundClip)
    {
        switch (soundClip)
        {
            case kAudio.SFX.FarmBG:
                return audioRefs.farmBackgroundMusic;
        }
        return null;
    }

    public void PlaySfxInLoop(kAudio.SFX soundClip)
    {
        if (audioSourceDict == null)
        {
            audioSourceDict = new Dictionary<int, AudioSource>();
        }

        AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();
        // Dictionary.Add throws if a loop for the same value is already running, so each loop
        // needs StopSfxInLoop before it starts again.
        audioSourceDict.Add((int)soundClip, audioSource);
        audioSource.clip = GetAudioClip(soundClip);
        audioSource.loop = true;
        // The sound setting is read only once, here; a later change to it does not reach this
        // source.
        if (!masterPrefsInstance.IsSoundOn)
        {
            audioSource.mute = true;
        }
        audioSource.Play();

    }

    public void StopSfxInLoop(kAudio.SFX soundClip)
    {
        // Throws if no loop for this value was started, including when the dictionary was never
        // created.
        AudioSource audioSource = audioSourceDict[(int)soundClip];
        audioSource.Stop();
        audioSourceDict.Remove((int)soundClip);
        // Destroys only the added AudioSource component, not the shared audio object.
        Destroy(audioSource);
    }

    Coroutine playSoundAfterTimeCoroutine;
    /// <summary>
    /// Only the latest coroutine handle is kept, so StopPlaySoundAfterTimeCoroutine stops just the
    /// most recent repetition.
    /// </summary>
    public void PlaySoundAfterTime(kAudio.SFX soundClip, float startDelay, float time, float playAfterEvery)
    {
        playSoundAfterTimeCoroutine = StartCoroutine(PlaySoundAfterTimeCoroutine(soundClip, startDelay, time, playAfterEvery));
    }

    IEnumerator PlaySoundAfterTimeCoroutine(kAudio.SFX soundClip, float startDelay, float time, float playAfterEvery)
    {
        yield return new WaitForSeconds(startDelay);
        float elapsedTime = 0;
        // Plays at 0, one interval, two intervals and so on while the total stays below time, so
        // time 3 with interval 1 plays three times. An interval of 0 never raises the total, so
        // the effect repeats until stopped.
        while (elapsedTime < time)
        {
            cGameAudio.Instance.PlaySFX(soundClip);
            elapsedTime += playAfterEvery;
            yield return new WaitForSeconds(playAfterEvery);
        }
    }

    public void StopPlaySoundAfterTimeCoroutine()
    {
        if (playSoundAfterTimeCoroutine != null)
            StopCoroutine(playSoundAfterTimeCoroutine);
    }

    public void Close()
    {
        audioRefs = null;
    }
}
