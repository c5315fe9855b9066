// Stand-in for the NGUI kit's grid, which lays out its children; nothing is laid out here.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
