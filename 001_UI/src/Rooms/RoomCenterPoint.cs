/*
 * Marks a room's focus point by its transform position and draws it as a green editor gizmo.
 */
using UnityEngine;

namespace Rooms
{
    public class RoomCenterPoint : MonoBehaviour
    {
        public Vector3 CenterPosition => transform.position;

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position, 0.3f);
        }
    }
}
