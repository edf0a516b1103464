/*
 * Effect whose visuals follow a requested state and, optionally, a room temperature. Enable and
 * Disable only record the request, and Update applies it each frame through the base methods. With
 * auto turn-off, temperature readings for the configured room arrive over MessageBus and switch
 * the base effect off above maxTemp and back on below it.
 */
using BaseComponents.Observer;
using EffectsSystem.CommonEffects;
using Rooms;
using UnityEngine;

namespace EffectsSystem
{
	public class TemperatureBasedEffect : Effect
	{
		[SerializeField] private int maxTemp = 3500;
		[SerializeField] private bool autoTurnOffOnMaxTemp;
		[SerializeField] private ERoomName tempSensorName;
		
		private float currentTemp;
		private bool isEnabled = false;

		private void Awake()
		{
			MessageBus.Subscriber<TemperatureSensorsValueMessage>(UpdateTemperatureSensorValue);
		}

		private void OnDestroy()
		{
			MessageBus.UnSubscribe<TemperatureSensorsValueMessage>(UpdateTemperatureSensorValue);
		}

		private void Update()
		{
			if (isEnabled)
			{
				if (autoTurnOffOnMaxTemp)
				{
					// A reading equal to maxTemp leaves the state as it is; currentTemp starts at
					// 0, so before any reading arrives the effect turns on.
					if (currentTemp > maxTemp)
					{
						DisableBaseEffect();
					}
					else if (currentTemp < maxTemp)
					{
						EnableBaseEffect();
					} 
				}
				else
				{
					if(!IsOn) 
						EnableBaseEffect();
				}
			}
			else
			{
				// While no request is recorded, this calls the base Disable every frame, which
				// keeps IsOn false.
				DisableBaseEffect();
			}
		}

		private void UpdateTemperatureSensorValue(TemperatureSensorsValueMessage message)
		{
			if(!autoTurnOffOnMaxTemp) 
				return;
			
			var tempSensor = message.roomTempSensors.Find(sensor => sensor.RoomName == tempSensorName);

			if (tempSensor != null)
			{
				currentTemp = tempSensor.TemperatureValue;
			}
		}
		
		public override void Enable() => 
			isEnabled = true;

		public override void Disable() => 
			isEnabled = false;

		private void EnableBaseEffect() => base.Enable();
		private void DisableBaseEffect() => base.Disable();
	}
}
