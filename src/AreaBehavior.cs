using UnityEngine;

/// <summary>
/// One of the player's areas on the macro map, shown at one of its difficulties (its own map). It
/// has a Center child, and Decorations, Decorations_fix and Locks children that the animations pop.
/// </summary>
public class AreaBehavior : MonoBehaviour
{
    public int AreaId;
    // The difficulty the area's map shows, 1 to 4.
    public int SubId = 1;
    public GameObject CostSprite;
    public GameObject PointsParent;
    public GameObject Buttons;
    public GameObject Training;

    public Vector3 GetCenterArea()
    {
        return transform.Find("Center").position;
    }

    public Vector3 GetCenterAreaLocal()
    {
        return transform.Find("Center").localPosition;
    }

    public void HideButtons()
    {
        Buttons.SetActive(false);
    }

    // Shows the area's buttons, popping them in when bump is set.
    public void CreateTerritoryButtons(bool bump)
    {
        Buttons.SetActive(true);
        if (bump)
        {
            GenericTool.TweenScaleBumpIn(Buttons, Buttons.transform.localScale);
        }
    }

    public TileMacro GetTileMacro(int index)
    {
        foreach (TileMacro tile in GetComponentsInChildren<TileMacro>(true))
        {
            if (tile.Index == index)
            {
                return tile;
            }
        }
        return null;
    }

    public void CreateTraining()
    {
        Training.SetActive(true);
    }
}
