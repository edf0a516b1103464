/*
 * Holds standard sector states as a boolean array with a separately stored count, plus four motion
 * sensor flags. Equals and GetHashCode give value equality over the array contents and the four
 * flags, and ToString renders the state as indented text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace HeatSmokeChamber.Messages
{
    public class StandardSectorsMessage
    {
        public int SectorsCount { get; set; }

        public bool[] Sectors { get; set; }

        public bool MotionSensor { get; set; }

        public bool MotionSensorTube { get; set; }

        public bool MotionSensorWell1 { get; set; }

        public bool MotionSensorWell2 { get; set; }

        public override bool Equals(object obj)
        {
            StandardSectorsMessage other = obj as StandardSectorsMessage;

            if (other != null)
            {
                // SectorsCount is left out, so only the four flags and the element-wise Sectors
                // contents decide equality; both Sectors arrays must be non-null for
                // SequenceEqual.
                return other.MotionSensorWell1 == MotionSensorWell1 &&
                    other.MotionSensorWell2 == MotionSensorWell2 &&
                    other.MotionSensor == MotionSensor &&
                    other.MotionSensorTube == MotionSensorTube &&
                    other.Sectors.SequenceEqual(Sectors);
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = -1356491388;
            // Combines the same five values that Equals compares, so equal messages always hash
            // alike; the array is hashed by its element values.
            hashCode = hashCode * -1521134295 + StructuralComparisons.StructuralEqualityComparer.GetHashCode(Sectors);
            hashCode = hashCode * -1521134295 + MotionSensor.GetHashCode();
            hashCode = hashCode * -1521134295 + MotionSensorTube.GetHashCode();
            hashCode = hashCode * -1521134295 + MotionSensorWell1.GetHashCode();
            hashCode = hashCode * -1521134295 + MotionSensorWell2.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            var text = $"{nameof(StandardSectorsMessage)}:\n";
                       
            // For example SectorsCount 3 with [true,false,true] gives Sectors 3: [+,-,+]; the
            // count is printed as stored, not read from the array.
            text += $"\t\t{nameof(Sectors)} {SectorsCount}: [{string.Join(",", Sectors.Select(x => x ? "+" : "-"))}]\n";
            text += $"\t\t{nameof(MotionSensor)}: {MotionSensor} | {nameof(MotionSensorTube)}: {MotionSensorTube}\n";
            text += $"\t\t{nameof(MotionSensorWell1)}: {MotionSensorWell1} | {nameof(MotionSensorWell2)}: {MotionSensorWell2}\n";

            return text;
        }
    }
}
