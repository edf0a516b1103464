/*
 * Holds inspector-edited tuning values for camera movement; the field-targeted SerializeField lets
 * Unity fill the auto-property backing fields while code can only read them.
 */
using System;
using UnityEngine;

namespace Cameras
{
    [Serializable]
    public class CameraMovementSettings
    {
        [field: SerializeField] public float SwapSpeed { get; private set; }
        [field: SerializeField] public float MoveSpeed { get; private set; }
        [field: SerializeField] public float FocusSpeed { get; private set; }
        [field: SerializeField] public float RotateSpeed { get; private set; }
       
        [field: SerializeField] public float MinAngleX { get; private set; }
        [field: SerializeField] public float HalfAngleX { get; private set; }
        [field: SerializeField] public float MaxAngleX { get; private set; }
        
        /// <summary>
        /// Bounds for the orthographic size. CameraController clamps scroll zoom between MinZoom
        /// and MaxZoom and subtracts scroll times ZoomSpeed on each step.
        /// </summary>
        [field: SerializeField] public float MaxZoom { get; private set; }
        [field: SerializeField] public float MinZoom { get; private set; }
        [field: SerializeField] public float ZoomSpeed { get; private set; }
    }
}
