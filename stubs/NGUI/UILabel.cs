// Stand-in for the NGUI kit's label: it holds the text it shows; nothing is drawn.
// LocalisationAvailable is the game's change to the kit.

public class UILabel : UIWidget
{
    public string text = "";
    public bool LocalisationAvailable = true;
}
