// Stand-in for the ex2D sprite kit: an atlas is a list of named elements with their rectangles in
// the atlas texture, and the material that draws them; a sprite has its colour.
using UnityEngine;

// A sprite: the kit draws it in its colour; nothing is drawn here.
public class exSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class exAtlas : Object
{
    [System.Serializable]
    public class Element
    {
        public string name;
        public Rect coords;
    }

    public Element[] elements;
    public Material material;

    /// <summary>
    /// The index of the element of that name, or -1 when the atlas has none.
    /// </summary>
    public int GetIndexByName(string name)
    {
        for (int i = 0; i < elements.Length; ++i)
        {
            if (elements[i].name == name)
            {
                return i;
            }
        }
        return -1;
    }
}
