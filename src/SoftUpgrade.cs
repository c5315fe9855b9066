using UnityEngine;

/// <summary>
/// The prompt that asks the player to update the game.
/// </summary>
public class SoftUpgrade : MonoBehaviour
{
    public UILabel Text;

    // The text's translation key.
    public void SetText(string key)
    {
        Text.text = key;
    }
}
