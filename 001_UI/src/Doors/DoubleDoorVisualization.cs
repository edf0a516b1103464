/*
 * Visual for a two-leaf door. It swaps both leaf materials for highlight and state, and uses
 * DOTween to turn the leaves to an open or closed angle measured from the rotations recorded in
 * Awake.
 */
using DG.Tweening;
using UnityEngine;

namespace Doors
{
    public class DoubleDoorVisualization : DoorVisualization
    {
        [SerializeField] private MeshRenderer leftDoorMesh;
        [SerializeField] private MeshRenderer rightDoorMesh;
        [SerializeField] private Transform leftDoor;
        [SerializeField] private Transform rightDoor;
        [SerializeField] private float rotatingAngle;
        [SerializeField] private bool inverse;

        private float inverseCoefficient;

        private Vector3 leftDoorDefaultAngle;
        private Vector3 rightDoorDefaultAngle;

        private void Awake()
        {
            // The mesh's starting material serves as both the open and the current material; only
            // closedMaterial comes from the inspector.
            OpenedMaterial = leftDoorMesh.material;
            CurrentMaterial = leftDoorMesh.material;
            // With inverse set, both leaves swing the other way.
            inverseCoefficient = inverse ? -1 : 1;
            leftDoorDefaultAngle = leftDoor.eulerAngles;
            rightDoorDefaultAngle = rightDoor.eulerAngles;
        }

        /// <summary>
        /// CurrentMaterial is left untouched so DeselectDoor can restore it.
        /// </summary>
        public override void SelectDoor()
        {
            leftDoorMesh.material = SelectedMaterial;
            rightDoorMesh.material = SelectedMaterial;
        }

        public override void DeselectDoor()
        {
            SetMaterialsToCurrent();
        }

        public override void OpenDoor()
        {
            CurrentMaterial = OpenedMaterial;
            SetMaterialsToCurrent();

            // With rotatingAngle 90 and inverse off, the left leaf turns to its default plus 90°
            // about Y and the right leaf to its default minus 90°, because RotateDoors negates the
            // angle for the right leaf.
            Vector3 targetAngle = new Vector3(0, rotatingAngle, 0) * inverseCoefficient;
            RotateDoors(targetAngle);
        }

        public override void CloseDoor()
        {
            CurrentMaterial = closedMaterial;
            SetMaterialsToCurrent();

            // A zero offset sends both leaves back to the angles recorded in Awake over the same
            // one second.
            RotateDoors(Vector3.zero);
        }

        private void SetMaterialsToCurrent()
        {
            leftDoorMesh.material = CurrentMaterial;
            rightDoorMesh.material = CurrentMaterial;
        }

        private void RotateDoors(Vector3 targetAngle)
        {
            leftDoor.DORotate(targetAngle + leftDoorDefaultAngle, 1f);
            rightDoor.DORotate(-targetAngle + rightDoorDefaultAngle, 1f);
        }
    }
}
