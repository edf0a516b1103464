/*
 * Holds door states as three boolean arrays plus single flags for the rubble lock and curtains
 * gate; no array length is fixed here.
 */
namespace HeatSmokeChamber.Messages
{
    public class DoorsMessage
    {
        public bool[] StandardDoors { get; set; }

        public bool[] FullHeightDoors { get; set; }

        public bool RubbleLock { get; set; }

        public bool CurtainsGate { get; set; }

        public bool[] Doors { get; set; }
    }
}
