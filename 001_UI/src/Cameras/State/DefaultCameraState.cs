/*
 * Idle camera state. Rotation is applied directly. View changes and focus requests first switch to
 * the matching busy state, then re-send the request through the context so that state handles it.
 */
using System.Collections;
using UnityEngine;
using Cameras.Strategy;
using BaseComponents.Coroutines;
using BaseComponents.Singleton;

namespace Cameras.State
{
    public class DefaultCameraState : CameraState
    {
        public DefaultCameraState(Camera mainCamera, CameraViewContext strategyContext) : base(mainCamera, strategyContext)
        {
        }

        public override IEnumerator ChangeView(Vector3 focusingPosition)
        {
            // Switching first means Context.ChangeView reaches ChangingViewCameraState, which runs
            // the animation and then restores a default state.
            Context.TransitionTo(new ChangingViewCameraState(MainCamera, strategyContext));
            yield return MonoSingleton<CoroutineSupport>.Instance.StartCoroutine(Context.ChangeView(focusingPosition));
        }

        public override void RemoveFocus(Vector3 focusPosition, float focusSize)
        {
            Context.TransitionTo(new FocusingCameraState(MainCamera, strategyContext));
            Context.RemoveFocus(focusPosition, focusSize);
        }

        public override void ZoomFocus(Vector3 focusPosition, float focusSize)
        {
            Context.TransitionTo(new FocusingCameraState(MainCamera, strategyContext));
            Context.ZoomFocus(focusPosition, focusSize);
        }

        public override void RotateAround(Vector3 focusingPosition, float rotateSpeed)
        {
            // Horizontal mouse movement this frame times rotateSpeed gives degrees of rotation
            // around the world up axis through the focus point; the minus sign inverts the
            // direction.
            MainCamera.transform.RotateAround(focusingPosition, Vector3.up, rotateSpeed * -Input.GetAxis("Mouse X"));
        }
    }
}
