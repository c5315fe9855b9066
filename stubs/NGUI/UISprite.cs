// Stand-in for the NGUI kit's sprite: it holds the name of the atlas sprite it shows and its width;
// nothing is drawn.

public class UISprite : UIWidget
{
    public string spriteName = "";
    public int width;
}
