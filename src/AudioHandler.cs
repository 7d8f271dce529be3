/*
 * Plays overlapping sound effects, a replaceable one-off clip and looping music through three
 * AudioSources, all gated by the eff flag read from saved settings at startup. A single instance
 * persists across scene loads. The stop methods ignore eff, so sound can still be silenced after
 * the flag is turned off.
 */
using UnityEngine;

public class AudioHandler : MonoBehaviour
{

    public static AudioHandler instance;

    [SerializeField]
    AudioSource source;
    [SerializeField]
    AudioSource sourceForMusic;
    [SerializeField]
    AudioSource sourceForTemp;

    public bool eff = true;

    void Awake()
    {
        // A second copy destroys its own GameObject, so the first instance stays the only one.
        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);

        DontDestroyOnLoad(this);
        // Overwrites the serialized source with the AudioSource on this GameObject.
        source = GetComponent<AudioSource>();
        eff = Save.GetBool("sound", true);
    }

    public void PlayEffect(AudioClip theClip, float theVolume = 1.0f)
    {
        if (eff)
        {
            // PlayOneShot lets several effects overlap on the same source.
            source.PlayOneShot(theClip, theVolume);
        }
    }

    public void PlayTempEffect(AudioClip theClip, float theVolume = 1.0f)
    {
        if (eff)
        {
            // Play restarts this source with the new clip, cutting off any clip it was playing, so
            // only one temp clip sounds at a time.
            sourceForTemp.clip = theClip;
            sourceForTemp.volume = theVolume;
            sourceForTemp.Play();
        }
    }

    public void PlayMusic(AudioClip theClip, float theVolume = 0.4f)
    {
        if(eff){
            // Don't restart playback if already playing this clip
            if (sourceForMusic.clip == theClip && sourceForMusic.isPlaying)
                return;

            sourceForMusic.clip = theClip;
            sourceForMusic.volume = theVolume;
            sourceForMusic.loop = true;
            sourceForMusic.Play();
        }

    }

    /// <summary>
    /// Restarts the last assigned music clip from the beginning; does nothing if no clip was ever
    /// set.
    /// </summary>
    public void PlayMusic()
    {
        if (eff)
        {
            if (sourceForMusic.clip == null)
                return;

            sourceForMusic.Play();
        }
    }

    public void StopTemp()
    {
        sourceForTemp.Stop();
    }

    public void StopMusic()
    {
        sourceForMusic.Stop();
    }
}
