/*
 * Carries three on/off flags for the well room: light, smoke and smoke heating.
 */
namespace HeatSmokeChamber.Messages
{
    public class WellRoomMessage
    {
        public bool WellLight { get; set; }

        public bool WellSmoke { get; set; }

        public bool WellSmokeHeat { get; set; }
    }
}
