// Stand-in for the NGUI kit's sprite: it holds the name of the atlas sprite it shows; nothing is
// drawn.

public class UISprite : UIWidget
{
    public string spriteName = "";
}
