using UnityEngine;

/// <summary>
/// The tutorial's pointing hand on the macro map.
/// </summary>
public class MacroTutoHand : MonoBehaviour
{
}
