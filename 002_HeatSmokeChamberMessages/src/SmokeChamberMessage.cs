/*
 * Carries seven on/off flags for a smoke chamber, covering smoke and its heater, heating, light,
 * slow and fast ventilation, and flick.
 */
namespace HeatSmokeChamber.Messages
{
    public class SmokeChamberMessage
    {        
        public bool Smoke { get; set; }
        
        public bool SmokeHeater { get; set; }
        
        public bool Heat { get; set; }
        
        public bool Light { get; set; }
        
        public bool VentSlow { get; set; }
        
        public bool VentFast { get; set; }
        
        public bool Flick { get; set; }
    }
}
