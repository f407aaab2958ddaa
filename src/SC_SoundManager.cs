/*
 * PlaySoundEffect plays the first clip whose name matches once at the given volume, and does
 * nothing for an unknown name. Awake must have set Instance first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC_SoundManager : MonoBehaviour
{
    public static SC_SoundManager Instance;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private List<AudioClip> clips;

    private void Awake()
    {
        Instance = this;
    }

    public static void PlaySoundEffect(string clipName, float volume)
    {
        AudioClip clip = Instance.clips.Find(c => c.name == clipName);
        if (clip != null)
        {
            Instance.audioSource.PlayOneShot(clip, volume);
        }
    }
}
