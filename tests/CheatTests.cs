/*
 * Checks the cheat UI. The cheat button deactivates itself after its first frame. The panel's
 * onPressed builds the cheat root once under its parent and reactivates it later. Instantiating a
 * prefab remaps references within it to the copy.
 */
using UnityEngine;
using Xunit;

public class CheatTests
{
    [Fact]
    public void CheatButtonHidesItselfOnItsFirstFrame()
    {
        Engine.Reset();
        GameObject button = new GameObject("CheatButton");
        button.AddComponent<CheatButton>();

        Engine.Step(1f / 30);

        Assert.False(button.activeSelf);
    }

    [Fact]
    public void CheatPanelMakesTheRootOnceUnderItsParentAndShowsItAgain()
    {
        Engine.Reset();
        GameObject prefab = new GameObject("CheatRoot");
        Resources.Add("CheatRoot", prefab);
        prefab.transform.localPosition = new Vector3(5, 5, 5);
        prefab.transform.localScale = new Vector3(3, 3, 3);
        Transform rootParent = new GameObject("RootParent").transform;
        rootParent.position = new Vector3(10, 0, 0);
        rootParent.localScale = new Vector3(2, 2, 2);
        CheatPanel panel = new GameObject("CheatPanel").AddComponent<CheatPanel>();
        panel.CheatRoot = prefab;
        panel.RootParent = rootParent;

        // The copy's local position and scale become zero and one, so it sits at the parent's (10,
        // 0, 0) whatever the prefab's (5, 5, 5) and scale 3.
        panel.onPressed();
        Transform copy = rootParent.GetChild(0);
        Assert.Equal("CheatRoot(Clone)", copy.name);
        Assert.Equal(Vector3.zero, copy.localPosition);
        Assert.Equal(Vector3.one, copy.localScale);
        Assert.Equal(new Vector3(10, 0, 0), copy.position);

        copy.gameObject.SetActive(false);
        // A second press reactivates the hidden copy rather than adding another.
        panel.onPressed();

        Assert.True(copy.gameObject.activeSelf);
        Assert.Equal(1, rootParent.childCount);
    }

    [Fact]
    public void InstantiatePointsReferencesInsideTheCopyAtTheClonesAndKeepsTheOthers()
    {
        Engine.Reset();
        GameObject prefab = new GameObject("Panel");
        Resources.Add("Panel", prefab);
        Transform slot = new GameObject("Slot").transform;
        slot.parent = prefab.transform;
        GameObject cheatRoot = new GameObject("CheatRoot");
        CheatPanel panel = prefab.AddComponent<CheatPanel>();
        panel.CheatRoot = cheatRoot;
        panel.RootParent = slot;
        panel.enabled = false;

        // Slot lies inside the prefab, so the copy's RootParent is the copy's own Slot; CheatRoot
        // lies outside and stays the same object; the disabled flag is copied too.
        CheatPanel copy = ((GameObject)Object.Instantiate(Resources.Load("Panel"))).GetComponent<CheatPanel>();
        copy.onPressed();

        Assert.Same(copy.transform.Find("Slot"), copy.RootParent);
        Assert.Same(cheatRoot, copy.CheatRoot);
        Assert.False(copy.enabled);
        Assert.Equal(1, copy.RootParent.childCount);
        Assert.Equal(0, slot.childCount);
    }
}
