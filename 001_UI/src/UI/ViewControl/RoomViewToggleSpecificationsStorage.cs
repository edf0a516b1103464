/*
 * Defines the asset data for the room selection list: one asset per toggle holding a room, a label
 * and a sprite, and a storage asset holding an ordered list of them. The loader creates toggles in
 * list order, so reordering the list reorders the UI. Both types can be created as assets from the
 * editor's Create menu.
 */
using System.Collections.Generic;
using Rooms;
using UnityEngine;
using UnityEngine.Serialization;

namespace UI.ViewControl
{
    [CreateAssetMenu(
        fileName = "RoomViewToggleSpecifications",
        menuName = "PRIROVEX/RoomView/RoomViewToggleSpecifications",
        order = 2)]
    public class RoomViewToggleSpecifications : ScriptableObject
    {
        [field: SerializeField] public ERoomName RoomType { get; private set;}
        [field: SerializeField] public string ToggleText { get; private set;}
        [field: SerializeField] public Sprite ImageSprite { get; private set;}
    }
    
    [CreateAssetMenu(
        fileName = "RoomViewToggleSpecificationsStorage",
        menuName = "PRIROVEX/RoomView/RoomViewToggleStorage",
        order = 1)]
    public class RoomViewToggleSpecificationsStorage : ScriptableObject
    {
        [field: SerializeField] public List<RoomViewToggleSpecifications> RoomViewToggles { get; private set;}

        public RoomViewToggleSpecifications GetRoomByName(ERoomName roomName)
        {
            // List.Find returns the first match, so with duplicate room types the earlier entry
            // wins; with no match it returns null.
            return RoomViewToggles.Find(x => x.RoomType == roomName);
        }
    }
}
