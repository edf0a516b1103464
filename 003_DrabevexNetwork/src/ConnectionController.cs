/*
 * A nested HardwareController forwards Send by connection name to the adapter stored under that
 * key; the outer class holds nothing else.
 */
using Drabevex.Network.Infrastructure;
using System.Collections.Generic;

namespace Drabevex.Network
{
  public class ConnectionController
  {
    public ConnectionController(){}

    public class HardwareController
    {
      public Dictionary<string, IHardwareAdapter> Connections { get; set; }
      
      public HardwareController(
        Dictionary<string, IHardwareAdapter> connections)
      {
        Connections = connections;
      }

      /// <summary>
      /// An unknown name throws KeyNotFoundException from the dictionary indexer.
      /// </summary>
      public void Send(string connectionName, byte[] message)
      {
        this.Connections[connectionName].Send(message);
      }

    } 
  }
}
