using System;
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
                return other.Temperatures.SequenceEqual(Temperatures);
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = -9239290;
            hashCode = hashCode * -1521134295 + TemperaturesCount.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<int[]>.Default.GetHashCode(Temperatures);
            return hashCode;
        }

        public override string ToString()
        {
            var text = $"{nameof(TemperaturesMessage)}:\n";            

            text += $"\t\t{nameof(Temperatures)} {TemperaturesCount}: [{string.Join(",", Temperatures)}]\n";

            return text;
        }
    }
}
