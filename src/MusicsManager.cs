/// <summary>
/// The game's music, which the audio plug-in plays one at a time.
/// </summary>
public class MusicsManager
{
    public static readonly MusicsManager Instance = new MusicsManager();

    public void PauseCurrentMusic()
    {
        if (AudioController.CurrentMusic != null)
        {
            AudioController.Stop(AudioController.CurrentMusic);
        }
    }
}
