/*
 * Carries three on/off flags for the fire-fight room: inlet and outlet ventilation and light.
 */
namespace HeatSmokeChamber.Messages
{
    public class FireFightRoomMessage
    {
        public bool FireFightVentIn { get; set; }

        public bool FireFightVentOut { get; set; }

        public bool FireFightLight { get; set; }
    }
}
