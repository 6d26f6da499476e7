// Stand-in for the Everyplay gameplay-recording SDK: the recording calls and the metadata are kept so that
// they can be read; nothing is recorded or uploaded.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    public static bool IsRecording { get; private set; }
    public static int Recordings { get; private set; }
    public static int Playbacks { get; private set; }

    public static void StartRecording()
    {
        IsRecording = true;
        Debug.Log("Everyplay: recording");
    }

    public static void StopRecording()
    {
        if (IsRecording) Recordings++;
        IsRecording = false;
        Debug.Log("Everyplay: recording stopped");
    }

    public static void PlayLastRecording()
    {
        Playbacks++;
        Debug.Log("Everyplay: replay of the last recording");
    }

    public static void SetMetadata(string key, object value) { Metadata[key] = value; }

    internal static void Reset()
    {
        Metadata.Clear();
        IsRecording = false;
        Recordings = Playbacks = 0;
    }
}
