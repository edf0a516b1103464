/*
 * Carries two on/off flags for the container room: its light and a solenoid valve.
 */
namespace HeatSmokeChamber.Messages
{
    public class ContainerRoomMessage
    {
        public bool ConteainerLight { get; set; }

        public bool SolenoidValve { get; set; }
    }
}
