/*
 * Declares the one event through which an adapter delivers received bytes.
 */
using System;

namespace Drabevex.Network.Infrastructure
{
    public interface IHardwareListener
    {
        event Action<byte[]> Recieved;
    }
}
