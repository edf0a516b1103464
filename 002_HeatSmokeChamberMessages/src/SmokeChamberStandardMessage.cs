/*
 * Carries nine on/off flags for the standard smoke chamber, covering smoke and its heater,
 * heating, light, ventilation, a compressor and flick.
 */
namespace HeatSmokeChamber.Messages
{
    public class SmokeChamberStandardMessage
    {
        public bool StandardSmoke { get; set; }   

        public bool StandardSmokeHeater { get; set; }

        public bool StandardHeat { get; set; }

        public bool StandardLight { get; set; }

        public bool StandardVentIn { get; set; }

        public bool StandardVentOut { get; set; }

        public bool SmokeChamberSmoke { get; set; }

        public bool Compressor { get; set; }

        public bool Flick { get; set; }
    }
}
