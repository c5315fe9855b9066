/*
 * Gives every sprite under this object one draw depth taken from its height and shows a cost tip
 * when pressed.
 */
using UnityEngine;

public class CostSprite : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SetDepth();
	}
	
    void SetDepth()
    {
        // Lower positions give a higher depth, so they draw in front. For example, a parent y of
        // 100 and a local y of 20 give 3976.
        int depth = 4096 - (int)transform.parent.localPosition.y - (int)transform.localPosition.y;

        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            sprite.depth = depth;
        }
        GetComponent<UISprite>().depth = depth;

    }
	public void OnPress(bool pressed) {
        if (LevelCreation.Instance != null) {
            if (pressed) LevelCreation.Instance.DrawTips("CostPastilleRoot", 1, 0.2f, "Tuto_52");
        }
	}
}
