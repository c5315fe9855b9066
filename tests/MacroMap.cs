using System.Linq;
using GameServer;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The macro map's scene as the tests build it: the UI roots, the places Level1..Level9 (owned
/// areas or wild areas), the map's behaviours, the prefabs its sequences load, and Bob logged in.
/// </summary>
public static class MacroMap
{
    // An area's map: centre, a decoration and a group of them, fixed decorations, locks, points.
    public static AreaBehavior AreaMap(string name, int areaId)
    {
        GameObject go = new GameObject(name);
        AreaBehavior area = go.AddComponent<AreaBehavior>();
        area.AreaId = areaId;
        Scene.Child(go, "Center").transform.localPosition = new Vector3(10, 20, 0);
        GameObject decorations = Scene.Child(go, "Decorations");
        Scene.Add<UISprite>(decorations, "Tree");
        Scene.Add<UISprite>(Scene.Child(decorations, "Rocks"), "Rock");
        Scene.Add<UISprite>(Scene.Child(go, "Decorations_fix"), "Road");
        Scene.Add<UISprite>(Scene.Child(go, "Locks"), "Lock");
        area.PointsParent = Scene.Child(go, "Points");
        Scene.Add<UISprite>(area.PointsParent, "Point");
        area.Buttons = Scene.Child(go, "Buttons");
        area.Training = Scene.Child(go, "Training");
        area.CostSprite = Scene.Child(go, "Cost");
        return area;
    }

    /// <summary>
    /// Builds the map with the owned area ids; Bob (level 1, 90 XP, 60 money) owns them up to
    /// difficulty 1. Every area's maps are registered under Territories/.
    /// </summary>
    public static PlayerServer Build(params int[] owned)
    {
        return Build("", owned);
    }

    // With more of Bob's data, as JSON members after his territories.
    public static PlayerServer Build(string data, params int[] owned)
    {
        Engine.Reset();
        TerritoryDifficultySelector.DisableClick = false;
        TerritoryDifficultySelector.CurrentEditedArea.Clear();
        PlayerPrefs.SetString("Login", "Bob");
        string territories = string.Join(", ", owned.Select(id => "\"" + id + "\": 1"));
        string player = "{\"name\": \"Bob\", \"level\": 1, \"xp\": 90, \"money\": 60, \"territories\": {" + territories + "}" + data + "}";
        GameTools.Player = new NetworkPlayer(JSONNode.Parse(player));
        PlayerServer server = TestServer.Start("{\"Bob\": " + player + "}");

        GameObject cameraUI = new GameObject("CameraUI");
        cameraUI.AddComponent<UIPanel>();
        Scene.Child(cameraUI, "Menu");
        Scene.Child(new GameObject("AnchorRight"), "ExtendZonePosition");
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<CreationCameraUpdater>();
        camera.AddComponent<Camera>();
        camera.tag = "MainCamera";
        cameraUI.AddComponent<Camera>();
        MacroLevelCommon common = new GameObject("MacroLevelCommon").AddComponent<MacroLevelCommon>();
        new GameObject("LevelCreation").AddComponent<LevelCreation>();
        GameObject map = new GameObject("Map");
        for (int id = 1; id <= 9; id++)
        {
            if (owned.Contains(id))
            {
                common.Areas.Add(AreaMap("Level" + id, id));
                common.Areas.Last().transform.parent = map.transform;
                continue;
            }
            WildArea wild = Scene.Child(map, "Level" + id).AddComponent<WildArea>();
            wild.AreaId = id;
            Scene.Child(wild.gameObject, "Center");
        }
        foreach (TerritoryInfos infos in Enumerable.Range(1, 9).SelectMany(id => TerritoriesManager.Instance.GetTerritoryChoice(id).Territories))
        {
            Resources.Add("Territories/" + infos.MapName, AreaMap(infos.MapName, 0).gameObject);
        }

        GameObject label = new GameObject("LabelExtendZone");
        GameObject slide = Scene.Child(label, "Slide");
        slide.AddComponent<TweenPosition>().enabled = false;
        Scene.Add<UILabel>(slide, "Title");
        Scene.Add<UILabel>(slide, "Text");
        Resources.Add("Macro3/Feedbacks/LabelExtendZone", label);
        GameObject lockPrefab = new GameObject("Lock");
        lockPrefab.AddComponent<LockTerritoryButton>();
        lockPrefab.AddComponent<Collider>();
        TweenRotation turn = lockPrefab.AddComponent<TweenRotation>();
        turn.to = new Vector3(0, 0, 360);
        turn.style = UITweener.Style.Loop;
        turn.enabled = false;
        Resources.Add("Macro3/LockTerritory", lockPrefab);
        Resources.Add("Macro3/ButtonValidate", new GameObject("Validate").AddComponent<ButtonValidate>().gameObject);
        Resources.Add("Macro3/ButtonCancel", new GameObject("Cancel").AddComponent<ButtonCancel>().gameObject);
        return server;
    }
}
