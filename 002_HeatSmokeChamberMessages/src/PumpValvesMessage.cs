/*
 * Carries the on/off states of the pump valves as a boolean array.
 */
namespace HeatSmokeChamber.Messages
{
    public class PumpValvesMessage
    {
        public bool[] Valves { get; set; }
    }
}
