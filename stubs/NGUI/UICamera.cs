// Stand-in for the NGUI kit's input camera. DisableTouch is the game's change to the kit: while it
// is true, touches are not handed to the UI.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static bool DisableTouch;
}
