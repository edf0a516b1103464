/*
 * Bridge for a layout with a single maze room. Network sector and temperature messages are queued
 * to the Unity main thread as MessageBus messages. Maze, heat-chamber and control-room effects and
 * door states go out through Publisher. Room handlers receive every RoomEffectMessage and act only
 * on their own room.
 */
using System.Collections.Generic;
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
	public class PubSubDistributorPrimorskiyNew : PubSubDistributor
	{
		protected override void Awake()
		{
			// Called before the Subscriber and Publisher members are used below.
			base.Awake();
			
			Subscriber.Subscribe<SectorsMessage>(SendSectorsStatus);
			Subscriber.Subscribe<TemperaturesMessage>(SendTemperatureSensorsData);
			
			//Observer
			MessageBus.Subscriber<DoorsStatusMessage>(SendDoors);
			MessageBus.Subscriber<RoomEffectMessage>(SendMazeEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendHeatChamberEffects);
			MessageBus.Subscriber<RoomEffectMessage>(SendControlRoomEffects);
		}

		private void SendMazeEffects(RoomEffectMessage message)
		{
			// Here the whole maze is one room, ERoomName.Maze, which is also the room the sector
			// and temperature messages below are tagged with.
			if(message.RoomName!=ERoomName.Maze) 
				return;

			// Each type read below must be in the maze's effect list, or GetEffectStatus throws.
			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);
			
			Publisher.Publish(new SmokeChamberMessage()
			{
				Flick = effectsStatusGetter.GetEffectStatus(EEffectType.Stroboscope),
				Heat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
				Light = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				Smoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
				VentFast = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
				VentSlow = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				SmokeHeater = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat)
			});
		}

		private void SendHeatChamberEffects(RoomEffectMessage message)
		{
			if(message.RoomName != ERoomName.HeatChamber) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);
			
			// Vent carries VentilationSlow and SecondVent carries VentilationFast.
			Publisher.Publish(new HeatChamberMessage()
			{
				Heat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
				Light = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
				Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
				SecondVent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
			});
		}

		private void SendControlRoomEffects(RoomEffectMessage message)
		{
			if(message.RoomName != ERoomName.ControlRoom) 
				return;

			var effectsStatusGetter = new EffectsStatusGetter(message.Effects);
			
			Publisher.Publish(new ControlPanelMessage()
			{
				Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
			});
		}

		private void SendSectorsStatus(object obj)
		{
			SectorsMessage message = (SectorsMessage)obj;

			// Runs on the receive thread, so the bus publish is queued for the main thread; the
			// sector array is passed as received, without the motion-sensor slots the other layout
			// appends.
			BaseComponents.Singleton.MonoSingleton<UnityMainThread>.Instance.AddJob(() =>
			{
				MessageBus.Publish(new SectorsStatusMessage(message.Sectors, ERoomName.Maze));
			});
		}
		
		/// <summary>
		/// Runs on the receive thread; the bus publish is queued for the main thread.
		/// </summary>
		private void SendTemperatureSensorsData(object obj)
		{
			var message = (TemperaturesMessage)obj;
			// Readings are made for HeatChamber and Maze only, so only a TemperatureBasedEffect
			// set to one of those rooms can match them.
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
			
			BaseComponents.Singleton.MonoSingleton<UnityMainThread>.Instance.AddJob(() => { MessageBus.Publish(new TemperatureSensorsValueMessage(tempSensors)); });
		}
		
		private void SendDoors(DoorsStatusMessage obj)
		{
			// Publishes the door array as it is, with no length check and no split into standard
			// and full-height doors.
			Publisher.Publish(new DoorsMessage()
			{
				Doors = obj.doorsOpeningStatus
			});
		}
		
		protected override void OnDestroy()
		{
			// Here the base cleanup runs first and the handlers are detached after it.
			base.OnDestroy();
			
			MessageBus.UnSubscribe<DoorsStatusMessage>(SendDoors);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendMazeEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendHeatChamberEffects);
			MessageBus.UnSubscribe<RoomEffectMessage>(SendControlRoomEffects);
			
			Subscriber?.UnSubscribe<SectorsMessage>(SendSectorsStatus);
			Subscriber?.UnSubscribe<TemperaturesMessage>(SendTemperatureSensorsData);
		}
	}
}
