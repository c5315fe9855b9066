using UnityEngine;

/// <summary>
/// Either the lock on a wild area (Wild), whose click makes the area of its easiest difficulty in
/// its place for the territory choice, or the difficulty picker's price button (Info, Area), whose
/// click buys that difficulty.
/// </summary>
public class LockTerritoryButton : MonoBehaviour
{
    public WildArea Wild;
    public TerritoryInfos Info;
    public AreaBehavior Area;

    void OnClick()
    {
        if (Wild != null)
        {
            UnlockWildArea();
        }
        else
        {
            BuyDifficulty();
        }
    }

    private void UnlockWildArea()
    {
        collider.enabled = false;
        TerritoryInfos infos = TerritoriesManager.Instance.GetTerritoryChoice(Wild.AreaId).Territories[0];
        GameObject map = GameObjectExtension.Instantiate("Territories/" + infos.MapName, Wild.transform.position, Quaternion.identity);
        map.name = Wild.name;
        map.transform.parent = Wild.transform.parent;
        AreaBehavior area = map.GetComponent<AreaBehavior>();
        area.AreaId = Wild.AreaId;
        area.SubId = infos.Difficulty;
        MacroLevelCommon.Instance.Areas.Add(area);
        Wild.gameObject.SetActive(false);
        LevelCreation.Instance.StartCoroutine(LevelCreation.Instance.ChooseTerritoryFeedback.TerritoryUnlockedAnimation(Wild, area));
    }

    // Needs both costs in hand; the difficulty is then owned and saved.
    private void BuyDifficulty()
    {
        NetworkPlayer player = GameTools.Player;
        if (player.Money < Info.MoneyCost || player.HardCurrency < Info.StrongMoneyCost)
        {
            return;
        }
        player.Money -= Info.MoneyCost;
        player.HardCurrency -= Info.StrongMoneyCost;
        player.Territories[Area.AreaId] = Info.Difficulty;
        MacroLevelCommon.Instance.SaveLevel();
        LevelCreation.Instance.StartCoroutine(LevelCreation.Instance.ChooseTerritoryFeedback.OnDifficultyUnlockSwitch(Area, Info));
    }
}
