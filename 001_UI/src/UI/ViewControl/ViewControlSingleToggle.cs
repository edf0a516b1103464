/*
 * Switches the main camera between a side and a top view each time a UI Toggle changes value.
 * Awake builds both view strategies from the camera's transform and the GameStarter's camera
 * offset, starting with the side view. Each change runs a coroutine that swaps the strategy,
 * passes it to the CameraController and disables the Toggle for coriutineTime seconds.
 */
using BaseComponents.SceneBuilder;
using Cameras;
using Cameras.Strategy;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.ViewControl
{
    public class ViewControlSingleToggle : MonoBehaviour
    {
        [SerializeField] private Toggle viewToggle;
        [SerializeField] private GameStarter gameStarter;
        [SerializeField, Range(0 , 3)] private float coriutineTime;

        private CameraController cameraController;

        private ICameraViewStrategy sideView;
        private ICameraViewStrategy topView;
        private ICameraViewStrategy currentView;

        private UnityAction<bool> toggleListener;

        private void Awake()
        {
            cameraController = Camera.main.GetComponent<CameraController>();
            // The lambda is stored in a field so the same delegate instance can be removed in
            // OnDestroy.
            toggleListener = isOn =>
            {
                StartCoroutine(ChangeView(isOn));
            };
            viewToggle.onValueChanged.AddListener(toggleListener);

            sideView = new SideViewCameraStrategy(
                cameraController.transform,
                gameStarter.CameraOffset);

            topView = new TopViewCameraViewStrategy(
                cameraController.transform,
                gameStarter.CameraOffset);
            
            currentView = sideView;
        }

        /// <summary>
        /// The isOn argument is not read; the view alternates on every value change, so side goes
        /// to top and top goes back to side.
        /// </summary>
        private IEnumerator ChangeView(bool isOn)
        {
            // Disabling the Toggle component stops it handling clicks until the wait ends.
            viewToggle.enabled = false;
            currentView = currentView.Equals(sideView) ? topView : sideView;
            cameraController.ChangeView(currentView);
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the Toggle stays
            // disabled until time resumes.
            yield return new WaitForSeconds(coriutineTime);
            viewToggle.enabled = true;
        }

        private void OnDestroy()
        {
            viewToggle.onValueChanged.RemoveListener(toggleListener);
        }
    }
}
