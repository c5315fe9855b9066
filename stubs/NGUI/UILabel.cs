// Stand-in for the NGUI kit's label: it holds the text it shows; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
