/*
 * Drives an orthographic camera. Start builds the focus object, a view context with a side-view
 * strategy, and the state context, and every later public call and every frame's rotation input
 * goes through the state context. ChangeView, ZoomFocus and RemoveFocus record the point the
 * camera turns about, and Update uses that point for mouse rotation. Scroll zoom writes
 * orthographicSize directly, starting from targetZoom, so a size set by ZoomFocus becomes the base
 * for later scrolling.
 */
using Cameras.State;
using Cameras.Strategy;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Cameras
{
    [RequireComponent(typeof(Camera))]
    public class CameraController : MonoBehaviour
    {
        [SerializeField] private BaseComponents.SceneBuilder.GameStarter gameStarter;
        [SerializeField] private CameraMovementSettings settings;
        
        private CameraViewContext viewContext;
        private CameraStateContext stateContext;
        private Camera mainCamera;
        /// <summary>
        /// Point used by mouse rotation and view changes; it stays at the world origin until
        /// ZoomFocus or RemoveFocus sets it.
        /// </summary>
        private Vector3 currentCenterPoint;
        private float targetZoom;

        private void Start()
        {
            mainCamera = GetComponent<Camera>();
            var focusFactory = new CameraFocusFactory(mainCamera, settings);
            ICameraFocus cameraFocus = focusFactory.CreateCameraFocus(gameStarter.FocusType);
            viewContext = new CameraViewContext(new SideViewCameraStrategy(mainCamera.transform, gameStarter.CameraOffset), 
                settings, cameraFocus);
            stateContext = new CameraStateContext(new DefaultCameraState(mainCamera, viewContext));
            targetZoom = mainCamera.orthographicSize;
        }

        public void ChangeView(ICameraViewStrategy strategy)
        {
            viewContext.SetStrategy(strategy);
            StartCoroutine(stateContext.ChangeView(currentCenterPoint));
        }

        public void ZoomFocus(Vector3 focusingPosition, float focusSize)
        {
            stateContext.ZoomFocus(focusingPosition, focusSize);
            currentCenterPoint = focusingPosition;
            targetZoom = focusSize;
        }

        public void RemoveFocus(Vector3 focusingPosition, float focusSize)
        {
            // Only the centre changes here; targetZoom keeps the last focus or scroll value.
            currentCenterPoint = focusingPosition;
            stateContext.RemoveFocus(focusingPosition, focusSize);
        }

        private void Update()
        {
            if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                stateContext.RotateAround(currentCenterPoint, settings.RotateSpeed);
            }

            float scroll = Input.GetAxis("Mouse ScrollWheel");

            if (scroll != 0 && !EventSystem.current.IsPointerOverGameObject())
            {
                // targetZoom is pulled back into range before the step because the last step may
                // have left it outside. With MaxZoom 10 and ZoomSpeed 5, scrolling -0.1 at 10
                // gives 10.5 and a size of 10, and the next scroll starts from 10 rather than
                // 10.5.
                targetZoom = targetZoom < settings.MinZoom ? settings.MinZoom : targetZoom;
                targetZoom = targetZoom > settings.MaxZoom ? settings.MaxZoom : targetZoom;
                targetZoom -= scroll * settings.ZoomSpeed;

                mainCamera.orthographicSize = Mathf.Clamp(targetZoom, settings.MinZoom, settings.MaxZoom);
            }
        }
    }
}
