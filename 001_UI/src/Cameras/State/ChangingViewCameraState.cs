/*
 * State that is active while a view change runs. It waits for the strategy's animation, then
 * returns to the default state, and ignores focus and rotation requests in the meantime.
 */
using System.Collections;
using UnityEngine;
using Cameras.Strategy;
using BaseComponents.Coroutines;
using BaseComponents.Singleton;

namespace Cameras.State
{
    public class ChangingViewCameraState : CameraState
    {
        public ChangingViewCameraState(Camera mainCamera, CameraViewContext strategyContext) : base(mainCamera, strategyContext)
        {
        }

        public override IEnumerator ChangeView(Vector3 focusingPosition)
        {
            yield return MonoSingleton<CoroutineSupport>.Instance.StartCoroutine(strategyContext.ChangeView(focusingPosition));
            // The default state is set only after the animation finishes, so requests made during
            // it fall into the empty overrides below.
            Context.TransitionTo(new DefaultCameraState(MainCamera, strategyContext));
        }

        public override void RemoveFocus(Vector3 focusPosition, float focusSize)
        {
            return;
        }

        public override void ZoomFocus(Vector3 focusPosition, float focusSize)
        {
            return;
        }

        public override void RotateAround(Vector3 focusingPosition, float rotatingSpeed)
        {
            return;
        }
    }
}
