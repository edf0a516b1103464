/*
 * Builds both camera focus kinds up front and hands out the one that matches a focus type,
 * initialising it on each request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cameras
{
    public class CameraFocusFactory
    {
        private readonly Dictionary<ECameraFocusType, ICameraFocus> collection = new Dictionary<ECameraFocusType, ICameraFocus>();

        public CameraFocusFactory(Camera mainCamera, CameraMovementSettings movementSettings)
        {
            collection.Add(ECameraFocusType.Perspective,
                new PerspectiveCameraFocus(mainCamera, movementSettings));
            collection.Add(ECameraFocusType.Orthographic,
               new OrthographicCameraFocus(mainCamera, movementSettings));
        }

        /// <summary>
        /// Returns the stored instance, so repeated calls for one key give the same object and run
        /// Initialize again. A key other than Perspective or Orthographic throws
        /// KeyNotFoundException.
        /// </summary>
        public ICameraFocus CreateCameraFocus(ECameraFocusType key)
        {
            ICameraFocus cameraFocus = collection[key];
            cameraFocus.Initialize();
            return cameraFocus;
        }
    }
}
