// Stand-in for the audio plug-in: there is no audio output, so it records what the game asks to
// play, for the host to read.
using System.Collections.Generic;

public static class AudioController
{
    // The sounds and musics playing now, in the order they started.
    public static readonly List<string> Playing = new List<string>();

    // The music playing now, or null; one plays at a time.
    public static string CurrentMusic { get; private set; }

    public static void Play(string audioID)
    {
        Playing.Add(audioID);
    }

    public static void PlayMusic(string audioID)
    {
        Playing.Remove(CurrentMusic);
        CurrentMusic = audioID;
        Playing.Add(audioID);
    }

    public static void Stop(string audioID)
    {
        Playing.Remove(audioID);
        if (CurrentMusic == audioID)
        {
            CurrentMusic = null;
        }
    }
}
