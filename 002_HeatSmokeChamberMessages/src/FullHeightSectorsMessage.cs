/*
 * Holds full-height sector and motion sensor states as boolean arrays, each paired with a
 * separately stored count, and renders them as an indented text block.
 */
using System.Linq;

namespace HeatSmokeChamber.Messages
{
    public class FullHeightSectorsMessage
    {
        public int SectorsCount { get; set; }

        public bool[] Sectors { get; set; }

        public int MotionSensorsCount { get; set; }

        public bool[] MotionSensors { get; set; }

        public override string ToString()
        {
            var text = $"{nameof(FullHeightSectorsMessage)}:\n";
           
            // Both arrays must be non-null; counts print as stored, so MotionSensorsCount 2 with
            // [true,false] gives MotionSensors 2: [+,-].
            text += $"\t\t{nameof(MotionSensors)} {MotionSensorsCount}: [{string.Join(",", MotionSensors.Select(x => x ? "+" : "-"))}]\n";

            text += $"\t\t{nameof(Sectors)} {SectorsCount}: [{string.Join(",", Sectors.Select(x => x ? "+" : "-"))}]\n";

            return text;
        }
    }
}
