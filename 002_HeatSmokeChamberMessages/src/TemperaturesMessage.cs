/*
 * Holds two named temperature readings plus an int array of readings with a separately stored
 * count, giving value equality and an indented text form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace HeatSmokeChamber.Messages
{
    public class TemperaturesMessage
    {
        public int LabirynthTemperature { get; set; }

        public int HeatChamberTemperature { get; set; }

        public int TemperaturesCount { get; set; }

        public int[] Temperatures { get; set; }

        public override bool Equals(object obj)
        {
            TemperaturesMessage other = obj as TemperaturesMessage;

            if (other != null)
            {
                // TemperaturesCount is not compared; the two named readings and the array
                // contents, element by element, decide equality, and both arrays must be non-null.
                return other.LabirynthTemperature == LabirynthTemperature &&
                    other.HeatChamberTemperature == HeatChamberTemperature &&
                    other.Temperatures.SequenceEqual(Temperatures);
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = -9239290;
            hashCode = hashCode * -1521134295 + LabirynthTemperature.GetHashCode();
            hashCode = hashCode * -1521134295 + HeatChamberTemperature.GetHashCode();
            // The array is hashed by element values so hashing agrees with the element-wise
            // Equals.
            hashCode = hashCode * -1521134295 + StructuralComparisons.StructuralEqualityComparer.GetHashCode(Temperatures);
            return hashCode;
        }

        public override string ToString()
        {
            var text = $"{nameof(TemperaturesMessage)}:\n";            

            // Only the array and its stored count are printed; the two named readings do not
            // appear.
            text += $"\t\t{nameof(Temperatures)} {TemperaturesCount}: [{string.Join(",", Temperatures)}]\n";

            return text;
        }
    }
}
