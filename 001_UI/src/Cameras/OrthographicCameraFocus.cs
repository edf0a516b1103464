/*
 * Focuses an orthographic camera by changing its size while moving it to the position the current
 * view strategy picks for the focus point. Both methods are coroutines that take one step per
 * frame or wait, and they invoke the callback when they finish.
 */
using System;
using System.Collections;
using UnityEngine;
using Cameras.Strategy;

namespace Cameras
{
    public class OrthographicCameraFocus : ICameraFocus
    {
        private readonly Camera mainCamera;
        private readonly CameraMovementSettings movementSettings;

        public OrthographicCameraFocus(Camera mainCamera, CameraMovementSettings movementSettings)
        {
            this.mainCamera = mainCamera;
            this.movementSettings = movementSettings;
        }

        public void Initialize()
        {
            // Forces orthographic projection, since the methods below only change
            // orthographicSize.
            if (mainCamera.orthographic == false)
                mainCamera.orthographic = true;
        }

        public IEnumerator ZoomFocus(Vector3 focusPosition, float focusSize, ICameraViewStrategy strategy, Action callback)
        {
            var newVector = strategy.GetTargetVector(focusPosition);

            // Runs only while x and z are both more than 0.1 away. Once either axis is within 0.1
            // the loop ends, and the snap below sets the exact position and size.
            while (Mathf.Abs(newVector.x - mainCamera.transform.position.x) > 0.1f && Mathf.Abs(newVector.z - mainCamera.transform.position.z) > 0.1f)
            {
                if (mainCamera.orthographicSize > focusSize)
                {
                    mainCamera.orthographicSize -= movementSettings.FocusSpeed;
                }

                // MoveSpeed is a distance per step here; 0.5 covers 10 units in about 20 frames.
                mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, newVector, movementSettings.MoveSpeed);

                yield return null;
            }

            mainCamera.transform.position = newVector;
            mainCamera.orthographicSize = focusSize;

            callback?.Invoke();
        }

        public IEnumerator RemoveFocus(Vector3 focusPosition, float focusSize, ICameraViewStrategy strategy, Action callback)
        {
            var newVector = strategy.GetTargetVector(focusPosition);

            // Unlike ZoomFocus, continues until both axes are within 0.1.
            while (Mathf.Abs(newVector.x - mainCamera.transform.position.x) > 0.1f || Mathf.Abs(newVector.z - mainCamera.transform.position.z) > 0.1f)
            {
                if (mainCamera.orthographicSize < focusSize)
                {
                    mainCamera.orthographicSize += movementSettings.FocusSpeed;
                }

                // MoveSpeed is a fraction here: 0.1 closes 10% of the remaining gap per step, so
                // 10 units shrink to 9, then 8.1. It must be above zero for the loop to end.
                mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, newVector, movementSettings.MoveSpeed);

                yield return new WaitForSeconds(0.001f);
            }

            // Finishes growing the size after the move. With no final snap, the last step can pass
            // focusSize by up to FocusSpeed.
            while (mainCamera.orthographicSize < focusSize)
            {
                mainCamera.orthographicSize += movementSettings.FocusSpeed;
                yield return new WaitForSeconds(0.001f);
            }

            callback?.Invoke();
        }
    }
}
