// Stand-in for the Vectrosity line kit: a line keeps its points; the drawing itself belongs to the
// renderer, which is not rebuilt.
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous
    }

    public class VectorLine
    {
        public Vector3[] points3;

        public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType)
        {
            points3 = points;
        }

        public void Draw3DFlat(float distance)
        {
        }
    }
}
