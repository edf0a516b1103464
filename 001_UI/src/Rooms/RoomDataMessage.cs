/*
 * Carries a room name with that room's effect list; the list is shared by reference, not copied.
 */
using System.Collections.Generic;
using EffectsSystem;

namespace Rooms
{
    public readonly struct RoomDataMessage
    {
        public readonly ERoomName RoomName;
        public readonly List<Effect> RoomEffects;

        public RoomDataMessage(ERoomName roomName, List<Effect> roomEffects)
        {
            RoomName = roomName;
            RoomEffects = roomEffects;
        }
    }
}
