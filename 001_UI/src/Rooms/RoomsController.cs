/*
 * Keeps track of the current room and moves the camera when rooms are chosen. A RoomDataMessage
 * with the default room name pulls the camera back through RemoveFocus, and any other name zooms
 * in through ZoomFocus. Either way, that room becomes current. EffectMessages are applied to
 * whichever room is current.
 */
using System.Collections.Generic;
using Cameras;
using EffectsSystem;
using BaseComponents.Observer;
using UnityEngine;

namespace Rooms
{
    public class RoomsController : MonoBehaviour
    {
        [SerializeField] private ERoomName defaultRoomView;
        [SerializeField] private List<Room> rooms;

        private CameraController cameraController;
        private Room currentRoom;

        private void Awake()
        {
            // The main camera must carry a CameraController.
            cameraController = Camera.main.GetComponent<CameraController>();
            MessageBus.Subscriber<RoomDataMessage>(FocusOnRoom);
            MessageBus.Subscriber<RoomDataMessage>(FocusOnComplex);
            MessageBus.Subscriber<EffectMessage>(SwitchRoomEffectStatus);
        }

        private void Start()
        {
            // Runs after Awake's subscriptions, so the RoomDataMessage published here also reaches
            // FocusOnRoom or FocusOnComplex.
            FocusOnDefaultComplex();
        }

        private void SwitchRoomEffectStatus(EffectMessage message)
        {
            // currentRoom is the room that was focused last.
            currentRoom.SwitchEffectStatus(message.EffectType, message.IsOn);
        }

        private void FocusOnDefaultComplex()
        {
            // rooms must contain an entry named defaultRoomView, since Find gives null otherwise.
            currentRoom = rooms.Find(x => x.RoomName == defaultRoomView);
            cameraController.RemoveFocus(currentRoom.RoomMiddlePoint, currentRoom.FocusSize);
            MessageBus.Publish(new RoomDataMessage(defaultRoomView, currentRoom.GetRoomEffects()));
        }

        private void FocusOnComplex(RoomDataMessage message)
        {
            // FocusOnComplex and FocusOnRoom split every RoomDataMessage by this test, so exactly
            // one of them acts.
            if (message.RoomName != default(ERoomName))
            {
                return;
            }

            currentRoom = rooms.Find(x => x.RoomName == message.RoomName);
            cameraController.RemoveFocus(currentRoom.RoomMiddlePoint, currentRoom.FocusSize);
        }

        private void FocusOnRoom(RoomDataMessage message)
        {
            if (message.RoomName == default(ERoomName))
            {
                return;
            }

            currentRoom = rooms.Find(x => x.RoomName == message.RoomName);
            cameraController.ZoomFocus(currentRoom.RoomMiddlePoint, currentRoom.FocusSize);
        }

        private void OnDestroy()
        {
            MessageBus.UnSubscribe<RoomDataMessage>(FocusOnRoom);
            MessageBus.UnSubscribe<RoomDataMessage>(FocusOnComplex);
            MessageBus.UnSubscribe<EffectMessage>(SwitchRoomEffectStatus);
        }
    }
}
