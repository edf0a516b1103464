/*
 * Converts maze, heat chamber and control room effects from MessageBus into room messages sent
 * through Publisher, and forwards door flags unchanged. Sector flags received from Subscriber are
 * republished on MessageBus inside a UnityMainThread job. No temperature messages are subscribed,
 * and no state is kept between calls.
 */
using BaseComponents;
using BaseComponents.Observer;
using BaseComponents.Singleton;
using Doors;
using EffectsSystem;
using HeatSmokeChamber.Messages;
using Rooms;
using Sectors;

namespace PubSub
{
    public class PubSubDistributorMurmansk : PubSubDistributor
    {
        protected override void Awake() 
        {
            base.Awake();
            // The sectors handler takes object and casts it to SectorsMessage itself.
            Subscriber.Subscribe<SectorsMessage>(SendSectorsStatus);
            MessageBus.Subscriber<DoorsStatusMessage>(SendDoors);
            
            // Each effect handler returns early for other rooms, so only the matching one
            // publishes.
            MessageBus.Subscriber<RoomEffectMessage>(SendMazeEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendHeatChamberEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendControlRoomEffects);
        }

        /// <summary>
        /// Maze effects map to the smoke chamber message. Six flags are set here, and no
        /// smoke-generator heat flag is among them.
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
             
            });
        }
        
        /// <summary>
        /// Heat chamber sends heat, plus slow ventilation as Vent.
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
                Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow)
            });
        }

        
        
        /// <summary>
        /// Control room sends slow ventilation as Vent.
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
        /// Forwards the sector flags tagged as ERoomName.Maze. The message is read when the queued
        /// job runs on the main thread, not when this handler is called.
        /// </summary>
        private void SendSectorsStatus(object obj)
        {
            SectorsMessage sectorsMessage =  (SectorsMessage)obj;
        UnityMainThread.Instance.AddJob(() => { MessageBus.Publish(new SectorsStatusMessage(sectorsMessage.Sectors, ERoomName.Maze)); });
        }

        /// <summary>
        /// Door flags are passed through as received, without a length check.
        /// </summary>
        private void SendDoors(DoorsStatusMessage obj)
        {
            Publisher.Publish(new DoorsMessage
            {
                Doors = obj.doorsOpeningStatus
            });
        }
        
        /// <summary>
        /// base.OnDestroy runs before the removals, and the Subscriber removal is skipped if
        /// Subscriber is null.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            MessageBus.UnSubscribe<DoorsStatusMessage>(SendDoors);
            MessageBus.UnSubscribe<RoomEffectMessage>(SendMazeEffects);
            MessageBus.UnSubscribe<RoomEffectMessage>(SendHeatChamberEffects);
            MessageBus.UnSubscribe<RoomEffectMessage>(SendControlRoomEffects);
            Subscriber?.UnSubscribe<SectorsMessage>(SendSectorsStatus);
        }
    }
}
