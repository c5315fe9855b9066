/*
 * Plays raid results against a stocked item on a built map and checks what is lost: inventory
 * counts, the menu label, the tile's item, the map-lock flag and the saved server document.
 * BuildRaidedMap seeds the server with a stock, placements and a raw list of raid entries. It adds
 * the three tiles, the item prefab and the stock panel markers, then steps one frame so the level
 * consumes the raids. Each test then advances time with Engine.Run and reads the state at fixed
 * points of the animation.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

public class StockDestructionTests
{
    // Bob owns areas 1 and 2; item 4 stands on tiles 5, 6 and 7 of area index 1 (Level2).
    private static PlayerServer BuildRaidedMap(int stock, string raids)
    {
        // The raid list is spliced in as raw JSON, so a test can pass entries such as "null" as
        // they stand.
        PlayerServer server = MacroMap.Build(", \"inventory\": {\"4\": " + stock + "}, \"map_items\": {\"1\": {\"5\": 4, \"6\": 4, \"7\": 4}}, \"destructions\": " + raids, 1, 2);
        for (int index = 5; index <= 7; index++)
        {
            // Tiles are found through GetTileMacro by Index, so each one needs its index set.
            Scene.Add<TileMacro>(MacroLevelCommon.Instance.Areas[1].gameObject, "Tile" + index).Index = index;
        }
        GameObject item = new GameObject("Tank");
        MacroDropableItem dropable = item.AddComponent<MacroDropableItem>();
        dropable.ItemInfos = new InventoryItem();
        dropable.ItemInfos.Index = 4;
        // This offset is the rest position a replacement must end at, as the refill test checks.
        dropable.ItemInfos.PositionOffset = new Vector3(0, 10, 0);
        dropable.Smoke = Scene.Child(item, "Smoke");
        dropable.Smoke.SetActive(false);
        Scene.Add<UISprite>(item, "Sprite");
        Resources.Add("Macro3/Items/4", item);
        new GameObject("StockStart").transform.position = new Vector3(100, 200, 0);
        new GameObject("StockEnd").transform.position = new Vector3(100, 150, 0);
        LevelCreation_Menu menu = new GameObject("Menu").AddComponent<LevelCreation_Menu>();
        // Only slot 4 gets a label, matching the single item index the map uses.
        menu.ItemCounts = new UILabel[5];
        menu.ItemCounts[4] = menu.gameObject.AddComponent<UILabel>();
        Engine.Step(1f / 30);
        return server;
    }

    private static TileMacro Tile(int index)
    {
        return MacroLevelCommon.Instance.Areas[1].GetTileMacro(index);
    }

    [Fact]
    public void ARaidWithoutSpareStockLowersTheStockAndReleasesTheTileThenSaves()
    {
        using (PlayerServer server = BuildRaidedMap(3, "[\"1 2 5 5\", \"No_Destruction\"]"))
        {
            LevelCreation creation = LevelCreation.Instance;
            InventoryItem item = creation.Inventory.GetItemInfos(4);
            // With a stock of 3 and all three copies placed, the raids cost one copy, leaving 2
            // owned, 2 in use and a label showing 2.
            Assert.Equal(2, creation.Inventory.inventoryTotalCount[item]);
            Assert.Equal(2, creation.Inventory.usedItem[item]);
            Assert.Equal("2", LevelCreation_Menu.Instance.ItemCounts[4].text);
            Assert.True(creation.BlockMapModification);
            GameObject destroyed = Tile(5).GetTileItem();
            Assert.True(destroyed.GetComponent<MacroDropableItem>().Smoke.activeSelf);

            // At 2.3 s the wreck has risen above its rest height of 10 and the loss is logged. By
            // 2.8 s it is destroyed, yet the map stays locked until about a second later.
            Engine.Run(2.3f);
            Assert.True(destroyed.transform.localPosition.y > 10);
            Assert.Contains("Analytics: DefenseItemsLost Tank 1", UnityEngine.Debug.Lines);
            Engine.Run(0.5f);
            Assert.True(destroyed == null);
            Assert.True(creation.BlockMapModification);

            Engine.Run(1f);
            Assert.Null(Tile(5).GetTileItem());
            Assert.False(creation.BlockMapModification);
            // Saving is asynchronous, so frames run until the server shows the lowered stock and
            // the freed tile 5; tile 6 keeps its item.
            TestServer.RunUntil(() => (int?)TestServer.Player(server)["inventory"]["4"] == 2 && TestServer.Player(server)["map_items"]["1"]["5"] == null);
            Assert.Equal(4, (int)TestServer.Player(server)["map_items"]["1"]["6"]);
            Assert.Equal(2, (int)TestServer.Player(server)["inventory"]["4"]);
        }
    }

    [Fact]
    public void SpareStockRefillsTheTileWithReplacementsFromTheStockPanel()
    {
        using (BuildRaidedMap(5, "[\"1 2 5 5\"]"))
        {
            LevelCreation creation = LevelCreation.Instance;
            // With a stock of 5, one loss leaves 4 owned while 3 stay in use, so one spare is left
            // to refill the tile.
            Assert.Equal(4, creation.Inventory.inventoryTotalCount[creation.Inventory.GetItemInfos(4)]);
            Assert.Equal(3, creation.Inventory.usedItem[creation.Inventory.GetItemInfos(4)]);

            Engine.Run(3.1f);
            GameObject first = Tile(5).GetTileItem();
            // At 3.1 s the replacement already sits on tile 5, at double scale and with sprite
            // depth 4999.
            Assert.Equal(2 * Vector3.one, first.transform.localScale);
            Assert.Equal(4999, first.GetComponentInChildren<UISprite>().depth);
            Engine.Run(1.8f);
            // At 4.9 s the wreck and the replacement are both under the tile, and the map is still
            // locked.
            Assert.Equal(2, Tile(5).GetComponentsInChildren<MacroDropableItem>().Length);
            Assert.True(creation.BlockMapModification);

            Engine.Run(2.5f);
            Assert.Single(Tile(5).GetComponentsInChildren<MacroDropableItem>());
            Assert.Same(first, Tile(5).GetTileItem());
            // By 7.4 s only the replacement is left, resting at the item's offset, and the map is
            // unlocked again.
            Assert.Equal(new Vector3(0, 10, 0), first.transform.localPosition);
            Assert.Equal(3, creation.MapCost);
            Assert.False(creation.BlockMapModification);
        }
    }

    [Fact]
    public void NullOrMissingRaidResultsDestroyNothing()
    {
        using (BuildRaidedMap(3, "[\"null\"]"))
        {
            // A "null" entry destroys nothing, yet it still sets UnitsDestroyed and leaves the map
            // unlocked with all three copies in use.
            Assert.True(StockDestructionAnimation.UnitsDestroyed);
            Assert.False(LevelCreation.Instance.BlockMapModification);
            Assert.Equal(3, LevelCreation.Instance.Inventory.usedItem[LevelCreation.Instance.Inventory.GetItemInfos(4)]);

            StockDestructionAnimation.UnitsDestroyed = false;
            // An empty list finishes at once, so the flag is already true right after
            // StartCoroutine returns.
            LevelCreation.Instance.StartCoroutine(new StockDestructionAnimation().PlayAnimation(new List<string>()));
            Assert.True(StockDestructionAnimation.UnitsDestroyed);
        }
    }
}
