/*
 * Carries two on/off flags for the gas storage room: its valve and outlet ventilation.
 */
namespace HeatSmokeChamber.Messages
{
    public class GasStorageRoomMessage
    {
        public bool GasStorageValve { get; set; }

        public bool GasStorageVentOut { get; set; }
    }
}
