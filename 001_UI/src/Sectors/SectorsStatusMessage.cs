/*
 * Carries one on/off flag per sensor id, indexed from zero, for a room that defaults to Maze.
 */
using Rooms;

namespace Sectors
{
    public class SectorsStatusMessage
    {
        public readonly bool[] sectorsIsOn;
        public readonly ERoomName RoomName;

        public SectorsStatusMessage(bool[] sectorsIsOn, ERoomName roomName = ERoomName.Maze)
        {
            this.sectorsIsOn = sectorsIsOn;
            RoomName = roomName;
        }
    }
}
