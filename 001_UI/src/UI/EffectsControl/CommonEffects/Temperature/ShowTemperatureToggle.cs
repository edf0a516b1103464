/*
 * Publishes a ShowTemperatureMessage carrying the new state each time the attached Toggle changes,
 * on or off; the listener added in Awake is removed in OnDestroy.
 */
using BaseComponents.Observer;
using UnityEngine;
using UnityEngine.UI;

namespace UI.EffectsControl.CommonEffects.Temperature
{
    [RequireComponent(typeof(Toggle))]
    public class ShowTemperatureToggle : MonoBehaviour
    {
        private Toggle temperatureToggle;

        private void Awake()
        {
            temperatureToggle = GetComponent<Toggle>();
            temperatureToggle.onValueChanged.AddListener(SwitchTemperatureShownStatus);
        }

        private void SwitchTemperatureShownStatus(bool isOn)
        {
            MessageBus.Publish(new ShowTemperatureMessage(isOn));
        }

        private void OnDestroy()
        {
            temperatureToggle.onValueChanged.RemoveListener(SwitchTemperatureShownStatus);
        }
    }
}
