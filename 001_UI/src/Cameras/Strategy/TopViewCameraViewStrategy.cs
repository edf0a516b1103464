/*
 * Builds the top view, whose target is the focus point's x and z at height 8 plus the offset.
 * ChangeView pitches the camera down past 88 degrees while moving toward that point, snaps the
 * pitch to 90, then finishes the horizontal move.
 */
using System.Collections;
using UnityEngine;

namespace Cameras.Strategy
{
    public class TopViewCameraViewStrategy : ICameraViewStrategy
    {
        private readonly Transform camera;
        private readonly float yPosition = 8;

        public TopViewCameraViewStrategy(Transform camera, float offset)
        {
            this.camera = camera;

            // A readonly field can still be set in the constructor; an offset of 2 gives a height
            // of 10.
            yPosition += offset;
        }

        public Vector3 GetTargetVector(Vector3 targetPosition)
        {
            return new Vector3(targetPosition.x, yPosition, targetPosition.z);
        }

        public IEnumerator ChangeView(Vector3 focusingPosition, float swapSpeed, float moveSpeed)
        {
            Vector3 start = new Vector3(camera.position.x, yPosition, camera.position.z);
            Vector3 target = new Vector3(focusingPosition.x, start.y, focusingPosition.z);

            // Each step rotates swapSpeed degrees about the local x axis and moves up to moveSpeed
            // units. With swapSpeed 2, starting from pitch 29, it takes 30 steps to exceed 88.
            while (camera.eulerAngles.x <= 88)
            {
                start = camera.position;
                camera.Rotate(new Vector3(1, 0, 0), swapSpeed);
                camera.position = Vector3.MoveTowards(start, target, moveSpeed);

                yield return new WaitForSeconds(0.001f);
            }

            camera.eulerAngles = new Vector3(90, camera.eulerAngles.y, camera.eulerAngles.z);

            // Moves on until the camera is within 0.1 of the focus point on both x and z.
            while(Mathf.Abs(camera.position.x - focusingPosition.x) > 0.1f || Mathf.Abs(camera.position.z - focusingPosition.z) > 0.1f)
            {
                // Moves toward the target at height yPosition, one unit per step.
                camera.position = Vector3.MoveTowards(camera.position, target, 1f);

                yield return new WaitForSeconds(0.001f);
            }
        }
    }
}
