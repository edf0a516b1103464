/*
 * Camera focus contract: zoom toward or away from a position and size as coroutines, taking a view
 * strategy and a callback; ECameraFocusType lists perspective and orthographic.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cameras
{
    public enum ECameraFocusType
    {
        Perspective,
        Orthographic
    }

    public interface ICameraFocus
    {
        void Initialize();
        IEnumerator ZoomFocus(Vector3 focusPosition, float focusSize, Strategy.ICameraViewStrategy strategy,
            Action callback);

        IEnumerator RemoveFocus(Vector3 focusPosition, float focusSize, Strategy.ICameraViewStrategy strategy,
            Action callback);
    }
}
