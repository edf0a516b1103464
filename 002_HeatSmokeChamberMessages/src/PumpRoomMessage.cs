/*
 * Carries five on/off flags for the pump room: two ventilation flags, light, compressor and
 * heating.
 */
namespace HeatSmokeChamber.Messages
{
    public class PumpRoomMessage
    {
        public bool PumpVent { get; set; }

        public bool PumpVentOut { get; set; }

        public bool PumpLight { get; set; }

        public bool Сompressor { get; set; }

        public bool PumpHeat { get; set; }
    }
}
