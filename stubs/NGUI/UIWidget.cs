// Stand-in for the NGUI kit's widget base: it holds its colour; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}
