/*
 * Groups three on/off flags for a connection: an attempt in progress, an established link and a
 * close request.
 */
namespace HeatSmokeChamber.Messages
{
    public class CheckConnectionMessage
    {
        public bool IsTryConnection { get; set; }

        public bool IsConnected { get; set; }        

        public bool CloseConnection { get; set; }
    }
}
