/// <summary>
/// The game's analytics front. The analytics back end is not part of the game, so each event goes
/// to the engine log.
/// </summary>
public class Analytics
{
    public enum LoadingScreenType
    {
        StartToCreation
    }

    public static readonly Analytics Instance = new Analytics();

    public void StartLoadingScreen(LoadingScreenType type)
    {
        UnityEngine.Debug.Log("Analytics: StartLoadingScreen " + type);
    }

    public void WatchAdVIdeo()
    {
        UnityEngine.Debug.Log("Analytics: WatchAdVIdeo");
    }

    public void DefenseItemsLost(string itemName, int count)
    {
        UnityEngine.Debug.Log("Analytics: DefenseItemsLost " + itemName + " " + count);
    }
}
