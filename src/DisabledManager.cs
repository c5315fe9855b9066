using UnityEngine;

/// <summary>
/// Turns off the UI's objects by name while a screen does not want them.
/// </summary>
public class DisabledManager
{
    public static readonly DisabledManager Instance = new DisabledManager();

    public void DisableObject(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null)
        {
            go.SetActive(false);
        }
    }
}
