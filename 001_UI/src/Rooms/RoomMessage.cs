/*
 * Requests selection of the room with the given name.
 */
namespace Rooms
{
    public struct RoomMessage
    {
        public ERoomName RoomName;

        public RoomMessage(ERoomName roomName)
        {
            RoomName = roomName;
        }
    }
}
