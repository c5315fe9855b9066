using UnityEngine;

/// <summary>
/// The game's six player colours, by index.
/// </summary>
public static class ColorTool
{
    private static readonly Color[] s_colors =
    {
        new Color(1f, 0f, 0f),
        new Color(0f, 0.4f, 1f),
        new Color(0f, 0.8f, 0f),
        new Color(1f, 0.9f, 0f),
        new Color(0.6f, 0f, 0.8f),
        new Color(1f, 0.5f, 0f)
    };

    public static Color GetColorFromIndex(int index)
    {
        return s_colors[index];
    }

    /// <summary>
    /// The index of the player colour nearest to this colour.
    /// </summary>
    public static int GetColorIndex(Color color)
    {
        int nearest = 0;
        for (int i = 1; i < s_colors.Length; i++)
        {
            if (ColorDistanceComparer.Distance(color, s_colors[i]) < ColorDistanceComparer.Distance(color, s_colors[nearest]))
            {
                nearest = i;
            }
        }
        return nearest;
    }
}
