/*
 * Checks that adding VertHandler creates one child handle per mesh vertex at that vertex's world
 * position. A moved handle is written back into its vertex in local space on the next frame, and
 * disabling the handler removes the handles.
 */
using UnityEngine;
using Xunit;

public class VertHandlerTests
{
    [Fact]
    public void HandlesFollowTheVerticesAndMovingOneMovesItsVertex()
    {
        Engine.Reset();
        GameObject shape = new GameObject("Shape");
        shape.transform.position = new Vector3(10, 0, 0);
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 0, 1) };
        mesh.triangles = new int[] { 0, 1, 2 };
        shape.AddComponent<MeshFilter>().mesh = mesh;

        VertHandler handler = shape.AddComponent<VertHandler>();
        Assert.Equal(3, shape.transform.childCount);
        Transform handle = shape.transform.GetChild(1);
        Assert.Equal("handle", handle.name);
        Assert.Equal(new Vector3(11, 0, 0), handle.position);

        // Moving handle 1 to (11,2,0) gives vertex (1,2,0) once the shape's position (10,0,0) is
        // subtracted; the other vertices stay.
        handle.position = new Vector3(11, 2, 0);
        Engine.Step(1f / 30);
        Assert.Equal(new Vector3(1, 2, 0), mesh.vertices[1]);
        Assert.Equal(new Vector3(0, 0, 1), mesh.vertices[2]);
        // A second handler on another mesh must leave this mesh's vertices unchanged.
        GameObject other = new GameObject("Other");
        other.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[3] };
        other.AddComponent<VertHandler>();
        Engine.Step(1f / 30);
        Assert.Equal(new Vector3(1, 2, 0), mesh.vertices[1]);

        handler.enabled = false;
        Assert.Equal(0, shape.transform.childCount);
    }
}
