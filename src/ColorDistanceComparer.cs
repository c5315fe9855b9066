using System;
using UnityEngine;

/// <summary>
/// Tells whether two colours are far enough apart for two players to be told apart.
/// </summary>
public static class ColorDistanceComparer
{
    // Below this distance in RGB space two colours look the same; the game's colours are further
    // apart.
    private const float MinDistance = 0.3f;

    public static bool IsColorDistanceValid(Color a, Color b)
    {
        return Distance(a, b) >= MinDistance;
    }

    public static float Distance(Color a, Color b)
    {
        return (float)Math.Sqrt((a.r - b.r) * (a.r - b.r) + (a.g - b.g) * (a.g - b.g) + (a.b - b.b) * (a.b - b.b));
    }
}
