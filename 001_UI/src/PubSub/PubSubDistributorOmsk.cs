/*
 * Bridges the network link and the in-game MessageBus for one layout. Network sector and
 * temperature messages, handled on the subscriber's receive thread, are reshaped and queued to the
 * Unity main thread as bus messages. Bus messages about room effects and doors are turned into
 * network messages sent through Publisher. Each room handler receives every RoomEffectMessage and
 * returns unless the room name is its own, and Awake and OnDestroy pair each subscription with its
 * removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseComponents;
using BaseComponents.Observer;
using Doors;
using EffectsSystem;
using EffectsSystem.CommonEffects;
using HeatSmokeChamber.Messages;
using Rooms;
using Sectors;
using UnityEngine;

namespace PubSub
{
	public class PubSubDistributorOmsk : PubSubDistributor
	{
		protected override void Awake()
		{
			// Called first; the code below uses the Subscriber and Publisher members this class
			// inherits.
			base.Awake();

			// These handlers take object and cast it, since the network subscriber passes the
			// deserialized value untyped.
			Subscriber.Subscribe<FullHeightSectorsMessage>(SendSectors2ndFloorStatus);
			Subscriber.Subscribe<StandardSectorsMessage>(SendSectors1stFloorStatus);
			Subscriber.Subscribe<TemperaturesMessage>(SendTemperatureSensorsData);

			//Observer
			MessageBus.Subscriber<DoorsStatusMessage>(SendDoors);
			// All nine handlers get each RoomEffectMessage; each acts for a single room, so one
			// room's message leads to at most one publish here, or two for Pumping.
			MessageBus.Subscriber<RoomEffectMessage>(SendMazeFirstFloorEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendFireFightRoomEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendHeatChamberEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendControlRoomEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendWellRoomEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendSmokeChamberFullHeightEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendBoilerEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendGasStorageRoomEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendPumpingRoomEffects);
		}

		private void SendMazeFirstFloorEffects(RoomEffectMessage message)
		{
			// The room filter comes first, so the effect lists of other rooms, which may lack the
			// types read below, are never queried.
			if (message.RoomName != ERoomName.Maze1stFloor) 
				return;

			// Every type read below must exist in this room's effect list, otherwise
			// GetEffectStatus throws.
			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			// SmokeChamberSmoke and Compressor are sent as constant false; no effect is read for
			// them.
			Publisher.Publish(new SmokeChamberStandardMessage()
			{
				StandardSmoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
				StandardSmokeHeater = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat),
				StandardHeat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
				StandardLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				StandardVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				StandardVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
				Flick = effectsStatusGetter.GetEffectStatus(EEffectType.Stroboscope),

				SmokeChamberSmoke = false,//SENSOR
				Compressor = false//SENSOR
			});
		}

		private void SendFireFightRoomEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.FireFight) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			// VentilationSlow maps to the vent-in field and VentilationFast to vent-out, the same
			// mapping used for the other rooms.
			Publisher.Publish(new FireFightRoomMessage()
			{
				FireFightLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				FireFightVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				FireFightVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
			});
		}

		private void SendHeatChamberEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.HeatChamber)
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			Publisher.Publish(new HeatChamberRoomMessage()
			{
				HeatChamberVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				HeatChamberVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
				HeatChamberHeat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
				HeatChamberLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light)
			});
		}

		private void SendWellRoomEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.Well)
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			// This room has no ventilation fields, so a ventilation effect in its list is not
			// sent.
			Publisher.Publish(new WellRoomMessage()
			{
				WellSmoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
				WellLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				WellSmokeHeat = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat)
			});
		}

		private void SendSmokeChamberFullHeightEffects(RoomEffectMessage message)
		{
			// The full-height chamber message is built from the Maze2ndFloor room; it adds
			// Blockage and CurtainsGate, which must also be in that room's list.
			if (message.RoomName != ERoomName.Maze2ndFloor)
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			Publisher.Publish(new SmokeChamberFullHeightMessage()
			{
				FullHeightSmoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
				FullHeightLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				FullHeightSmokeHeater = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat),
				FullHeightHeat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
				FullHeightVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				FullHeightVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
				Blockage = effectsStatusGetter.GetEffectStatus(EEffectType.Blockage),
				CurtainsGate = effectsStatusGetter.GetEffectStatus(EEffectType.CurtainsGate),
				Flick = effectsStatusGetter.GetEffectStatus(EEffectType.Stroboscope),
			});
		}

		private void SendBoilerEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.BoilerRoom) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			Publisher.Publish(new BoilerRoomMessage()
			{
				BoilerLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				BoilerFightVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				BoierFightVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
			});
		}

		private void SendGasStorageRoomEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.GasStorage) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			// GasStorageValve is always false; only the fast ventilation state comes from the
			// room.
			Publisher.Publish(new GasStorageRoomMessage
			{
				GasStorageValve = false,
				GasStorageVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
			});
		}

		private void SendControlRoomEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.ControlRoom) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			Publisher.Publish(new ControlPanelMessage()
			{
				Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				}
			);
		}

		private void SendPumpingRoomEffects(RoomEffectMessage message)
		{
			if (message.RoomName != ERoomName.Pumping) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);

			// The pump room sends two messages from the same getter: first the device states, then
			// the leak states as a valve array.
			Publisher.Publish(new PumpRoomMessage()
			{
				PumpVent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				PumpLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				PumpVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
				Сompressor = effectsStatusGetter.GetEffectStatus(EEffectType.Compressor),
			});

			Publisher.Publish(new PumpValvesMessage()
			{
				Valves = new[]
				{
					effectsStatusGetter.GetEffectStatus(EEffectType.Leak1),
					effectsStatusGetter.GetEffectStatus(EEffectType.Leak2),
					effectsStatusGetter.GetEffectStatus(EEffectType.Leak3),
					effectsStatusGetter.GetEffectStatus(EEffectType.Leak4),
				}
			});
		}

#region Sectors

		/// <summary>
		/// One slot for each motion sensor field appended after the sectors: MotionSensor,
		/// MotionSensorTube, MotionSensorWell1 and MotionSensorWell2.
		/// </summary>
		private const int FIRST_FLOOR_MOTION_SENSORS_COUNT = 4;

		/// <summary>
		/// Reused buffer, sized by the first message and written on the receive thread; later
		/// messages must carry the same sector count as the first.
		/// </summary>
		private bool[] convertedSectorsFirstFloor;
		private void SendSectors1stFloorStatus(object obj)
		{
			var message = (StandardSectorsMessage)obj;

			if (convertedSectorsFirstFloor == null)
				convertedSectorsFirstFloor = new bool[message.Sectors.Length + FIRST_FLOOR_MOTION_SENSORS_COUNT];

			// Example with 6 sectors: slots 0 to 5 hold sectors, 6 MotionSensor, 7
			// MotionSensorTube, 8 MotionSensorWell1 and 9 MotionSensorWell2, in a 10-slot array.
			for (int i = 0; i < message.Sectors.Length; i++)
				convertedSectorsFirstFloor[i] = message.Sectors[i];

			convertedSectorsFirstFloor[message.Sectors.Length] = message.MotionSensor;
			convertedSectorsFirstFloor[message.Sectors.Length + 1] = message.MotionSensorTube;
			convertedSectorsFirstFloor[message.Sectors.Length + 2] = message.MotionSensorWell1;
			convertedSectorsFirstFloor[message.Sectors.Length + 3] = message.MotionSensorWell2;

			// The publish is moved to the main thread because MessageBus subscribers touch Unity
			// objects. The job gets a copy, as the array is reused by the next message.
			var sectors = convertedSectorsFirstFloor.ToArray();
			BaseComponents.Singleton.MonoSingleton<UnityMainThread>.Instance.AddJob(() => { MessageBus.Publish(new SectorsStatusMessage(sectors, ERoomName.Maze1stFloor)); });
		}

		/// <summary>
		/// Same reuse rule as the first floor: its length, Sectors.Length plus MotionSensorsCount,
		/// is fixed by the first message.
		/// </summary>
		private bool[] convertedSectorsSecondFloor;
		private void SendSectors2ndFloorStatus(object obj)
		{
			var message = (FullHeightSectorsMessage)obj;

			if (convertedSectorsSecondFloor == null)
				convertedSectorsSecondFloor = new bool[message.Sectors.Length + message.MotionSensorsCount];

			for (int i = 0; i < message.Sectors.Length; i++)
				convertedSectorsSecondFloor[i] = message.Sectors[i];

			// Fills the tail from MotionSensors, which needs at least MotionSensorsCount entries;
			// with 8 sectors and 3 sensors, slots 8 to 10 take MotionSensors[0] to [2].
			for (int i = message.Sectors.Length; i < convertedSectorsSecondFloor.Length; i++)
				convertedSectorsSecondFloor[i] = message.MotionSensors[i - message.Sectors.Length];

			// Copied before queuing for the same reason as on the first floor.
			var sectors = convertedSectorsSecondFloor.ToArray();
			BaseComponents.Singleton.MonoSingleton<UnityMainThread>.Instance.AddJob(() => {MessageBus.Publish(new SectorsStatusMessage(sectors, ERoomName.Maze2ndFloor)); });
		}

#endregion


		/// <summary>
		/// This runs on the receive thread; the publish is queued for the main thread.
		/// </summary>
		private void SendTemperatureSensorsData(object obj)
		{
			var message = (TemperaturesMessage)obj;
			// A new list is built for each message, so the queued job holds its own data; only
			// HeatChamber and Maze readings are produced, so a TemperatureBasedEffect set to
			// another room name never gets a value from this path.
			List<RoomTypedTemperatureSensor> tempSensors = new List<RoomTypedTemperatureSensor>();
			tempSensors.Add(new RoomTypedTemperatureSensor()
			{
				RoomName = ERoomName.HeatChamber,
				TemperatureValue = message.HeatChamberTemperature
			});
			tempSensors.Add(new RoomTypedTemperatureSensor()
			{
				RoomName = ERoomName.Maze,
				TemperatureValue = message.LabirynthTemperature
			});
			
			// MessageBus subscribers such as TemperatureBasedEffect touch Unity objects, which is
			// why the publish waits for the main thread.
			BaseComponents.Singleton.MonoSingleton<UnityMainThread>.Instance.AddJob(() => { MessageBus.Publish(new TemperatureSensorsValueMessage(tempSensors)); });
		}
		
		private void SendDoors(DoorsStatusMessage obj)
		{
			// The first four entries are the standard doors and the rest the full-height doors;
			// with 12 entries that is 0 to 3 and 4 to 11.
			var standardDoors = obj.doorsOpeningStatus.Take(4).ToArray();
			var fullHeightDoors = obj.doorsOpeningStatus.Skip(4).ToArray();

			// With fewer than 11 entries, for example 10, no DoorsMessage is sent.
			if(obj.doorsOpeningStatus.Length < 11)
				return;
			
			// The full array is sent alongside both parts.
			Publisher.Publish(new DoorsMessage()
			{
				Doors = obj.doorsOpeningStatus,
				StandardDoors = standardDoors,
				FullHeightDoors = fullHeightDoors,
			});
		}
		
		/// <summary>
		/// Removes every subscription made in Awake before the base cleanup runs; Subscriber is
		/// null-checked here.
		/// </summary>
		protected override void OnDestroy()
		{
			
			MessageBus.UnSubscribe<DoorsStatusMessage>(SendDoors);

			Subscriber?.UnSubscribe<StandardSectorsMessage>(SendSectors1stFloorStatus);
			Subscriber?.UnSubscribe<FullHeightSectorsMessage>(SendSectors2ndFloorStatus);
			Subscriber?.UnSubscribe<TemperaturesMessage>(SendTemperatureSensorsData);

			MessageBus.UnSubscribe<DoorsStatusMessage>(SendDoors);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendMazeFirstFloorEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendFireFightRoomEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendHeatChamberEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendControlRoomEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendWellRoomEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendSmokeChamberFullHeightEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendBoilerEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendGasStorageRoomEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendPumpingRoomEffects);

			// Called last, after all handlers here are detached.
			base.OnDestroy();
		}
	}
}
