/*
 * Carries a single on/off flag for the control room inlet ventilation.
 */
namespace HeatSmokeChamber.Messages
{
    public class СontrolRoomMessage
    {
        public bool СontrolVentIn { get; set; }
    }
}
