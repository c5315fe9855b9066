// Stand-in for the NGUI kit's panel: it holds the alpha of everything under it; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
