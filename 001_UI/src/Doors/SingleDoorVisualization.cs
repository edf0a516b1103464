using DG.Tweening;
using UnityEngine;

namespace Doors
{
    /// <summary>
    /// Swings one door leaf about Y relative to its starting angle.
    /// </summary>
    public class SingleDoorVisualization : DoorVisualization
    {
        [SerializeField] private MeshRenderer doorMesh;
        [SerializeField] private Transform door;
        [SerializeField] private float rotatingAngle;
        [SerializeField] private bool inverse;
        private float inverseCoefficient;
        private Vector3 doorDefaultAngle;

        private void Awake()
        {
            OpenedMaterial = doorMesh.material;
            CurrentMaterial = doorMesh.material;
            inverseCoefficient = inverse ? -1 : 1;
            doorDefaultAngle = door.eulerAngles;
        }

        public override void SelectDoor()
        {
            doorMesh.material = SelectedMaterial;
        }

        public override void DeselectDoor()
        {
            SetMaterialsToCurrent();
        }

        public override void OpenDoor()
        {
            CurrentMaterial = OpenedMaterial;
            SetMaterialsToCurrent();
            // The current X and Z are folded into the target and then added to the defaults again,
            // so any nonzero tilt is doubled; inverse also negates X and Z.
            Vector3 targetAngle = new Vector3(door.transform.eulerAngles.x, rotatingAngle, door.transform.eulerAngles.z) * inverseCoefficient;
            RotateDoors(targetAngle);
        }

        public override void CloseDoor()
        {
            CurrentMaterial = closedMaterial;
            SetMaterialsToCurrent();
            // Closing returns exactly to the angles recorded in Awake.
            Vector3 targetAngle = Vector3.zero;
            RotateDoors(targetAngle);
        }

        private void SetMaterialsToCurrent()
        {
            doorMesh.material = CurrentMaterial;
        }
        
        private void RotateDoors(Vector3 targetAngle)
        {
            door.DORotate(targetAngle + doorDefaultAngle, 1f);
        }
    }
}
