/*
 * Plays background music and one-shot effects through two audio sources on one persistent instance
 * reached through the static field. Both paths honour stored preferences disabling music or sound,
 * and an effect can silence the music, then fade it back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class SoundManager : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource soundSource;

    public static SoundManager instance;

    private void Awake()
    {
        // The first instance becomes the shared one; any later copy destroys its own game object.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        if (musicSource.IsNull())
        {
            return;
        }

        musicSource.enabled = !PlayerPrefsManager.disableMusic;
    }

    public void PlayMusic(AudioClip clip, bool looping = true)
    {
        if (musicSource.IsNull())
        {
            return;
        }

        musicSource.clip = clip;
        musicSource.loop = looping;

        // Clip and loop are set before this check, so the source keeps the requested clip even
        // when playback is skipped.
        if (PlayerPrefsManager.disableMusic)
        {
            return;
        }

        musicSource.Play();
    }

    public void PlaySingle(AudioClip clip, float volume = 1f, bool pauseMusic = false)
    {
        if (soundSource.IsNull())
        {
            return;
        }

        if (PlayerPrefsManager.disableSound)
        {
            return;
        }

        soundSource.PlayOneShot(clip, volume);

        if (pauseMusic)
        {
            // The music stays silent for the full length of the effect clip before it fades back
            // in; an earlier pause still running, silent or fading in, gives way to this one.
            StopAllCoroutines();
            StartCoroutine(PauseMusic(clip.length));
        }
    }

    IEnumerator PauseMusic(float delay)
    {
        if (musicSource.IsNull())
        {
            yield break;
        }

        musicSource.volume = 0f;

        yield return new WaitForSecondsRealtime(delay);

        // From zero this takes about ten steps of 0.1, roughly two seconds of real time,
        // unaffected by time scale.
        while (musicSource.volume < 1f)
        {
            musicSource.volume += 0.1f;
            yield return new WaitForSecondsRealtime(0.2f);
        }
    }

    [EnumAction(typeof(SoundType))]
    public void PlayDefaultSound(int type)
    {
        // The int is cast to SoundType to pick the clip from defaultSounds.
        PlaySingle(DataManager.Instance.defaultSounds[(SoundType)type]);
    }
}
