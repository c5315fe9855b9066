using System;
using UnityEngine;

/// <summary>
/// A cancel button shown with its validate button; a click removes both and cancels.
/// </summary>
public class ButtonCancel : MonoBehaviour
{
    public Action Action;
    public GameObject ValidateButton;

    void OnClick()
    {
        Destroy(ValidateButton);
        Destroy(gameObject);
        Action();
    }
}
