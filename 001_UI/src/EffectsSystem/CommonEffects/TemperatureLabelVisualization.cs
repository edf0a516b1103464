/*
 * Shows or hides the temperature labels when a ShowTemperatureMessage arrives, and while they are
 * shown turns each label toward the main camera every frame. The labels start hidden in Awake, and
 * the turning coroutine runs only between a show and the next hide or destroy.
 */
using System.Collections;
using TMPro;
using UI.EffectsControl.CommonEffects.Temperature;
using UnityEngine;

namespace EffectsSystem.CommonEffects
{
    public class TemperatureLabelVisualization : MonoBehaviour
    {
        [SerializeField] private TextMeshPro[] labels;
        private Camera mainCamera;
        private Vector3 labelInversion { get; } = new Vector3(0, 180, 0);
        
        private Coroutine currentRoutine;

        private void Awake()
        {
            // Camera.main is read once, so the labels follow whichever camera was tagged main at
            // Awake.
            mainCamera = Camera.main;
            SetLabelActive(false);
            BaseComponents.Observer.MessageBus.Subscriber<ShowTemperatureMessage>(LabelEnabledSwitch);
        }

        private void LabelEnabledSwitch(ShowTemperatureMessage message) => SetLabelActive(message.Enabled);

        private void SetLabelActive(bool isOn)
        {
            foreach (var label in labels)
                label.gameObject.SetActive(isOn);
            if (isOn)
            {
                // Each show stops the loop of an earlier one before it starts its own.
                if (currentRoutine != null) StopCoroutine(currentRoutine);
                currentRoutine = StartCoroutine(LookLabelAtCamera());
                return;
            }

            // Hiding stops the turning loop, and the labels keep their last rotation.
            if (currentRoutine != null) StopCoroutine(currentRoutine);
        }

        private IEnumerator LookLabelAtCamera()
        {
            while (true)
            {
                foreach (var label in labels)
                {
                    label.transform.LookAt(mainCamera.transform);
                    Vector3 currentAngle = label.transform.eulerAngles;
                    // X is zeroed after LookAt so labels stay upright instead of tilting with the
                    // camera's height.
                    currentAngle = new Vector3(0f, currentAngle.y, currentAngle.z);
                    // The extra 180° about Y points each label's forward axis away from the
                    // camera, after LookAt had pointed it at the camera.
                    currentAngle += labelInversion;
                    label.transform.eulerAngles = currentAngle;
                }
                    

                yield return null;
            }
        }

        private void OnDestroy()
        {
            BaseComponents.Observer.MessageBus.UnSubscribe<ShowTemperatureMessage>(LabelEnabledSwitch);
            if (currentRoutine != null) StopCoroutine(currentRoutine);
        }
    }
}
