/*
 * Names the two adapter kinds, which adapters report through HardwareType.
 */
namespace Drabevex.Network.Infrastructure
{
  public enum HardwareAdapterType{
    SerialPort, Tcp
  }
}
