// Stand-in for the PlayerPrefsX utility: a colour saved in PlayerPrefs as the string "r;g;b;a"
// (invariant culture); black when the key is missing.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static Color GetColor(string key)
    {
        string[] parts = PlayerPrefs.GetString(key).Split(';');
        if (parts.Length != 4)
        {
            return Color.black;
        }
        float[] values = new float[4];
        for (int i = 0; i < 4; i++)
        {
            values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        return new Color(values[0], values[1], values[2], values[3]);
    }
}
