/*
 * Carries four on/off flags for the heat chamber room: inlet and outlet ventilation, light and
 * heating.
 */
namespace HeatSmokeChamber.Messages
{
    public class HeatChamberRoomMessage
    {
        public bool HeatChamberVentIn { get; set; }

        public bool HeatChamberVentOut { get; set; }

        public bool HeatChamberLight { get; set; }

        public bool HeatChamberHeat { get; set; }
    }
}
