/*
 * Adds connection state, closing and reconnection to receiving and sending; the serial and TCP
 * adapters implement it.
 */
using System;

namespace Drabevex.Network.Infrastructure
{
    public interface IHardwareAdapter: IHardwareListener, IHardwareSender
    {
        event Action ConnectionFailed;
        event Action Reconnected;
        HardwareAdapterType HardwareType { get; set; }
        bool IsConnected();
        void Close();
        void Reconnect(Action recconectionCallback);
    }
}
