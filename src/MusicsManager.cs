/// <summary>
/// The game's music: one plays at a time.
/// </summary>
public class MusicsManager
{
    public static readonly MusicsManager Instance = new MusicsManager();

    public string CurrentMusic;

    public void PauseCurrentMusic()
    {
        if (CurrentMusic != null)
        {
            AudioController.Stop(CurrentMusic);
        }
    }
}
