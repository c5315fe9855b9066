using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The macro map, where the player lays out territories: its state, the player's XP and money as
/// the map adds them, the tips, and the territory choice that a new level opens.
/// </summary>
public class LevelCreation : MonoBehaviour
{
    public enum LevelCreationState
    {
        NONE,
        Normal,
        ChooseTerritory,
        ChooseDifficulty
    }

    // The XP each level takes: level L is left at L times this much XP.
    private const int XpPerLevel = 100;

    public static LevelCreation Instance;

    public LevelCreationState State = LevelCreationState.NONE;
    // A sequence is playing.
    public bool AnimationPlaying;
    // The territory choice waits until the player validates a new area.
    public bool WaitingAreaExtension;
    // While set, the map's tiles take no items.
    public bool BlockMapModification;
    // The area whose tiles the map editor works on.
    public AreaBehavior EditedArea;
    public ChooseTerritoryFeedback ChooseTerritoryFeedback;
    public Inventory Inventory;
    // The level start's steps done so far.
    public bool ShowFadeStarted;
    public bool InitLevelFinished;
    public bool PillagingAnimationFinished;
    // The defence on the map: the units placed, as the inventory counts them.
    public int MapCost;

    void Awake()
    {
        Instance = this;
        ChooseTerritoryFeedback = new ChooseTerritoryFeedback();
        ChooseTerritoryFeedback.Start();
    }

    /// <summary>
    /// The level start: the screen fades in, the player's items take their tiles, then the
    /// results of the raids on the player play: the stock drops, each destroyed item goes and is
    /// replaced, and the level is saved.
    /// </summary>
    IEnumerator Start()
    {
        NetworkPlayer player = GameTools.Player;
        CameraFade.StartAlphaFade(Color.black, true, 1f, 0f, null);
        ShowFadeStarted = true;
        Inventory = new Inventory(player.InventoryNode);
        foreach (KeyValuePair<string, JSONNode> area in player.MapItems.ChildrenDict ?? new Dictionary<string, JSONNode>())
        {
            foreach (KeyValuePair<string, JSONNode> tile in area.Value.ChildrenDict)
            {
                MacroLevelCommon.Instance.AddItemToTile(MacroLevelCommon.Instance.Areas[int.Parse(area.Key)], tile.Value.AsInt, int.Parse(tile.Key));
                InventoryItem item = Inventory.GetItemInfos(tile.Value.AsInt);
                Inventory.usedItem[item]++;
                item.CurrentCount++;
            }
        }
        ForceUpdateCost();
        InitLevelFinished = true;
        // No pillaging animation plays here.
        PillagingAnimationFinished = true;

        StockDestructionAnimation raids = new StockDestructionAnimation();
        yield return StartCoroutine(raids.PlayAnimation(player.Destructions));
        if (raids.DestructionInfos != null)
        {
            foreach (DestructionInfo destruction in raids.DestructionInfos.ToArray())
            {
                StartCoroutine(raids.DestroyedFeedback(destruction));
            }
            yield return StartCoroutine(raids.WaitForRespawnFinished());
        }
    }

    public void ForceUpdateCost()
    {
        MapCost = 0;
        foreach (int used in Inventory.usedItem.Values)
        {
            MapCost += used;
        }
    }

    /// <summary>
    /// Adds the amount to the player's soft currency (money), or else to the hard one, and sends
    /// it when save is set.
    /// </summary>
    public void ModifyPlayerMoney(int amount, bool soft, bool save)
    {
        if (soft)
        {
            GameTools.Player.Money += amount;
        }
        else
        {
            GameTools.Player.HardCurrency += amount;
        }
        if (save)
        {
            MacroLevelCommon.Instance.SaveLevel();
        }
    }

    public IEnumerator AddPlayerXPAndCheckLevelUp(int xp)
    {
        yield return StartCoroutine(CheckLevelUp(xp));
    }

    /// <summary>
    /// Adds the XP to the player and sends it; each level gained while a wild area is available
    /// starts its own territory choice, which runs this check again when it ends.
    /// </summary>
    public IEnumerator CheckLevelUp(int xp)
    {
        NetworkPlayer player = GameTools.Player;
        player.Xp += xp;
        bool levelGained = false;
        bool areaAvailable = TerritoriesManager.Instance.GetAreasAvailable().Count > 0;
        while (!(levelGained && areaAvailable) && player.Xp >= player.Level * XpPerLevel)
        {
            player.Level++;
            levelGained = true;
        }
        if (xp != 0)
        {
            NetworkWrapper.Instance.UpdatePlayerXP(player.Level, player.Xp);
        }
        if (levelGained && areaAvailable)
        {
            State = LevelCreationState.ChooseTerritory;
            yield return StartCoroutine(ChooseTerritoryFeedback.ChooseArea());
        }
    }

    public IEnumerator AddPlayerMoney(int amount)
    {
        GameTools.Player.Money += amount;
        yield break;
    }

    /// <summary>
    /// Shows or hides the pieces left to collect on the area, popping them in when animate is set.
    /// </summary>
    public void SetPillagingPieces(AreaBehavior area, bool show, bool animate)
    {
        foreach (PillagingPieceMacro piece in area.GetComponentsInChildren<PillagingPieceMacro>(true))
        {
            piece.gameObject.SetActive(show);
            if (show && animate)
            {
                GenericTool.TweenScaleBumpIn(piece.gameObject, piece.transform.localScale);
            }
        }
    }

    // Fades the UI panel under CameraUI to the alpha.
    public void FadeUIPanel(float duration, float alpha)
    {
        TweenAlpha.Begin(GameObject.Find("CameraUI"), duration, alpha);
    }

    /// <summary>
    /// After the delay, shows the tips (their text keys, one label each) under a new root of that
    /// name for that many seconds.
    /// </summary>
    public void DrawTips(string rootName, int seconds, float delay, params string[] tips)
    {
        StartCoroutine(ShowTips(rootName, seconds, delay, tips));
    }

    private IEnumerator ShowTips(string rootName, int seconds, float delay, string[] tips)
    {
        yield return new WaitForSeconds(delay);
        GameObject root = new GameObject(rootName);
        foreach (string tip in tips)
        {
            UILabel label = new GameObject(tip).AddComponent<UILabel>();
            label.transform.parent = root.transform;
            label.text = tip;
        }
        yield return new WaitForSeconds(seconds);
        Destroy(root);
    }

    // The medals still waiting on the map are collected at once.
    public void SkipPlayerRewardCollection()
    {
        foreach (DebriefMedal medal in FindObjectsOfType(typeof(DebriefMedal)))
        {
            medal.OnClick();
        }
    }

    public void OnDifficultySwitched(AreaBehavior newArea, AreaBehavior oldArea)
    {
        StartCoroutine(ChooseTerritoryFeedback.NewDifficultyDraw(newArea));
    }

    // The map editor works on the area's tiles, which take items only when editable.
    public void CheckTileArea(AreaBehavior area, bool editable)
    {
        EditedArea = area;
        BlockMapModification = !editable;
    }
}
