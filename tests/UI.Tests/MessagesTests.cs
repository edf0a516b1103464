/*
 * Checks the text form and the equality of three message types.
 */
using HeatSmokeChamber.Messages;
using Xunit;

namespace UI.Tests
{
    public class MessagesTests
    {
        private static StandardSectorsMessage Sectors(bool well2) => new StandardSectorsMessage
        {
            SectorsCount = 3, Sectors = new[] { true, false, true }, MotionSensor = true, MotionSensorWell2 = well2
        };

        [Fact]
        public void StandardSectorsMessageListsSectorsAndComparesSensors()
        {
            // ToString gives a header line, then tab-indented lines holding the count and each
            // sector as + for true and - for false; sensors that are not set print False.
            Assert.Equal("StandardSectorsMessage:\n\t\tSectors 3: [+,-,+]\n" +
                         "\t\tMotionSensor: True | MotionSensorTube: False\n" +
                         "\t\tMotionSensorWell1: False | MotionSensorWell2: False\n", Sectors(false).ToString());
            Assert.Equal(Sectors(false), Sectors(false));
            // The two messages differ only in MotionSensorWell2, so equality takes the sensors
            // into account.
            Assert.NotEqual(Sectors(false), Sectors(true));
        }

        [Fact]
        public void ReadingsMessagesCompareByTheirValues()
        {
            var pressures = new PressuresMessage { PressuresCount = 2, Pressures = new[] { 253, 10 } };
            Assert.Equal("PressuresMessage:\n\t\tPressures 2: [253,10]\n", pressures.ToString());
            // Equality ignores the count: the right side leaves PressuresCount unset yet equals
            // one with count 2, while a changed element makes them unequal.
            Assert.Equal(pressures, new PressuresMessage { Pressures = new[] { 253, 10 } });
            Assert.NotEqual(pressures, new PressuresMessage { Pressures = new[] { 253, 11 } });

            var temperatures = new TemperaturesMessage { TemperaturesCount = 1, Temperatures = new[] { 300 } };
            Assert.Equal("TemperaturesMessage:\n\t\tTemperatures 1: [300]\n", temperatures.ToString());
            Assert.Equal(temperatures, new TemperaturesMessage { Temperatures = new[] { 300 } });
            Assert.NotEqual(temperatures, new TemperaturesMessage { Temperatures = new[] { 301 } });
        }
    }
}
