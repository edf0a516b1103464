/*
 * State that is active during a focus animation. It starts one focus coroutine through the
 * strategy context and returns to the default state from that coroutine's callback; view changes
 * and rotation are ignored.
 */
using System.Collections;
using UnityEngine;
using Cameras.Strategy;

namespace Cameras.State
{
    public class FocusingCameraState : CameraState
    {
        /// <summary>
        /// Prevents a second focus call on this instance from starting another coroutine.
        /// </summary>
        private bool isFocusing;

        public FocusingCameraState(Camera mainCamera, CameraViewContext strategyContext) : base(mainCamera, strategyContext)
        {
        }

        public override IEnumerator ChangeView(Vector3 focusingPosition)
        {
            yield break;
        }

        public override void RemoveFocus(Vector3 focusPosition, float focusSize)
        {
            if (isFocusing) return;
            isFocusing = true;
            // The callback runs when the focus coroutine completes and installs a fresh default
            // state.
            strategyContext.RemoveFocus(focusPosition, focusSize, () => Context.TransitionTo(new DefaultCameraState(MainCamera, strategyContext)));
        }

        public override void ZoomFocus(Vector3 focusPosition, float focusSize)
        {
            if (isFocusing) return;
            isFocusing = true;
            strategyContext.ZoomFocus(focusPosition, focusSize, () => Context.TransitionTo(new DefaultCameraState(MainCamera, strategyContext)));
        }

        public override void RotateAround(Vector3 focusingPosition, float rotatingSpeed)
        {
            return;
        }
    }
}
