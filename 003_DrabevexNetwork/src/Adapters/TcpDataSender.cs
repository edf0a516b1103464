/*
 * Implements IHardwareSender with a Send that sends nothing and only writes a fixed line to
 * standard error.
 */
using System;
using System.Net.Sockets;
using Drabevex.Network.Infrastructure;

namespace Drabevex.Network.Adapters
{
    public class TcpDataSender : IHardwareSender
    {
        public void Send(byte[] message)
        {
            Console.Error.WriteLine("NOT WORKING");
        }
    }
}
