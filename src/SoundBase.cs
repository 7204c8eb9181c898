using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene's sound set: the clips that SoundManager plays by name.
/// </summary>
public class SoundBase : MonoBehaviour
{
    public List<AudioClip> clips;

    public AudioClip GetClip(string clipName)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip != null && clip.name.EndsWith("/" + clipName))
            {
                return clip;
            }
        }
        return null;
    }
}
