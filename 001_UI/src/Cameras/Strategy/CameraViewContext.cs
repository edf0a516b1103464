/*
 * Links the active view strategy with the focus implementation and the speed settings. View
 * changes run the strategy's coroutine and can be awaited. Focus calls start the focus coroutine
 * on CoroutineSupport and report completion only through the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using BaseComponents.Coroutines;
using BaseComponents.Singleton;

namespace Cameras.Strategy
{
    public class CameraViewContext
    {
        /// <summary>
        /// Can be replaced through SetStrategy; each call reads whichever strategy is set at that
        /// moment.
        /// </summary>
        private ICameraViewStrategy strategy;
        private readonly ICameraFocus focus;
        private readonly CameraMovementSettings movementSettings;

        public CameraViewContext(ICameraViewStrategy strategy, CameraMovementSettings movementSettings, ICameraFocus focus)
        {
            this.focus = focus;
            this.strategy = strategy;
            this.movementSettings = movementSettings;
        }

        public void SetStrategy(ICameraViewStrategy strategy)
        {
            this.strategy = strategy;
        }

        public IEnumerator ChangeView(Vector3 focusPosition)
        {
            yield return MonoSingleton<CoroutineSupport>.Instance.StartCoroutine(strategy.ChangeView(focusPosition, movementSettings.SwapSpeed, movementSettings.MoveSpeed));
        }

        public void RemoveFocus(Vector3 focusPosition, float focusSize, Action callback)
        {
            // Passes the strategy so the focus coroutine targets the same point the current view
            // would move to.
            MonoSingleton<CoroutineSupport>.Instance.StartCoroutine(focus.RemoveFocus(focusPosition, focusSize, strategy, callback));
        }

        public void ZoomFocus(Vector3 focusPosition, float focusSize, Action callback)
        {
            MonoSingleton<CoroutineSupport>.Instance.StartCoroutine(focus.ZoomFocus(focusPosition, focusSize, strategy, callback));
        }
    }
}
