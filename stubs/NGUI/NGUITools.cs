// Stand-in for NGUI's NGUITools: PlaySound logs the sound's name, as there is no audio device.
using UnityEngine;

public static class NGUITools
{
    public static void PlaySound(AudioClip clip)
    {
        if (clip != null) Debug.Log("PlaySound " + clip.name);
    }
}
