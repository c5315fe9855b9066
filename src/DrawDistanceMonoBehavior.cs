/*
 * Draws a debug circle of radius FirstLineDistance around the object on the horizontal plane,
 * rebuilt every frame so it follows the object.
 */
using Vectrosity;
using UnityEngine;

public class DrawDistanceMonoBehavior : MonoBehaviour {

    public Color Color = Color.red;
    public float FirstLineDistance;
    public Material Mat;
    private VectorLine m_line;


    // Use this for initialization
    void Start()
    {
        Vector3[] linePoints = new Vector3[37];

        for (int i = 0; i < 37; ++i)
            linePoints[0] = this.transform.position;

        m_line = new VectorLine("Debug Distance", linePoints, Color, Mat, 0.5f, LineType.Continuous);
    }


    // Update is called once per frame
    void Update()
    {
        Vector3[] linePoints = new Vector3[37];
        linePoints[0] = this.transform.position + FirstLineDistance * Vector3.forward;
        // Each point is the previous one turned 10 degrees about the Y axis around the object. 36
        // steps make 360 degrees, so point 36 meets point 0 and closes the loop.
        for (int i = 1; i < 37; ++i)
        {
            linePoints[i] = Quaternion.Euler(0, 10, 0) * (linePoints[i - 1] - this.transform.position) + this.transform.position;
        }
        m_line.points3 = linePoints;
        m_line.Draw3DFlat(0.3f);
    }
}
