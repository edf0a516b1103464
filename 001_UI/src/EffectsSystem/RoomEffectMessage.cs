/*
 * Immutable message naming a room and holding its effect list, which the distributors read to
 * publish that room's effect states.
 */
using System.Collections.Generic;
using Rooms;

namespace EffectsSystem
{
    public readonly struct RoomEffectMessage
    {
        public readonly ERoomName RoomName;
        public readonly List<Effect> Effects;

        public RoomEffectMessage(ERoomName roomName, List<Effect> effects)
        {
            RoomName = roomName;
            Effects = effects;
        }
    }
}
