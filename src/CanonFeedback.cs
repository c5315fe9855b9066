using UnityEngine;
using Vectrosity;

namespace Feedbacks
{
    /// <summary>
    /// The canon's warning: a marker where its shells fall, and a line on the ground from the
    /// canon towards it.
    /// </summary>
    public class CanonFeedback
    {
        public GameObject WarningObject;
        public Vector3 Position;
        public float ShootParameter;
        public Material LineVectorMaterial;
        public VectorLine Line;

        public CanonFeedback()
        {
            WarningObject = new GameObject("CanonWarning");
        }

        public void InitializePosition(Vector3 position)
        {
            WarningObject.transform.position = position;
        }

        public void Initialize(Vector3 from, Vector3 to)
        {
            Line = new VectorLine("CanonWarningLine", new[] { from, to }, Color.red, LineVectorMaterial, 2f, LineType.Continuous);
            Line.Draw3DFlat(0f);
        }

        // The dead canon's warning goes.
        public void InternalKill()
        {
            Object.Destroy(WarningObject);
            Line = null;
        }
    }
}
