/*
 * Base of the camera's state machine. Each state gets the camera and the shared strategy context,
 * and decides whether view changes, focus requests and rotation are handled or ignored.
 */
using System.Collections;
using UnityEngine;
using Cameras.Strategy;

namespace Cameras.State
{
    public abstract class CameraState
    {
        /// <summary>
        /// Set by CameraStateContext.TransitionTo; states use it to switch to the next state.
        /// </summary>
        protected CameraStateContext Context;
        protected readonly Camera MainCamera;
        protected readonly CameraViewContext strategyContext;

        protected CameraState(Camera mainCamera, CameraViewContext strategyContext)
        {
            MainCamera = mainCamera;
            this.strategyContext = strategyContext;
        }

        public void SetContext(CameraStateContext context)
        {
            Context = context;
        }

        public abstract IEnumerator ChangeView(Vector3 focusingPosition);

        public abstract void RemoveFocus(Vector3 focusPosition, float focusSize);

        public abstract void ZoomFocus(Vector3 focusPosition, float focusSize);

        public abstract void RotateAround(Vector3 focusingPosition, float rotatingSpeed);
    }
}
