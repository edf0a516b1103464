/*
 * Builds the side view. It computes the camera target from its yaw through VectorFinder at a fixed
 * height. ChangeView lowers the pitch to 29 degrees while moving toward that target, snaps the
 * pitch, and then finishes the move at a fixed speed.
 */
using System.Collections;
using UnityEngine;
using BaseComponents;

namespace Cameras.Strategy
{
    public class SideViewCameraStrategy : ICameraViewStrategy
    {
        private readonly Transform camera;
        private readonly VectorFinder vectorFinder;

        private const float yPos = 4.554f;

        public SideViewCameraStrategy(Transform camera, float offset)
        {
            this.camera = camera;

            vectorFinder = new VectorFinder(offset);
        }

        public Vector3 GetTargetVector(Vector3 targetPosition)
        {
            // Yaw lies in 0–360, so after its Abs the finder receives 360 minus yaw; a yaw of 90
            // gives 270.
            return vectorFinder.GetFinalVector(camera.eulerAngles.y - 360, yPos, targetPosition);
        }

        public IEnumerator ChangeView(Vector3 focusingPosition, float swapSpeed, float moveSpeed)
        {
            // The target is computed once, from the yaw at the start.
            Vector3 targetVector = GetTargetVector(focusingPosition);

            while (camera.eulerAngles.x > 29)
            {
                // Height is pinned to yPos on every step, while the position moves by up to
                // moveSpeed toward the target.
                var start = new Vector3(camera.position.x, yPos, camera.position.z);
                camera.Rotate(new Vector3(-1, 0, 0), swapSpeed);
                camera.position = Vector3.MoveTowards(start, targetVector, moveSpeed);

                yield return new WaitForSeconds(0.001f);
            }

            camera.eulerAngles = new Vector3(29, camera.eulerAngles.y, camera.eulerAngles.z);

            // Moves on until the camera is within 0.1 of the target on both x and z.
            while (Mathf.Abs(targetVector.x - camera.position.x) > 0.1f || Mathf.Abs(targetVector.z - camera.position.z) > 0.1f)
            {
                // Covers the rest of the distance in fixed steps of 1 unit.
                camera.position = Vector3.MoveTowards(camera.position, targetVector, 1f);

                yield return new WaitForSeconds(0.001f);
            }
        }
    }
}
