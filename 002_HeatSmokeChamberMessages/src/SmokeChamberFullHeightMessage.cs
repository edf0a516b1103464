/*
 * Carries nine on/off flags for the full-height smoke chamber, covering its gate, blockage, smoke
 * and heating, light and ventilation.
 */
namespace HeatSmokeChamber.Messages
{
    public class SmokeChamberFullHeightMessage
    {
        public bool CurtainsGate { get; set; }

        public bool Blockage { get; set; }

        public bool Flick { get; set; }

        public bool FullHeightSmoke { get; set; }

        public bool FullHeightSmokeHeater { get; set; }

        public bool FullHeightHeat { get; set; }

        public bool FullHeightLight { get; set; }

        public bool FullHeightVentIn { get; set; }

        public bool FullHeightVentOut { get; set; }
    }
}
