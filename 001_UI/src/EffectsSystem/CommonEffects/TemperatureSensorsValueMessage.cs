/*
 * A temperature message that exposes both a room-tagged sensor list and two direct fields for the
 * heat chamber and the Maze room, whichever constructor built it.
 */
using System.Collections.Generic;
using Rooms;

namespace EffectsSystem.CommonEffects
{
    public readonly struct TemperatureSensorsValueMessage
    {
        public readonly float HeatChamberTemperature;
        public readonly float SmokeChamberTemperature;
        public readonly List<RoomTypedTemperatureSensor> roomTempSensors;

        public TemperatureSensorsValueMessage(float heatChamberTemperature, float smokeChamberTemperature)
        {
            // The smoke value is stored under ERoomName.Maze, which is the room the other
            // constructor reads it back from.
            roomTempSensors = new List<RoomTypedTemperatureSensor>
                { new RoomTypedTemperatureSensor { RoomName = ERoomName.HeatChamber, TemperatureValue = heatChamberTemperature}
                , new RoomTypedTemperatureSensor { RoomName = ERoomName.Maze, TemperatureValue = smokeChamberTemperature }};
            HeatChamberTemperature = heatChamberTemperature;
            SmokeChamberTemperature = smokeChamberTemperature;
        }
        public TemperatureSensorsValueMessage(List<RoomTypedTemperatureSensor> temperatureSensors)
        {
            // The caller's list is kept by reference, not copied.
            roomTempSensors = temperatureSensors;
            // Find returns the first sensor for the room, and a room with no sensor leaves its
            // field at 0; a null list throws.
            var heatChamberSensor = roomTempSensors.Find(sensor => sensor.RoomName == ERoomName.HeatChamber);
            var smokeChamberSensor = roomTempSensors.Find(sensor => sensor.RoomName == ERoomName.Maze);

            HeatChamberTemperature = heatChamberSensor != null ? heatChamberSensor.TemperatureValue : 0;
            SmokeChamberTemperature = smokeChamberSensor != null ? smokeChamberSensor.TemperatureValue : 0;
        }
    }
}
