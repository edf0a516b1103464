/*
 * Carries four on/off flags for the heat chamber: heating, two ventilation flags and light.
 */
namespace HeatSmokeChamber.Messages
{
    public class HeatChamberMessage
    {        
        public bool Heat { get; set; }
        
        public bool Vent { get; set; }
        
        public bool Light { get; set; }
        
        public bool SecondVent { get; set; }
    }
}
