using System.Linq;
using UnityEngine;

// This script must be attached to a GameObject that has a MeshFilter
// attached because it needs to access the mesh of the MeshFilter in
// order to work.

// This attribute allows this script to be executed in edit mode.
[ExecuteInEditMode]
public class VertHandler : MonoBehaviour
{
	private Mesh mesh;
	private Vector3[] verts;
	private Vector3 vertPos;
	private GameObject[] handles;
	
	// This method is called when the script is enabled.
    void OnEnable()
    {
		// Clear all the handles that may exist as children of this game object.
		ClearAll();
		
		// Obtain a reference to the mesh in the MeshFilter component attached to this game object.
		mesh = GetComponent<MeshFilter>().mesh;
		
		// Obtain a reference to the mesh's vertices.
		verts = mesh.vertices;
		
		// Loop through each vertex.
		foreach (Vector3 vert in verts)
		{
			// Obtain the vertex position.
			vertPos = transform.TransformPoint(vert);
			
			// Create a new handle.  An empty game object will be used.
			GameObject sub = new GameObject("handle");
			
			// Set the position of the handle to be the same as the vertex position.
			sub.transform.position = vertPos;
			
			// Make the handle a child of this game object.
			sub.transform.parent = transform;
			
			// Set the tag of the handle as "handle".  This will allow us to handle each handle uniquely.
			sub.tag = "handle";

			print(vertPos);
		}
    }
	
	// This method is called when the script is removed from an object or when that object is deleted.
	void OnDisable()
	{
		// Clear all the handles that may exist as children of this game object.
		ClearAll();
	}
	
	// This method is called once per frame.
	void Update()
	{
		// Find this game object's children tagged "handle", in the order they were made.
		handles = transform.Cast<Transform>().Where(t => t.gameObject.tag == "handle").Select(t => t.gameObject).ToArray();
		
		// Loop through each vertex.
		for (int i = 0; i < verts.Length; i++)
		{
			// Set the vertex positions equal to the handle positions.
			verts[i] = handles[i].transform.localPosition;
		}
		
		// Assign the mesh's vertices equal to the vertex array.
		mesh.vertices = verts;
		
		// Recalculate the bounding region of the mesh.
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}

	private void ClearAll()
	{
		// Find this game object's children tagged "handle".
		GameObject[] subs = transform.Cast<Transform>().Where(t => t.gameObject.tag == "handle").Select(t => t.gameObject).ToArray();
		
		// Loop through all these game objects.
		foreach (GameObject sub in subs)
		{
			// Remove the game object from the scene.
			DestroyImmediate(sub);
		}
	}
}
