/*
 * Holds the current camera state and forwards every request to it. States replace themselves
 * through TransitionTo, so a forwarded call can end with a different state in place.
 */
using System.Collections;
using UnityEngine;
using BaseComponents.Coroutines;
using BaseComponents.Singleton;

namespace Cameras.State
{
    public class CameraStateContext
    {
        private CameraState state;

        public CameraStateContext(CameraState state)
        {
            TransitionTo(state);
        }

        public void TransitionTo(CameraState state)
        {
            this.state = state;
            // Gives the new state its back-reference before any request reaches it.
            this.state.SetContext(this);
        }

        public IEnumerator ChangeView(Vector3 focusingPosition)
        {
            // Runs the state's coroutine on the shared CoroutineSupport object and waits for it,
            // so callers can yield on the whole view change.
            yield return MonoSingleton<CoroutineSupport>.Instance.StartCoroutine(state.ChangeView(focusingPosition));
        }

        public void RemoveFocus(Vector3 focusingPosition, float focusSize)
        {
            state.RemoveFocus(focusingPosition, focusSize);
        }

        public void ZoomFocus(Vector3 focusingPosition, float focusSize)
        {
            state.ZoomFocus(focusingPosition, focusSize);
        }

        public void RotateAround(Vector3 focusingPosition, float rotatingSpeed)
        {
            state.RotateAround(focusingPosition, rotatingSpeed);
        }
    }
}
