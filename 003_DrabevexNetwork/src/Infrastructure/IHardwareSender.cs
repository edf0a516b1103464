/*
 * Declares sending a byte array, shared by the adapters and TcpDataSender.
 */
namespace Drabevex.Network.Infrastructure
{
    public interface IHardwareSender
    {
        void Send(byte[] message);
    }
}
