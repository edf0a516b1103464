/*
 * Checks the 16-bit checksum of the nine ASCII digits, expecting 0x4B37, and that with a length of
 * 9 the three extra bytes of a longer array change nothing.
 */
using System.Text;
using Drabevex.Network.Utils;
using Xunit;

namespace Network.Tests
{
    public class Crc16Tests
    {
        [Fact]
        public void ChecksumCoversOnlyTheFirstLenBytes()
        {
            var check = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x4B37, Crc16.ComputeChecksum(check, check.Length));

            var longer = Encoding.ASCII.GetBytes("123456789XYZ");
            Assert.Equal(0x4B37, Crc16.ComputeChecksum(longer, 9));
        }
    }
}
