// Stand-in for the NGUI kit's label: it holds its text; nothing is drawn. LocalisationAvailable is
// the game's change to the kit: while it is true, the label shows the translation of its text,
// formatted with the UILabelParameters on its object.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
    public bool LocalisationAvailable = true;

    // What the label shows.
    public string processedText
    {
        get
        {
            if (!LocalisationAvailable)
            {
                return text;
            }
            UILabelParameters parameters = GetComponent<UILabelParameters>();
            string translation = TranslationBase.Instance.GetTranslationFor(text);
            return parameters == null ? translation : string.Format(translation, parameters.Parameters.ToArray());
        }
    }
}
