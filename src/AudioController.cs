/*
 * Plays one-shot clips through this object's AudioSource, reached through a static instance that
 * the most recent Awake overwrites.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;
    AudioSource aSource;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        aSource = GetComponent<AudioSource>();
        Debug.Log(aSource);
    }


    public void PlaySoundOneShot(AudioClip aClip)
    {
        // Nothing plays if Start hasn't run yet or no AudioSource is attached.
        if (aSource != null)
        {
            Debug.Log("playingSound");
            aSource.PlayOneShot(aClip);
        }
    }
}
