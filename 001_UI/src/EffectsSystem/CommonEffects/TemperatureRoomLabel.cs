/*
 * Writes the heat chamber and smoke chamber readings from each TemperatureSensorsValueMessage to
 * two labels.
 */
using TMPro;
using UnityEngine;

namespace EffectsSystem.CommonEffects
{
    public class TemperatureRoomLabel : MonoBehaviour
    {
        private const string FloatAccuracy = "F0";
        private const float Coefficient = 0.1f;
        
        [SerializeField] private TextMeshPro heatChamberLabel;
        [SerializeField] private TextMeshPro smokeChamberLabel;

        private void Awake() => BaseComponents.Observer.MessageBus.Subscriber<TemperatureSensorsValueMessage>(ChangeTemperatureValue);

        private void ChangeTemperatureValue(TemperatureSensorsValueMessage message)
        {
            // Readings are scaled by 0.1 and printed without decimals, so 253 becomes 25.3 and
            // shows as "25", and 256 shows as "26".
            heatChamberLabel.text = (message.HeatChamberTemperature * Coefficient).ToString(FloatAccuracy);
            smokeChamberLabel.text = (message.SmokeChamberTemperature * Coefficient).ToString(FloatAccuracy);
        }

        private void OnDestroy() => BaseComponents.Observer.MessageBus.UnSubscribe<TemperatureSensorsValueMessage>(ChangeTemperatureValue);
    }
}
