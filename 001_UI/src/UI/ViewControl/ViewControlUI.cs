/*
 * Marked obsolete in favour of ViewControlSingleToggle. At Awake it looks up the CameraController
 * on the main camera and registers SetSideView and SetTopView as value-change listeners on the
 * side and top view toggles.
 */
using System;
using Cameras;
using UnityEngine.UI;

namespace UI.ViewControl
{
    [Obsolete("Use ViewControlSingleToggle")]
    public class ViewControlUI : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private Toggle sideView;
        [UnityEngine.SerializeField]
        private Toggle topView;

        private CameraController cameraController;

        private void Awake()
        {
            cameraController = UnityEngine.Camera.main.GetComponent<CameraController>();
            sideView.onValueChanged.AddListener(SetSideView);
            topView.onValueChanged.AddListener(SetTopView);
        }

        private void SetTopView(bool isOn)
        {
        }

        private void SetSideView(bool isOn)
        {
        }
    }
}
