using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The values put into its label's translated text, in the places {0}, {1}…
/// </summary>
public class UILabelParameters : MonoBehaviour
{
    public List<string> Parameters;
}
