using UnityEngine;

namespace Gameplay_Common
{
    /// <summary>
    /// The object of a unit: it makes the unit's logic when it wakes, and keeps the object where
    /// the unit stands while UpdatePosition is set.
    /// </summary>
    public abstract class UnitMonoBehaviour : MonoBehaviour
    {
        public int InitialLife = 100;
        // How far the unit shoots.
        public float ShootParameter = 10f;
        public bool UpdatePosition = true;

        public Unit Unit { get; private set; }

        protected abstract Unit CreateUnit();

        void Awake()
        {
            Unit = CreateUnit();
            Unit.GameObject = gameObject;
            Unit.ShootParameter = ShootParameter;
        }

        void Update()
        {
            if (UpdatePosition)
            {
                transform.position = Unit.Position;
            }
        }
    }
}
