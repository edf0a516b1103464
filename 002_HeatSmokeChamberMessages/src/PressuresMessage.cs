/*
 * Holds pressure readings as an int array with a separately stored count, giving value equality
 * over the readings and an indented one-line text form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace HeatSmokeChamber.Messages
{
    public class PressuresMessage
    {
        public int PressuresCount { get; set; }

        public int[] Pressures { get; set; }

        public override bool Equals(object obj)
        {
            PressuresMessage other = obj as PressuresMessage;

            if (other != null)
            {
                // Only the Pressures contents are compared element by element, so messages with
                // different PressuresCount but equal arrays are equal; both arrays must be
                // non-null.
                return other.Pressures.SequenceEqual(Pressures);
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = 1633840727;
            // The array is hashed by element values to agree with the element-wise Equals; the
            // multiply wraps on overflow in the default unchecked context.
            hashCode = hashCode * -1521134295 + StructuralComparisons.StructuralEqualityComparer.GetHashCode(Pressures);
            return hashCode;
        }

        public override string ToString()
        {
            var text = $"{nameof(PressuresMessage)}:\n";

            text += $"\t\t{nameof(Pressures)} {PressuresCount}: [{string.Join(",", Pressures)}]\n";

            return text;
        }
    }
}
