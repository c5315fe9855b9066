using UnityEngine;

namespace Assets.Code.Gameplay.AI
{
    /// <summary>
    /// A navmesh path that can also be made from given corners.
    /// </summary>
    public class NavMeshPathWrapper
    {
        public NavMeshPath NavPath = new NavMeshPath();

        public NavMeshPathWrapper()
        {
        }

        public NavMeshPathWrapper(Vector3[] corners, NavMeshPathStatus status)
        {
            NavPath.corners = corners;
            NavPath.status = status;
        }

        public Vector3[] corners
        {
            get { return NavPath.corners; }
        }

        public void ClearCorners()
        {
            NavPath.corners = new Vector3[0];
        }
    }
}
