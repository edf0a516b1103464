/*
 * Pairs a room name with one temperature reading, as listed in TemperatureSensorsValueMessage.
 */
using Rooms;

namespace EffectsSystem.CommonEffects
{
    public class RoomTypedTemperatureSensor
    {
        public ERoomName RoomName;
        public float TemperatureValue;
    }
}
