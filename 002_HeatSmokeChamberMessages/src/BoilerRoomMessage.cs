/*
 * Carries three on/off flags for the boiler room: inlet and outlet ventilation and light.
 */
namespace HeatSmokeChamber.Messages
{
    public class BoilerRoomMessage
    {
        public bool BoilerFightVentIn { get; set; }

        public bool BoierFightVentOut { get; set; }

        public bool BoilerLight { get; set; }
    }
}
