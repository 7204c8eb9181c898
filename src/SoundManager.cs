using UnityEngine;

/// <summary>
/// Plays the clips of the current scene's sound set through one AudioSource kept across scenes.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
    private AudioSource source;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        source = gameObject.AddComponent<AudioSource>();
    }

    public void OnPlaySound(string clipName)
    {
        SoundBase sounds = FindObjectOfType<SoundBase>();
        AudioClip clip = sounds != null ? sounds.GetClip(clipName) : null;
        if (clip != null)
        {
            source.PlayOneShot(clip);
        }
    }
}
