/*
 * Converts maze, heat chamber and control room effects from MessageBus into room messages sent
 * through Publisher, and passes door flags through whole. Sector and temperature messages received
 * from Subscriber are republished on MessageBus inside UnityMainThread jobs. No state is kept
 * between calls.
 */
using BaseComponents;
using BaseComponents.Observer;
using BaseComponents.Singleton;
using Doors;
using EffectsSystem;
using EffectsSystem.CommonEffects;
using HeatSmokeChamber.Messages;
using Rooms;
using Sectors;
using UnityEngine;

namespace PubSub
{
    public class PubSubDistributorMoscow : PubSubDistributor
    {
        protected override void Awake() 
        {
            base.Awake();
            // Subscriber handlers take object and cast it themselves.
            Subscriber.Subscribe<SectorsMessage>(SendSectorsStatus);
            Subscriber.Subscribe<TemperaturesMessage>(SendTemperatureSensorsData);
            MessageBus.Subscriber<DoorsStatusMessage>(SendDoors);
            
            // Each effect handler ignores messages for other rooms, so one RoomEffectMessage
            // produces a publish from only the handler whose room matches.
            MessageBus.Subscriber<RoomEffectMessage>(SendMazeEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendHeatChamberEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendControlRoomEffects);
        }

        /// <summary>
        /// Maps maze effects onto the smoke chamber message, including smoke-generator heat as
        /// SmokeHeater. Fast and slow ventilation are sent as separate flags.
        /// </summary>
        private void SendMazeEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.Maze)
            {
                return;
            }
            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new SmokeChamberMessage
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
        
        /// <summary>
        /// Heat chamber sends only heat, plus slow ventilation as Vent.
        /// </summary>
        private void SendHeatChamberEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.HeatChamber)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new HeatChamberMessage
            {
                Heat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
                Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                
              
            });
        }

        
        
        /// <summary>
        /// Control room sends slow ventilation as its single Vent flag.
        /// </summary>
        private void SendControlRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.ControlRoom)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new ControlPanelMessage
            {
                Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow)
            });
        }

        
        /// <summary>
        /// Forwards the sector flags unchanged, tagged with ERoomName.Maze. The job publishes the
        /// Sectors array taken from the received message.
        /// </summary>
        private void SendSectorsStatus(object obj)
        {
            SectorsMessage sectorsMessage =  (SectorsMessage)obj;
        UnityMainThread.Instance.AddJob(() => { MessageBus.Publish(new SectorsStatusMessage(sectorsMessage.Sectors, ERoomName.Maze)); });
        }
        
      
        /// <summary>
        /// Both values are read from the message inside the queued job, not when this handler runs.
        /// </summary>
        private void SendTemperatureSensorsData(object obj)
        {
            TemperaturesMessage message =  (TemperaturesMessage)obj;
            
            // Both temperatures are sent as heat chamber then maze.
            UnityMainThread.Instance.AddJob(() => { MessageBus.Publish(new TemperatureSensorsValueMessage(message.HeatChamberTemperature, message.LabirynthTemperature)); });
        }

        /// <summary>
        /// Forwards the door flags as received, with no slicing or length check.
        /// </summary>
        private void SendDoors(DoorsStatusMessage obj)
        {
            Publisher.Publish(new DoorsMessage
            {
                Doors = obj.doorsOpeningStatus
            });
        }
        
        /// <summary>
        /// base.OnDestroy runs first here, and then the handlers from Awake are removed. The two
        /// Subscriber removals are skipped when Subscriber is null.
        /// </summary>
        protected override void OnDestroy()
        {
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
