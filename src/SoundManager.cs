/*
 * Plays the game's audio as a singleton held in instance and kept alive across scene loads. One
 * source plays music chosen at random from clips. The other plays effects, both as one-shots and
 * as a looping clip whose requests are counted per clip, so the loop stops only when its last user
 * stops it. ChangeSounds pushes gameVolume and sfxVolume to the sources.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource sfxSource;
    public AudioSource musicSource;

    public AudioClip[] clips;

    public static SoundManager instance = null;

    [HideInInspector]
    public float gameVolume;
    [HideInInspector]
    public float sfxVolume;

    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    /// <summary>
    /// Maps a clip's hash code to the number of callers that currently want it looping.
    /// </summary>
    Dictionary<int, int> map = new Dictionary<int, int>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        RandomizeMusic();
        DontDestroyOnLoad(gameObject);
    }

    //PlayFunction
    public void PlaySfx(AudioClip clip)
    {
        sfxSource.maxDistance = 300;
        sfxSource.minDistance = 50;
        // Every one-shot plays at pitch 1.5, with linear falloff between 50 and 300 units.
        sfxSource.pitch = 1.5f;
        sfxSource.rolloffMode = AudioRolloffMode.Linear;
        sfxSource.volume = sfxVolume;
        sfxSource.PlayOneShot(clip);
    }

    public void PlaySfxLoop(AudioClip clip)
    {
        int cnt;
        map.TryGetValue(clip.GetHashCode(), out cnt);
        Debug.Log(cnt);
        // The first request for a clip puts that clip on the source, and later requests only
        // restart playback.
        if (cnt == 0)
        {
            sfxSource.clip = clip;
        }
        sfxSource.loop = true;
        sfxSource.volume = sfxVolume;
        sfxSource.Play(); 
        map[clip.GetHashCode()] = ++cnt;
    }
    public void StopSfxLoop(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        int cnt;
        map.TryGetValue(clip.GetHashCode(), out cnt);
        // After two PlaySfxLoop calls the count is 2. The first stop lowers it to 1 and playback
        // continues; the second lowers it to 0 and playback stops. Stops with no matching start
        // are held at 0.
        cnt--;
        if (cnt < 0) cnt = 0;
        map[clip.GetHashCode()] = cnt;
            if (cnt <= 0)
        {
            sfxSource.Stop();
        }
        Debug.Log(cnt);

    }

    public void RandomizeMusic()
    {
        musicSource.volume = gameVolume;
        musicSource.loop = true;
        // The integer form of Random.Range excludes its upper bound, so the index can be anything
        // from 0 to clips.Length - 1.
        int selectedClip = Random.Range(0, clips.Length);
        musicSource.clip = clips[selectedClip];
        musicSource.Play();
    }
    public void PlayGameMusic()
    {
        musicSource.Play();
    }
    //ChangeSound
    public void ChangeSounds()
    {
        sfxSource.volume = sfxVolume;
        musicSource.volume = gameVolume;
    }
}
