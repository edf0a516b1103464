/*
 * Holds one arrow's placement, set once in the constructor: the parent transform, a position, a
 * point the arrow aims at, and whether it ends the route.
 */
using UnityEngine;

namespace RouteSystem
{
    public class ArrowPlacement
    {
        public readonly Transform Parent;
        public readonly Vector3 Position;
        public readonly Vector3 ArrowDirection;
        public readonly bool IsLast;

        public ArrowPlacement(Transform parent, Vector3 position, Vector3 arrowDirection, bool isLast)
        {
            Parent = parent;
            Position = position;
            ArrowDirection = arrowDirection;
            IsLast = isLast;
        }
    }
}
