/*
 * Connects this scene's rooms, doors and sectors to the external software in both directions.
 * Inbound network topics with sector states and temperatures are converted into scene messages and
 * queued onto Unity's main thread before they reach the MessageBus. Outbound, door status changes
 * and room effect changes from the MessageBus are reshaped into network messages and sent through
 * the inherited Publisher. The three RoomEffectMessage handlers each accept one room name, so a
 * single effect change leads to at most one network message.
 */
using BaseComponents;
using BaseComponents.Observer;
using BaseComponents.Singleton;
using Doors;
using EffectsSystem;
using EffectsSystem.CommonEffects;
using HeatSmokeChamber.Messages;
using Rooms;

namespace PubSub
{
    // Для разных сцен
    public class PubSubDistributorChita : PubSubDistributor
    {
        protected override void Awake()
        {
            // Has to come first, because the base creates the Subscriber and Publisher that the
            // subscriptions below use.
            base.Awake();
            // Обновляем статус секторов
            Subscriber.Subscribe<SectorsMessage>(SendSectorsStatus);

            // Обновляем показатели датчиков температур
            Subscriber.Subscribe<TemperaturesMessage>(SendTemperatureSensorsData);

            // Подписываемся и отправляем сообщения в ПО "Чита"
            MessageBus.Subscriber<DoorsStatusMessage>(SendDoors);
            
            // All three handlers receive every RoomEffectMessage; the room check at the top of
            // each one decides which of them publishes.
            MessageBus.Subscriber<RoomEffectMessage>(SendMazeEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendHeatChamberEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendControlRoomEffects);
        }

        private void SendMazeEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.Maze) return;
            
            var effectsStatusGetter = new EffectsStatusGetter(message.Effects);
            // Each flag takes the status of one effect type from the room's current effect list;
            // for example VentFast comes from VentilationFast and VentSlow from VentilationSlow.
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
        
        private void SendHeatChamberEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.HeatChamber) return;
            
            var effectsStatusGetter = new EffectsStatusGetter(message.Effects);
            // The heat chamber's Vent flag is fed by VentilationSlow, the same effect type used
            // for the control room below.
            Publisher.Publish(new HeatChamberMessage
            {
                Heat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
                Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow)
            });
        }
        
        private void SendControlRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.ControlRoom) return;
            
            var effectsStatusGetter = new EffectsStatusGetter(message.Effects);
            Publisher.Publish(new ControlPanelMessage()
            {
                Vent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow)
            });
        }

        // Отправляем сообщения в другую сцену
        private void SendSectorsStatus(object obj)
        {
            var message = (SectorsMessage)obj;
            UnityMainThread.Instance.AddJob(() =>
            {
                // Sector states from the network are always tagged as belonging to the maze.
                MessageBus.Publish(new Sectors.SectorsStatusMessage(message.Sectors, ERoomName.Maze));
            });
        }

        // Отправляем сообщения в другую сцену
        private void SendTemperatureSensorsData(object obj)
        {
            var message = (TemperaturesMessage)obj;
            // The heat chamber reading goes first and the labyrinth reading second.
            UnityMainThread.Instance.AddJob(() => { MessageBus.Publish(new TemperatureSensorsValueMessage(message.HeatChamberTemperature,
                message.LabirynthTemperature)); });
        }
        
         // Отправляем сообщения в другую сцену
        private void SendDoors(DoorsStatusMessage obj)
        {
            // Door states are forwarded unchanged, with no room or connection check.
            Publisher.Publish(new DoorsMessage()
            {
                Doors = obj.doorsOpeningStatus
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each MessageBus subscription from Awake is removed so the destroyed component is no
            // longer called.
            MessageBus.UnSubscribe<DoorsStatusMessage>(SendDoors);
            MessageBus.UnSubscribe<RoomEffectMessage>(SendMazeEffects);
            MessageBus.UnSubscribe<RoomEffectMessage>(SendHeatChamberEffects);
            MessageBus.UnSubscribe<RoomEffectMessage>(SendControlRoomEffects);
            Subscriber?.UnSubscribe<SectorsMessage>(SendSectorsStatus);
            Subscriber?.UnSubscribe<TemperaturesMessage>(SendTemperatureSensorsData);
        }
    }
}
