// Stand-in for the NGUI kit's button: a press raises the button's click, the OnClick message on
// its object, as the kit's input does.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            SendMessage("OnClick");
        }
    }
}
