/*
 * Computes a 16-bit CRC over the first len bytes of buf, starting at 0xFFFF and shifting right
 * with the reflected polynomial 0xA001, the parameters of CRC-16/MODBUS.
 */
namespace Drabevex.Network.Utils
{
    public class Crc16
    {
        /// <summary>
        /// len above buf.Length makes the indexing throw; len 0 returns 0xFFFF.
        /// </summary>
        public static ushort ComputeChecksum(byte[] buf, int len)
        {
            ushort crc = 0xFFFF;
            for (int pos = 0; pos < len; pos++)
            {
                crc ^= buf[pos];
              
                for (int i = 8; i != 0; i--)
                {
                    if ((crc & 0x0001) != 0)
                    {
                        crc >>= 1; crc ^= 0xA001;
                    }
                    else
                        crc >>= 1;
                }
            }
            return crc;
        }
    }
}
