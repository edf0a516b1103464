/*
 * Carries a single on/off flag for the control panel's ventilation.
 */
namespace HeatSmokeChamber.Messages
{
    public class ControlPanelMessage
    {
        public bool Vent { get; set; }
    }
}
