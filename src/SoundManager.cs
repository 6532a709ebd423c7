/*
 * Plays the game's sound effects and music through one persistent manager. One-off effects each
 * get a pooled AudioSource from SpawnerManager, recycled after the clip ends. Channel sounds keep
 * one source per integer channel, so a new clip cuts off the old one. Loop sounds keep a looping
 * source per id, delayed loops replay a clip on a timer, and music uses the fixed musicSource.
 * Volumes come from PlayerPrefsManager in InitSounds and then follow the volume-change events.
 * Each scene load forgets channel and loop bookkeeping, stops delayed loops and rereads the
 * volumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

/// <summary>
/// Pairs a channel's AudioSource with the coroutine that will recycle it, so a new sound on that
/// channel can cancel the pending recycle.
/// </summary>
public class SoundObject
{
    public AudioSource audioSource;
    public IEnumerator playCoroutine;
}

[Serializable]
public class AudioClipExtend
{
    public AudioClip clip;
    /// <summary>
    /// Multiplies the sound volume for this clip; for example, 0.5 at a sound volume of 0.8 plays
    /// at 0.4.
    /// </summary>
    public float volumeScale = 1f;
}

public class SoundManager : SingletonBehaviour<SoundManager>
{
    [Header("SoundManager")]
    public GameObject audioSourcePrefab;
    public AudioSource musicSource;
    public AudioSource mainAudioSource;

    [Header("Zombie sounds")]
    public AudioClipExtend[] soundZombieHits;
    public AudioClipExtend[] soundZombieDeads;

    [Header("GamePlay Sounds")]
    public AudioClipExtend[] soundWarnings;
    public AudioClipExtend soundGameOver;
    public AudioClipExtend soundVictory;
    public AudioClipExtend soundStarEffect;
    public AudioClipExtend[] soundPlayerHurts;
    public AudioClipExtend soundMissileSupportStart;


    [Header("UI Sounds")]
    public AudioClipExtend soundButton;
    public AudioClipExtend soundEquipWeapon;
    public AudioClipExtend soundBuySuccess;
    public AudioClipExtend soundUpgradeSuccess;

    [Header("Sound Loading")]
    public AudioClipExtend soundOpenDoor;
    public AudioClipExtend soundCloseDoor;

    [Header("Music")]

    public AudioClipExtend menuMusic;
    public AudioClipExtend gamePlayMusic;
    public AudioClipExtend splashMusic;

    private float volumeSound;
    private float volumeMusic;

    /// <summary>
    /// Maps a channel id to its live source and recycle coroutine. An entry lasts until the clip
    /// finishes or the scene changes.
    /// </summary>
    private Dictionary<int, SoundObject> channelSoundGroupIds = new Dictionary<int, SoundObject>();
    /// <summary>
    /// Maps a loop id to its looping source. An id stays taken until StopLoopSound or a scene load.
    /// </summary>
    private Dictionary<int, AudioSource> loopSoundGroupIds = new Dictionary<int, AudioSource>();
    /// <summary>
    /// Maps a loop id to the coroutine now waiting to replay the clip. The entry is replaced on
    /// every repeat.
    /// </summary>
    private Dictionary<int, IEnumerator> loopSoundDelayGroupIds = new Dictionary<int, IEnumerator>();

    private void Awake()
    {
        base.Awake();

        // Only the object that is Instance subscribes. The unsubscribe in OnDestroy does nothing
        // for one that never did, since removing an absent delegate has no effect.
        if (Instance == this)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    public void InitSounds()
    {
        // Both volumes are read once here; after that, only the volume-change events update them.
        this.volumeMusic = PlayerPrefsManager.GetMusicVolume();
        this.volumeSound = PlayerPrefsManager.GetSoundVolume();

        EventManager.Instance.AddListener<OnSoundVolumeChange>(OnSoundVolumeChange);
        EventManager.Instance.AddListener<OnMusicVolumeChange>(OnMusicVolumeChange);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.sceneLoaded -= OnSceneLoaded;
        EventManager.Instance.RemoveListener<OnSoundVolumeChange>(OnSoundVolumeChange);
        EventManager.Instance.RemoveListener<OnMusicVolumeChange>(OnMusicVolumeChange);
    }


    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Forgetting the ids lets any channel or loop id be used again in the new scene.
        channelSoundGroupIds.Clear();
        loopSoundGroupIds.Clear();
        // A delayed loop re-registers itself after each wait, so it is stopped, not just forgotten.
        foreach (IEnumerator loopSoundIe in loopSoundDelayGroupIds.Values)
        {
            StopCoroutine(loopSoundIe);
        }
        loopSoundDelayGroupIds.Clear();

        InitSounds();
    }

    #region SOUND

    public void PlaySound(AudioClip clip, float volumeScale = 1f)
    {
        if (clip == null)
        {
            Debug.LogError("Sound clip is null!");
            return;
        }

        // The current sound volume is captured now, so a later volume change does not affect a
        // clip already playing.
        StartCoroutine(IEPlaySound(clip, this.volumeSound, volumeScale));
    }

    private IEnumerator IEPlaySound(AudioClip clip, float volume = 1f, float volumeScale = 1f)
    {
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();

        // Clears any clip left on the pooled object from an earlier use.
        audioSource.clip = null;
        audioSource.volume = volume;

        audioSource.PlayOneShot(clip, volumeScale);

        // The extra second is a margin before recycling; for example, a 2.5 s clip frees its
        // source after 3.5 s.
        yield return new WaitForSeconds(clip.length + 1f);

        SpawnerManager.Instance.Destroy(audioSourceObj);
    }

    /// <summary>
    /// Allows one sound per channel. The first call creates the channel's source. Later calls reuse
    /// it, stop its pending recycle coroutine and start a new one, so the previous clip is cut off
    /// and the source lives until the newest clip ends.
    /// </summary>
    public void PlayChannelSound(int channelId, AudioClip clip, float volumeScale = 1f)
    {
        if (!channelSoundGroupIds.ContainsKey(channelId))
        {
            CreateOneChannelAudioSource(channelId);
        }

        SoundObject soundObject = GetSoundObject(channelId);

        IEnumerator audioIe = soundObject.playCoroutine;

        if (audioIe != null)
        {
            StopCoroutine(audioIe);
        }

        audioIe = IEPlayChannelSound(channelId, soundObject.audioSource, clip, volumeScale);

        StartCoroutine(audioIe);

        soundObject.playCoroutine = audioIe;

        channelSoundGroupIds[channelId] = soundObject;
    }

    private SoundObject GetSoundObject(int channelId)
    {
        SoundObject soundObject = null;
        channelSoundGroupIds.TryGetValue(channelId, out soundObject);

        return soundObject;
    }

    private AudioSource CreateOneChannelAudioSource(int channelId)
    {
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();

        SoundObject soundObject = new SoundObject
        {
            audioSource = audioSource,
            playCoroutine = null
        };
        channelSoundGroupIds.Add(channelId, soundObject);
        return audioSource;
    }

    private IEnumerator IEPlayChannelSound(int channelId, AudioSource audioSource, AudioClip clip, float volumeScale)
    {
        audioSource.clip = null;
        audioSource.volume = this.volumeSound;
        // Stop cuts off the one-shot still playing from an earlier call on this channel.
        audioSource.Stop();
        audioSource.PlayOneShot(clip, volumeScale);

        // There is no extra second here: the source is recycled as soon as the clip's length has
        // passed.
        yield return new WaitForSeconds(clip.length);

        // The null check skips recycling when the source's object has been destroyed, which Unity
        // reports as null.
        if (audioSource != null)
        {
            SpawnerManager.Instance.Destroy(audioSource.gameObject);
        }

        channelSoundGroupIds.Remove(channelId);
    }

    private SoundObject GetEmptySoundObject()
    {
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();

        SoundObject soundObject = new SoundObject
        {
            audioSource = audioSource,
            playCoroutine = null
        };

        return soundObject;
    }

    //Start play loop sound

    public void PlayLoopSound(AudioClip clip, int id, float volumeScale = 1f)
    {
        // An id that is already playing is ignored, not restarted, and keeps its old clip and
        // volume.
        if (loopSoundGroupIds.ContainsKey(id))
        {
            return;
        }

        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();
        // The volume is fixed at start; later sound-volume changes do not reach a running loop.
        audioSource.volume = this.volumeSound * volumeScale;
        audioSource.loop = true;
        audioSource.clip = clip;
        audioSource.Play();

        loopSoundGroupIds.Add(id, audioSource);
    }

    public void StopLoopSound(int id)
    {
        if (!loopSoundGroupIds.ContainsKey(id))
        {
            return;
        }

        // StartCoroutine runs the coroutine up to its first yield at once, so the source is
        // recycled and the id freed before this method returns.
        StartCoroutine(IEStopLoopSound(id));
    }

    private IEnumerator IEStopLoopSound(int id)
    {
        AudioSource audioSource = loopSoundGroupIds[id];
        audioSource.loop = false;

        if (audioSource != null)
        {
            SpawnerManager.Instance.Destroy(audioSource.gameObject);
        }

        loopSoundGroupIds.Remove(id);

        yield return null;
    }

    /// <summary>
    /// Replays the clip through PlaySound every delay seconds until StopLoopSoundWithDelay is
    /// called; for example, delay 2 plays at 0, 2 and 4 seconds. A repeated id is ignored.
    /// </summary>
    public void PlayLoopSoundWithDelay(int id, AudioClip clip, float delay, float volumeScale = 1f)
    {
        if (loopSoundDelayGroupIds.ContainsKey(id))
        {
            return;
        }

        IEnumerator loopSoundIe = IEPlayLoopSoundWithDelay(id, clip, delay, volumeScale);
        loopSoundDelayGroupIds.Add(id, loopSoundIe);

        StartCoroutine(loopSoundIe);
    }

    private IEnumerator IEPlayLoopSoundWithDelay(int id, AudioClip clip, float delay, float volumeScale = 1f)
    {
        PlaySound(clip, volumeScale);

        yield return new WaitForSeconds(delay);

        // Each repeat starts a fresh coroutine and stores it under the id, so the stop method
        // always cancels the one now waiting rather than one that has finished.
        loopSoundDelayGroupIds[id] = IEPlayLoopSoundWithDelay(id, clip, delay, volumeScale);

        StartCoroutine(loopSoundDelayGroupIds[id]);
    }

    public void StopLoopSoundWithDelay(int id)
    {
        if (!loopSoundDelayGroupIds.ContainsKey(id))
        {
            return;
        }
        if (loopSoundDelayGroupIds[id] != null)
        {
            // Stopping the stored coroutine ends the chain, since only a coroutine that finishes
            // its wait starts the next one.
            StopCoroutine(loopSoundDelayGroupIds[id]);
        }
        loopSoundDelayGroupIds.Remove(id);
    }

    #endregion

    #region MUSIC

    public void PlayMusic(AudioClip clip, float volumeScale = 1f, bool loop = false)
    {
        if (clip == null)
        {
            Debug.LogError("Audio clip is null!");
            return;
        }

        musicSource.clip = clip;
        // Reads the music volume straight from PlayerPrefsManager rather than the cached
        // volumeMusic, then scales it for this clip.
        musicSource.volume = PlayerPrefsManager.GetMusicVolume() * volumeScale;
        musicSource.loop = loop;
        musicSource.Play();
    }

    public void PlayMenuMusic()
    {
        PlayMusic(menuMusic.clip, menuMusic.volumeScale, true);
    }

    public void PlayInGameMusic()
    {
        PlayMusic(gamePlayMusic.clip, gamePlayMusic.volumeScale, true);
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void ResumeMusic()
    {
        musicSource.Play();
    }

    #endregion

    #region Volume

    void OnSoundVolumeChange(OnSoundVolumeChange paramters)
    {
        this.volumeSound = paramters.currentVolume;
    }

    void OnMusicVolumeChange(OnMusicVolumeChange paramters)
    {
        this.volumeMusic = paramters.currentVolume;
        if(musicSource != null)
        {
            // The new volume is applied unscaled to the music already playing, so the clip's
            // volumeScale from PlayMusic is not reapplied.
            musicSource.volume = paramters.currentVolume;
        }
    }

    #endregion

    #region SoundEventHandle

    public void PlaySoundZombieHit()
    {
        PlayRandomSound(SoundChannel.ZombieHit, soundZombieHits);
    }

    public void PlaySoundZombieDead()
    {
        PlayRandomSound(SoundChannel.ZombieDead, soundZombieDeads);
    }

    public void PlaySoundWarning()
    {
        PlayRandomSound(SoundChannel.Warning, soundWarnings);
    }

    private void PlayRandomSound(SoundChannel chanel, AudioClipExtend[] audioClips)
    {
        // Random.Range with ints excludes the upper bound, so three clips give index 0, 1 or 2. An
        // empty array makes the index lookup throw.
        int index = UnityEngine.Random.Range(0, audioClips.Length);
        AudioClip clip = audioClips[index].clip;
        float scale = audioClips[index].volumeScale;
        PlayChannelSound((int)chanel, clip, scale);
    }

    public void PlaySoundGameOver()
    {
        PlaySound(soundGameOver.clip, soundGameOver.volumeScale);
    }

    public void PlaySoundVictory()
    {
        PlaySound(soundVictory.clip, soundVictory.volumeScale);
    }

    public void PlaySoundStar()
    {
        PlaySound(soundStarEffect.clip, soundStarEffect.volumeScale);
    }

    public void PlaySoundButton()
    {
        PlaySound(soundButton.clip, soundButton.volumeScale);
    }

    public void PlaySoundEquipWeapon()
    {
        // Channel 5 shares the id space with the SoundChannel values cast in PlayRandomSound, so
        // it cuts off any of those whose value is 5.
        PlayChannelSound(5, soundEquipWeapon.clip, soundEquipWeapon.volumeScale);
    }

    public void PlaySoundBuySuccess()
    {
        PlaySound(soundBuySuccess.clip, soundBuySuccess.volumeScale);
    }

    public void PlaySoundUpgradeSuccess()
    {
        PlaySound(soundUpgradeSuccess.clip, soundUpgradeSuccess.volumeScale);
    }

    public void PlaySoundLoadingOpenDoor()
    {
        PlaySound(soundOpenDoor.clip, soundOpenDoor.volumeScale);
    }

    public void PlaySoundLoadingCloseDoor()
    {
        // Plays on the fixed mainAudioSource instead of a pooled one, so its loudness follows that
        // source's volume, not the cached sound volume.
        mainAudioSource.PlayOneShot(soundCloseDoor.clip, soundCloseDoor.volumeScale);
    }

    public void PlaySoundPlayerHurt()
    {
        PlayRandomSound(SoundChannel.PlayerHurt, soundPlayerHurts);
    }

    public void PlaySoundMissileSupportStart()
    {
        PlaySound(soundMissileSupportStart.clip, soundMissileSupportStart.volumeScale);
    }

    public void PlaySoundSplash()
    {
        PlaySound(splashMusic.clip, splashMusic.volumeScale);
    }


    #endregion
}
