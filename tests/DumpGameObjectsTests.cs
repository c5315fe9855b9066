/*
 * Builds a three-level hierarchy and checks the dump. Each object gets one log entry: its name,
 * then each component's type and object name followed by that component's fields and values, all
 * indented one space per depth.
 */
using UnityEngine;
using Xunit;

public class DumpGameObjectsTests
{
    [Fact]
    public void EachObjectGoesToTheLogWithItsComponentsIndentedByDepth()
    {
        Engine.Reset();
        GameObject root = new GameObject("Root");
        root.transform.position = new Vector3(1, 2, 3);
        GameObject child = new GameObject("Child");
        child.transform.parent = root.transform;
        child.AddComponent<CheatPanel>();
        new GameObject("Grandchild").transform.parent = child.transform;

        new DumpGameObjects();

        // One entry per object, in order: root, child, grandchild.
        Assert.Equal(3, UnityEngine.Debug.Lines.Count);
        string rootText = UnityEngine.Debug.Lines[0];
        Assert.StartsWith("Root\n UnityEngine.Transform Root\n", rootText);
        Assert.Contains("\n UnityEngine.Vector3 position = (1.0, 2.0, 3.0)\n", rootText);
        string childText = UnityEngine.Debug.Lines[1];
        Assert.StartsWith(" Child\n", childText);
        // The child's name has one space and its component lines two, one level deeper.
        Assert.Contains("\n  CheatPanel Child\n  System.Boolean enabled = True\n", childText);
        Assert.StartsWith("  Grandchild\n   UnityEngine.Transform Grandchild\n", UnityEngine.Debug.Lines[2]);
    }
}
