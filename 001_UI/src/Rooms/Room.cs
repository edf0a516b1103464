/*
 * A clickable room that reports its effects and hides chosen objects while it is selected.
 * Selection comes from a double click on its SelectableRoomView or from a RoomMessage carrying
 * this room's name. Both paths publish a RoomDataMessage with the current effect list and hide
 * objectToHideOnSelects. A RoomDataMessage for any other room shows those objects again.
 * SwitchEffectStatus changes one effect through the RoomEffectsController and announces the new
 * state as a RoomEffectMessage.
 */
using System.Collections.Generic;
using BaseComponents.Observer;
using EffectsSystem;
using UnityEngine;

namespace Rooms
{
    /// <summary>
    /// Guarantees the component that Start fetches and subscribes to.
    /// </summary>
    [RequireComponent(typeof(SelectableRoomView))]
    public class Room : MonoBehaviour
    {
        [SerializeField] private ERoomName roomName;
        [SerializeField] private float focusSize;

        [SerializeField] private RoomCenterPoint centerPoint;
        [SerializeField] private RoomEffectsController roomEffectsController;
        [SerializeField] private List<GameObject> objectToHideOnSelects;

        private SelectableRoomView selectableRoom;

        public Vector3 RoomMiddlePoint => centerPoint.CenterPosition;
        public ERoomName RoomName => roomName;
        public float FocusSize => focusSize;


        private void Start()
        {
            selectableRoom = GetComponent<SelectableRoomView>();
            selectableRoom.OnDoubleClickAction += RoomSelect;
            MessageBus.Subscriber<RoomMessage>(RoomSelectExternal);
            
            // The deselect handler is only needed when there is something to show again; OnDestroy
            // checks the same condition, so subscribe and unsubscribe stay paired.
            if (objectToHideOnSelects is { Count: > 0 })
            {
                MessageBus.Subscriber<RoomDataMessage>(OnRoomDeselected);
            }
        }

        private void OnRoomDeselected(RoomDataMessage obj)
        {
            // RoomSelect's own message reaches this handler too and is skipped here, so this
            // room's objects stay hidden.
            if (obj.RoomName != RoomName)
            {
                objectToHideOnSelects.ForEach(x => { x.SetActive(true); });
            }
        }

        private void RoomSelect()
        {
            MessageBus.Publish(new RoomDataMessage(roomName, GetRoomEffects()));
            objectToHideOnSelects.ForEach(x => { x.SetActive(false); });
        }

        private void RoomSelectExternal(RoomMessage message)
        {
            if (message.RoomName != roomName) return;
            RoomSelect();
        }

        public void SwitchEffectStatus(EEffectType effect, bool isOn)
        {
            if (isOn)
            {
                roomEffectsController.Enable(effect);
            }
            else
            {
                roomEffectsController.Disable(effect);
            }

            // Published after the controller change, so the list carries the effect's new state.
            MessageBus.Publish(new RoomEffectMessage(roomName, GetRoomEffects()));
        }

        public List<Effect> GetRoomEffects()
        {
            return roomEffectsController.GetRoomEffects();
        }

        private void OnDestroy()
        {
            MessageBus.UnSubscribe<RoomMessage>(RoomSelectExternal);
            selectableRoom.OnDoubleClickAction -= RoomSelect;
            
            if (objectToHideOnSelects is { Count: > 0 })
            {
                MessageBus.UnSubscribe<RoomDataMessage>(OnRoomDeselected);
            }
        }
    }
}
