/*
 * While enabled, switches one room's heat effect with hysteresis. The latest heat chamber reading
 * is cached from the message bus, and a per-frame loop turns the room's Heat effect on below 30
 * and off above 45.
 */
using System.Collections;
using EffectsSystem.CommonEffects;
using EffectsSystem.EffectsView;
using Rooms;
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    public class AutomaticHeatVisualization : EffectVisualization
    {
        private const float MinimumTemperature = 30f;
        private const float MaximumTemperature = 45f;

        [SerializeField] private Room currentRoom;
        /// <summary>
        /// Starts at 0, so the first pass after Enable turns heat on unless a reading above 30 has
        /// already arrived.
        /// </summary>
        private float currentTemperatureSensorValue;
        private Coroutine currentRoutine;
        private bool isHeatEnabled;

        private void Awake() => BaseComponents.Observer.MessageBus.Subscriber<TemperatureSensorsValueMessage>(UpdateTemperatureSensorValue);

        private void UpdateTemperatureSensorValue(TemperatureSensorsValueMessage message)
        {
            // Readings come in tenths of a degree, as the labels show them.
            currentTemperatureSensorValue = message.HeatChamberTemperature * 0.1f;
        }

        public override void Enable() => currentRoutine = StartCoroutine(CheckTemperatureRange());

        /// <summary>
        /// Stopping leaves isHeatEnabled and the room's Heat effect as they were last set.
        /// </summary>
        public override void Disable()
        {
            if (currentRoutine != null) StopCoroutine(currentRoutine);
        }


        private IEnumerator CheckTemperatureRange()
        {
            while (true)
            {
                // Between the two limits nothing changes: 28 turns heat on, 35 keeps it on, 46
                // turns it off, and 35 after that keeps it off.
                if (currentTemperatureSensorValue < MinimumTemperature && !isHeatEnabled)
                {
                    isHeatEnabled = true;
                    currentRoom.SwitchEffectStatus(EEffectType.Heat, isHeatEnabled);
                }

                if (currentTemperatureSensorValue > MaximumTemperature && isHeatEnabled)
                {
                    isHeatEnabled = false;
                    currentRoom.SwitchEffectStatus(EEffectType.Heat, isHeatEnabled);
                }

                yield return null;
            }
        }
        
        private void OnDestroy()
        {
            Disable();
            BaseComponents.Observer.MessageBus.UnSubscribe<TemperatureSensorsValueMessage>(UpdateTemperatureSensorValue);
        }
    }
}
