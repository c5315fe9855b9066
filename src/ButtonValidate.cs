using System;
using UnityEngine;

/// <summary>
/// A validate button shown with its cancel button; a click removes both and validates.
/// </summary>
public class ButtonValidate : MonoBehaviour
{
    public Action Validate;
    public GameObject CancelButton;

    void OnClick()
    {
        Destroy(CancelButton);
        Destroy(gameObject);
        Validate();
    }
}
