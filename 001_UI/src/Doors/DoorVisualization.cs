/*
 * Base for door visuals. Door calls the four abstract methods, and subclasses keep CurrentMaterial
 * as the look to return to after a highlight ends.
 */
using UnityEngine;

namespace Doors
{
    public abstract class DoorVisualization : MonoBehaviour
    {
        [SerializeField] protected Material SelectedMaterial;
        [SerializeField] protected Material closedMaterial;
        /// <summary>
        /// Subclasses set this to the mesh's material at Awake.
        /// </summary>
        protected Material OpenedMaterial;
        protected Material CurrentMaterial;
        
        public abstract void SelectDoor();
        public abstract void DeselectDoor();
        public abstract void OpenDoor();
        public abstract void CloseDoor();
    }
}
