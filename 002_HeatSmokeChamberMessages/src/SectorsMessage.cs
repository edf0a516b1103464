/*
 * Carries sector on/off states as a boolean array with no count or length rule.
 */
namespace HeatSmokeChamber.Messages
{
    public class SectorsMessage
    {
        public bool[] Sectors { get; set; }
    }
}
