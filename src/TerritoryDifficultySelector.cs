using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the displayed territory map for the one matching this button's difficulty, highlighting
/// this button and resetting the sibling buttons.
/// </summary>
public class TerritoryDifficultySelector : MonoBehaviour
{
    /// <summary>
    /// Static, so every selector shares one cache: difficulty maps to the area built for it. An
    /// entry is added the first time a difficulty's map is instantiated, and later clicks
    /// reactivate that entry.
    /// </summary>
    public static Dictionary<int, AreaBehavior> CurrentEditedArea = new Dictionary<int, AreaBehavior>();
    /// <summary>
    /// Static switch that makes OnClick on every selector return before any sound, sprite or map
    /// change.
    /// </summary>
    public static bool DisableClick = false;
    /// <summary>
    /// Compared with the shown area's SubId and used as the cache key.
    /// </summary>
    public int Difficulty;
    public UISprite DifficultyViewer;
    public GameObject[] Others;
    public ShowDifficultySelector DifficultySelector;

    public void OnClick()
    {
        if (DisableClick)
        {
            return;
        }

        AudioController.Play("Gui_TechTree_Slot_Focus");
        UISprite[] sprites = gameObject.GetComponents<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            sprite.gameObject.TweenScaleBump(1.15f*Vector3.one, 0.2f, 1.5f, 0.9f);
            sprite.spriteName = "Switch_Map_0010";
        }

        // Other buttons go back to normal scale and the unselected sprite, so only this one looks
        // selected.
        foreach (GameObject o in Others)
        {
            sprites = o.GetComponents<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                TweenScale.Begin(sprite.gameObject, 0.2f, 1*Vector3.one);
                sprite.spriteName = "Switch_Map_0002";
            }
        }


        // get some useful gameobjects
        GameObject cameraObject = transform.parent.gameObject; // this is the root camera!!!
        // Requires selector, camera, area nesting; otherwise current is null at the SubId check
        // below.
        GameObject parentObject = cameraObject.transform.parent.gameObject; // this is the official parent!!

        // get some usefull controllers
        AreaBehavior current = parentObject.GetComponent<AreaBehavior>();


        // Re-clicking the shown difficulty stops after the visual update.
        if (current.SubId == Difficulty)
        {
            return;
        }

        // The camera is lifted out of the current area before that area is hidden, then reparented
        // under the new area once it exists.
        AudioController.Play("Gui_Macro_DiffiultyMap_Animation");
        // move up the camera!
        cameraObject.transform.parent = cameraObject.transform.parent.parent;

        // try to load if it exist!
        AreaBehavior other = null;
        // Fetched before the cache check because both branches pass it to OnChangeSelection.
        TerritoryInfos tInfos = TerritoriesManager.Instance.GetTerritoryInfos(current.AreaId, Difficulty);

        if (CurrentEditedArea.ContainsKey(Difficulty))
        {
            other = CurrentEditedArea[Difficulty];
            other.gameObject.SetActive(true);
        } else
        {
            GameObject map =
                    GameObjectExtension.Instantiate("Territories/" + tInfos.MapName,
                        current.transform.position,
                        Quaternion.identity);

            // Falls back to a default map when the named prefab cannot be instantiated.
            if (map == null)
            {
                map = GameObjectExtension.Instantiate("Territories/Level_Easy_0", current.transform.position,
                    Quaternion.identity);
                Logger.LogError("Can't find  " + tInfos.MapName);
            }

            map.SetParentNGUI(current.transform.parent.gameObject);

            other = map.GetComponent<AreaBehavior>();
            other.AreaId = current.AreaId;
            other.SubId = Difficulty;
            // Only reached when the key is absent, so Add cannot collide.
            CurrentEditedArea.Add(Difficulty, other);

            other.transform.position = current.transform.position;
            other.name = "Level" + current.AreaId;
            other.transform.parent = current.transform.parent;
        }

        // refresh the selector, forced to avoid bugs
        DifficultySelector.OnChangeSelection(current, other, tInfos, true);

        // move down the camera!
        cameraObject.transform.parent = other.transform;

        // hide the current map
        current.gameObject.SetActive(false);
    }
}
