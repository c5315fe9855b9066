/*
 * Checks that the distance drawer, after one frame, holds a closed circle of 37 points around its
 * object at the first line distance. The line is read from the drawer's private m_line field by
 * reflection.
 */
using System.Reflection;
using UnityEngine;
using Vectrosity;
using Xunit;

public class DrawDistanceTests
{
    [Fact]
    public void TheLineIsACircleOf37PointsTenDegreesApart()
    {
        Engine.Reset();
        GameObject bunker = new GameObject("Bunker");
        bunker.transform.position = new Vector3(3, 0, 4);
        DrawDistanceMonoBehavior drawer = bunker.AddComponent<DrawDistanceMonoBehavior>();
        drawer.FirstLineDistance = 5;

        Engine.Step(1f / 30);

        VectorLine line = (VectorLine)typeof(DrawDistanceMonoBehavior).GetField("m_line", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drawer);
        Vector3[] points = line.points3;
        Assert.Equal(37, points.Length);
        // The first point lies one radius along +z from the bunker: (3, 0, 4) plus (0, 0, 5).
        Assert.Equal(new Vector3(3, 0, 9), points[0]);
        for (int i = 1; i < 37; i++)
        {
            Vector3 from = points[i - 1] - bunker.transform.position;
            Vector3 to = points[i] - bunker.transform.position;
            Assert.Equal(5f, to.magnitude, 3);
            // Two radius vectors of length 5 that are 10 degrees apart have a dot product of
            // 25·cos 10°, about 24.62. Only x and z enter the sum, so the steps are measured in
            // the ground plane.
            Assert.Equal(5f * 5f * Mathf.Cos(10 * Mathf.PI / 180), from.x * to.x + from.z * to.z, 3);
        }
        // 36 steps of 10 degrees make 360, so the last point returns to the first and closes the
        // loop.
        Assert.True((points[36] - points[0]).magnitude < 0.001f);
    }
}
