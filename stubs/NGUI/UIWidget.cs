// Stand-in for the NGUI kit's widget base: it holds its colour (whose alpha is the widget's),
// depth and material; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public Material material = new Material();

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
