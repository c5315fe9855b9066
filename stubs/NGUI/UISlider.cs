// Stand-in for the NGUI kit's slider (a progress bar): it holds its value from 0 to 1; nothing is
// drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value;
}
