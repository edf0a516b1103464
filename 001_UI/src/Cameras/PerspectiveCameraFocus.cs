/*
 * Focuses a perspective camera by changing its field of view while moving it to the strategy's
 * target point, and calls back when done.
 */
using System;
using System.Collections;
using UnityEngine;
using Cameras.Strategy;

namespace Cameras
{
    public class PerspectiveCameraFocus : ICameraFocus
    {
        private readonly Camera mainCamera;
        private readonly CameraMovementSettings movementSettings;

        public PerspectiveCameraFocus(Camera mainCamera, CameraMovementSettings movementSettings)
        {
            this.mainCamera = mainCamera;
            this.movementSettings = movementSettings;
        }

        public void Initialize()
        {
            // Switches off orthographic projection so changes to fieldOfView take effect.
            if (mainCamera.orthographic == true)
                mainCamera.orthographic = false;
        }

        public IEnumerator ZoomFocus(Vector3 focusPosition, float focusSize, ICameraViewStrategy strategy, Action callback)
        {
            var newVector = strategy.GetTargetVector(focusPosition);

            // Loops only while both x and z are over 0.1 from the target. When either gets closer
            // the loop ends, and position and field of view are snapped.
            while (Mathf.Abs(newVector.x - mainCamera.transform.position.x) > 0.1f && Mathf.Abs(newVector.z - mainCamera.transform.position.z) > 0.1f)
            {
                if (mainCamera.fieldOfView > focusSize)
                {
                    mainCamera.fieldOfView -= movementSettings.FocusSpeed;
                }

                // Moves at most MoveSpeed units per frame toward the target.
                mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, newVector, movementSettings.MoveSpeed);

                yield return null;
            }

            mainCamera.transform.position = newVector;
            mainCamera.fieldOfView = focusSize;

            callback?.Invoke();
        }

        public IEnumerator RemoveFocus(Vector3 focusPosition, float focusSize, ICameraViewStrategy strategy, Action callback)
        {
            var newVector = strategy.GetTargetVector(focusPosition);

            // Continues until both axes are within 0.1. Lerp treats MoveSpeed as a fraction of the
            // remaining gap, so 0.2 turns 5 units into 4, then 3.2; a value of zero would never
            // arrive.
            while (Mathf.Abs(newVector.x - mainCamera.transform.position.x) > 0.1f || Mathf.Abs(newVector.z - mainCamera.transform.position.z) > 0.1f)
            {
                if (mainCamera.fieldOfView < focusSize)
                {
                    mainCamera.fieldOfView += movementSettings.FocusSpeed;
                }

                mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, newVector, movementSettings.MoveSpeed);

                yield return new WaitForSeconds(0.001f);
            }

            // Widens the view after the move. Nothing clamps it, so with FocusSpeed 3 going from
            // 55 toward 60 it ends at 61.
            while (mainCamera.fieldOfView < focusSize)
            {
                mainCamera.fieldOfView += movementSettings.FocusSpeed;
                yield return new WaitForSeconds(0.001f);
            }

            callback?.Invoke();
        }
    }
}
