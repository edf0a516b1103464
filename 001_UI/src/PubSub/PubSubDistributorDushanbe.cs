/*
 * Translates between two message channels for a two-floor layout. Room effect states and door
 * states arriving on MessageBus become per-room messages sent out through Publisher. Sector,
 * temperature and pressure messages received through Subscriber are reshaped and republished on
 * MessageBus. Each RoomEffectMessage handler filters on one room name, reads effect flags through
 * an EffectsStatusGetter and publishes a room-specific message. Inbound Subscriber data always
 * reaches MessageBus through UnityMainThread jobs rather than directly. The two sector buffers are
 * the only state kept between calls, and OnDestroy removes the handlers that Awake registered.
 */
using System.Collections.Generic;
using System.Linq;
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
    public class PubSubDistributorDushanbe : PubSubDistributor
    {
        /// <summary>
        /// Number of motion-sensor flags appended after the sector flags in the first-floor buffer.
        /// It matches the four fields written in SendSectors1stFloorStatus: tube, main, well 1 and
        /// well 2.
        /// </summary>
        private const int FIRST_FLOOR_MOTION_SENSORS_COUNT = 4;

        /// <summary>
        /// Reused buffers holding sector flags followed by motion-sensor flags. Each is created on
        /// the first message for its floor and keeps that length afterwards, so later messages are
        /// expected to carry the same number of sectors.
        /// </summary>
        private bool[] convertedSectorsFirstFloor;
        private bool[] convertedSectorsSecondFloor;

        protected override void Awake()
        {
            // The base Awake is called first, so whatever it prepares is in place before these
            // handlers are added.
            base.Awake();
            // Handlers registered on Subscriber take object and cast it to their expected type
            // themselves, while the MessageBus handlers below are typed.
            Subscriber.Subscribe<FullHeightSectorsMessage>(SendSectors2ndFloorStatus);
            Subscriber.Subscribe<StandardSectorsMessage>(SendSectors1stFloorStatus);
            Subscriber.Subscribe<TemperaturesMessage>(SendTemperatureSensorsData);
            Subscriber.Subscribe<HeatSmokeChamber.Messages.PressuresMessage>(SendPressuresData );
            MessageBus.Subscriber<DoorsStatusMessage>(SendDoors);
            // All ten RoomEffectMessage handlers receive the same message. Each returns at once
            // unless the room name is its own, so one effect message leads to publishes from only
            // the matching handler.
            MessageBus.Subscriber<RoomEffectMessage>(SendMazeFirstFloorEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendFireFightRoomEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendHeatChamberEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendControlRoomEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendWellRoomEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendSmokeChamberFullHeightEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendBoilerEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendGasStorageRoomEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendPumpingRoomEffects);
            MessageBus.Subscriber<RoomEffectMessage>(SendContainerRoomEffects);
        }

        /// <summary>
        /// Maps the first-floor maze effects onto the standard smoke chamber message.
        /// SmokeChamberSmoke and Compressor are fixed to false rather than read from any effect.
        /// </summary>
        private void SendMazeFirstFloorEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.Maze1stFloor)
            {
                return;
            }
            
            // Each flag below comes from looking up one effect type among the effects carried by
            // the message.
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new SmokeChamberStandardMessage
            {
                StandardSmoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
                StandardSmokeHeater = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat),
                StandardHeat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
                StandardLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                StandardVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                StandardVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
                Flick = effectsStatusGetter.GetEffectStatus(EEffectType.Stroboscope),
                SmokeChamberSmoke = false,
                Compressor = false
            });
        }
       
       
       
        /// <summary>
        /// Publishes light and both ventilation flags for the FireFight room. Slow ventilation
        /// feeds VentIn and fast feeds VentOut, the same pairing the other room handlers here use.
        /// </summary>
        private void SendFireFightRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.FireFight)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new FireFightRoomMessage
            {
                FireFightLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                FireFightVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                FireFightVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
            });
        }

        
        
        /// <summary>
        /// Heat chamber message carries both ventilation flags plus heat and light.
        /// </summary>
        private void SendHeatChamberEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.HeatChamber)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new HeatChamberRoomMessage
            {
                HeatChamberVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                HeatChamberVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
                HeatChamberHeat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
                HeatChamberLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light)
            });
        }

       
        
        /// <summary>
        /// Well room sends smoke, light and smoke-generator heat; no ventilation flags are sent for
        /// this room.
        /// </summary>
        private void SendWellRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.Well)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new WellRoomMessage
            {
                WellSmoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
                WellLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                WellSmokeHeat = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat)
            });
        }

        
        
        /// <summary>
        /// Second-floor maze effects feed the full-height smoke chamber message. Compared with the
        /// first floor it adds Blockage, and CurtainsGate is always sent as false.
        /// </summary>
        private void SendSmokeChamberFullHeightEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.Maze2ndFloor)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new SmokeChamberFullHeightMessage
            {
                FullHeightSmoke = effectsStatusGetter.GetEffectStatus(EEffectType.Smoke),
                FullHeightLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                FullHeightSmokeHeater = effectsStatusGetter.GetEffectStatus(EEffectType.SmokeGeneratorHeat),
                FullHeightHeat = effectsStatusGetter.GetEffectStatus(EEffectType.Heat),
                FullHeightVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                FullHeightVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
                Blockage = effectsStatusGetter.GetEffectStatus(EEffectType.Blockage),
                CurtainsGate = false,
                Flick = effectsStatusGetter.GetEffectStatus(EEffectType.Stroboscope),
            });
        }

        
        
        /// <summary>
        /// Boiler room sends light and both ventilation flags, slow to the VentIn field and fast to
        /// the VentOut field.
        /// </summary>
        private void SendBoilerEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.BoilerRoom)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new BoilerRoomMessage
            {
                BoilerLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                BoilerFightVentIn = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                BoierFightVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
            });
        }
        
        /// <summary>
        /// Gas storage sends only fast ventilation, and GasStorageValve is fixed to false.
        /// </summary>
        private void SendGasStorageRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.GasStorage)
            {
                return;
            }

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new GasStorageRoomMessage
            {
                GasStorageValve = false,
                GasStorageVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast)
            });
        }

     
        
        /// <summary>
        /// Control room sends a single flag, Vent, taken from slow ventilation.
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
        /// Pumping is the only room handler that publishes two messages: the room flags first, then
        /// the valve states.
        /// </summary>
        private void SendPumpingRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.Pumping)
            {
                return;
            }
            

            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            // The compressor flag is always sent as true and PumpHeat as false, independent of the
            // effects in the message.
            Publisher.Publish(new PumpRoomMessage
            {
                PumpVent = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationSlow),
                PumpLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                PumpVentOut = effectsStatusGetter.GetEffectStatus(EEffectType.VentilationFast),
                Сompressor = true,
                PumpHeat = false
            });

            // Valve order is fixed: indexes 0 to 3 hold the Leak1 to Leak4 effect states, so a
            // receiver reads valve n+1 at index n.
            bool[] valves = new bool[4];
            valves[0] = effectsStatusGetter.GetEffectStatus(EEffectType.Leak1);
            valves[1] = effectsStatusGetter.GetEffectStatus(EEffectType.Leak2);
            valves[2] = effectsStatusGetter.GetEffectStatus(EEffectType.Leak3);
            valves[3] = effectsStatusGetter.GetEffectStatus(EEffectType.Leak4);

            Publisher.Publish(new PumpValvesMessage
            {
                Valves = valves
            });
        }

     
        
        /// <summary>
        /// WaterRoom effects go out as the container room message, carrying light plus the solenoid
        /// valve state.
        /// </summary>
        private void SendContainerRoomEffects(RoomEffectMessage message)
        {
            if (message.RoomName != ERoomName.WaterRoom)
            {
                return;
            }
            
            EffectsStatusGetter effectsStatusGetter = new(message.Effects);
            Publisher.Publish(new ContainerRoomMessage
            {
                ConteainerLight = effectsStatusGetter.GetEffectStatus(EEffectType.Light),
                SolenoidValve = effectsStatusGetter.GetEffectStatus(EEffectType.SolenoidValve)
            });
        }

        
        
        /// <summary>
        /// Flattens the first-floor sector message into one flag array, sectors first and then four
        /// motion sensors. For example, with 10 sectors the buffer is 14 long. Indexes 0 to 9 copy
        /// the sectors, and 10, 11, 12 and 13 take MotionSensorTube, MotionSensor,
        /// MotionSensorWell1 and MotionSensorWell2.
        /// </summary>
        private void SendSectors1stFloorStatus(object obj)
        {
            // A non-null message of any other type makes this cast throw InvalidCastException.
            StandardSectorsMessage sectorsMessage = (StandardSectorsMessage)obj;
            // Allocated once; every later call overwrites the same array in place.
            if (convertedSectorsFirstFloor == null)
            {
                convertedSectorsFirstFloor = new bool[sectorsMessage.Sectors.Length + FIRST_FLOOR_MOTION_SENSORS_COUNT];
            }

            for (int i = 0; i < sectorsMessage.Sectors.Length; i++)
                convertedSectorsFirstFloor[i] = sectorsMessage.Sectors[i];

            // Motion-sensor slots start right after the last sector index, in this fixed order.
            convertedSectorsFirstFloor[sectorsMessage.Sectors.Length] = sectorsMessage.MotionSensorTube;
            convertedSectorsFirstFloor[sectorsMessage.Sectors.Length + 1] = sectorsMessage.MotionSensor;
            convertedSectorsFirstFloor[sectorsMessage.Sectors.Length + 2] = sectorsMessage.MotionSensorWell1;
            convertedSectorsFirstFloor[sectorsMessage.Sectors.Length + 3] = sectorsMessage.MotionSensorWell2;

            // Publishing is queued to the Unity main thread because controller messages arrive off
            // it; the job gets a copy of the shared buffer, so a later message cannot overwrite it
            // before the job runs.
            var sectors = convertedSectorsFirstFloor.ToArray();
            UnityMainThread.Instance.AddJob(() =>
            {
                MessageBus.Publish(new SectorsStatusMessage(sectors, ERoomName.Maze1stFloor));
            });
        }

        /// <summary>
        /// Second-floor version, where the motion-sensor count comes from the message instead of a
        /// constant. For example, 8 sectors and MotionSensorsCount 3 give an 11-flag buffer, and
        /// indexes 8, 9 and 10 get MotionSensors[0], [1] and [2].
        /// </summary>
        private void SendSectors2ndFloorStatus(object obj)
        {
            FullHeightSectorsMessage sectorsMessage = (FullHeightSectorsMessage)obj;
            if (convertedSectorsSecondFloor == null)
            {
                // Sized from the first message only, so the sector count and MotionSensorsCount
                // must stay the same afterwards.
                convertedSectorsSecondFloor = new bool[
                    sectorsMessage.Sectors.Length + sectorsMessage.MotionSensorsCount];
            }

            for (int i = 0; i < sectorsMessage.Sectors.Length; i++)
                convertedSectorsSecondFloor[i] = sectorsMessage.Sectors[i];

            // Fills every slot after the sectors by reading MotionSensors at offset i minus the
            // sector count. MotionSensors therefore needs at least as many entries as the buffer
            // has slots beyond the sectors.
            for (int i = sectorsMessage.Sectors.Length; i < convertedSectorsSecondFloor.Length; i++)
                convertedSectorsSecondFloor[i] = sectorsMessage.MotionSensors[i - sectorsMessage.Sectors.Length];

            // Copied before queuing for the same reason as on the first floor.
            var sectors = convertedSectorsSecondFloor.ToArray();
            UnityMainThread.Instance.AddJob(() =>
            {
                MessageBus.Publish(new SectorsStatusMessage(sectors, ERoomName.Maze2ndFloor));
            });
        }

        /// <summary>
        /// Published through the main-thread queue, like sectors and pressures.
        /// </summary>
        private void SendTemperatureSensorsData(object obj)
        {
            // Builds the sensor list on the calling thread, heat chamber first and maze second.
            // The job captures this local list, which no later call touches.
            TemperaturesMessage message =  (TemperaturesMessage)obj;
            List<RoomTypedTemperatureSensor> temperatureSensors = new List<RoomTypedTemperatureSensor>();
            temperatureSensors.Add(new RoomTypedTemperatureSensor()
                {
                    RoomName = ERoomName.HeatChamber,
                    TemperatureValue = message.HeatChamberTemperature
                }
            );
            temperatureSensors.Add(new RoomTypedTemperatureSensor()
                {
                    RoomName = ERoomName.Maze,
                    TemperatureValue = message.LabirynthTemperature
                }
            );
              
            UnityMainThread.Instance.AddJob(() => { MessageBus.Publish(new TemperatureSensorsValueMessage(temperatureSensors)); });
        }
        /// <summary>
        /// Splits the door flags: the first six are the standard doors and the rest the full-height
        /// doors. For example, 12 flags give 6 standard and 6 full-height, while 11 flags give 6
        /// and 5. Arrays with fewer than 11 flags publish nothing.
        /// </summary>
        private void SendDoors(DoorsStatusMessage obj)
        {
            bool[] standardDoors = obj.doorsOpeningStatus.Take(6).ToArray();
            bool[] fullHeightDoors = obj.doorsOpeningStatus.Skip(6).ToArray();

            if (obj.doorsOpeningStatus.Length < 11)
            {
                return;
            }
            // The full array is sent alongside the two slices.
            Publisher.Publish(new DoorsMessage
            {
                Doors = obj.doorsOpeningStatus,
                StandardDoors = standardDoors,
                FullHeightDoors = fullHeightDoors
            });
        }

        /// <summary>
        /// Pressures are not reshaped: the same message object received from Subscriber is
        /// republished on MessageBus through a main-thread job.
        /// </summary>
        private void SendPressuresData(object obj)
        {
            var pressure = (PressuresMessage) obj;
            
                      
            UnityMainThread.Instance.AddJob(() =>
            {
                MessageBus.Publish(pressure);
            });
            
        }


        /// <summary>
        /// Removes the handlers added in Awake before base.OnDestroy runs. Subscriber is accessed
        /// with ?., so a null Subscriber skips those removals.
        /// </summary>
        protected override void OnDestroy()
        {
            MessageBus.UnSubscribe<DoorsStatusMessage>(SendDoors);
            Subscriber?.UnSubscribe<StandardSectorsMessage>(SendSectors1stFloorStatus);
            Subscriber?.UnSubscribe<FullHeightSectorsMessage>(SendSectors2ndFloorStatus);
            Subscriber?.UnSubscribe<TemperaturesMessage>(SendTemperatureSensorsData);
             Subscriber?.UnSubscribe<HeatSmokeChamber.Messages.PressuresMessage>(SendPressuresData );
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
            MessageBus.UnSubscribe<RoomEffectMessage>(SendContainerRoomEffects);
            base.OnDestroy();
        }
    }
}
