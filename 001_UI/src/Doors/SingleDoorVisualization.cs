/*
 * Visual for a one-leaf door. It swaps the mesh material for highlight and state, and uses DOTween
 * to turn the leaf to an angle offset from the rotation recorded in Awake.
 */
using DG.Tweening;
using UnityEngine;

namespace Doors
{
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
            // The starting material is used as the open look, and the closed look comes from
            // closedMaterial.
            OpenedMaterial = doorMesh.material;
            CurrentMaterial = doorMesh.material;
            inverseCoefficient = inverse ? -1 : 1;
            // Recorded once, so later tweens are offsets from this rotation and not from wherever
            // the leaf is in the middle of a tween.
            doorDefaultAngle = door.eulerAngles;
        }

        public override void SelectDoor()
        {
            // CurrentMaterial is left as it is so DeselectDoor can put it back.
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
            // Only Y turns; the X and Z recorded in Awake stay as they are.
            Vector3 targetAngle = new Vector3(0, rotatingAngle, 0) * inverseCoefficient;
            RotateDoors(targetAngle);
        }

        public override void CloseDoor()
        {
            CurrentMaterial = closedMaterial;
            SetMaterialsToCurrent();
            RotateDoors(Vector3.zero);
        }

        private void SetMaterialsToCurrent()
        {
            doorMesh.material = CurrentMaterial;
        }
        
        private void RotateDoors(Vector3 targetAngle)
        {
            // For example, a default of (0,30,0) with rotatingAngle 90 and inverse on gives a
            // target of (0,-60,0) over one second, and closing returns the leaf to (0,30,0).
            door.DORotate(targetAngle + doorDefaultAngle, 1f);
        }
    }
}
