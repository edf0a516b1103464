/*
 * Connects the room toggles to the message bus in both directions. When the loader hands over its
 * toggles, each one is told to publish a RoomMessage on selection, and only then does this class
 * subscribe to RoomDataMessage so incoming updates can mark the matching toggle as on.
 */
using System.Collections.Generic;
using BaseComponents.Observer;
using Rooms;
using UnityEngine;

namespace UI.ViewControl
{
    [RequireComponent(typeof(RoomViewToggleLoader))]
    public class RoomViewUIControl : MonoBehaviour
    {
        private RoomViewToggleLoader toggleLoader;

        private List<RoomToggle> toggles;

        private void Awake()
        {
            toggleLoader = GetComponent<RoomViewToggleLoader>();
            // Subscribed in Awake so the handler is in place before the loader invokes OnLoad.
            toggleLoader.OnLoad += InitializeToggles;
        }

        private void InitializeToggles(List<RoomToggle> roomToggles)
        {
            toggles = roomToggles;
            toggles.ForEach(x => { x.AddListener(SetRoomView); });

            // Subscribed only after the toggles list exists, so ChangeToggleStatus always has a
            // list to search.
            MessageBus.Subscriber<RoomDataMessage>(ChangeToggleStatus);
        }

        private void SetRoomView(ERoomName name)
        {
            MessageBus.Publish(new RoomMessage(name));
        }

        private void ChangeToggleStatus(RoomDataMessage message)
        {
            // SetToggleStatus does not raise the press callback, so marking the toggle here does
            // not publish another RoomMessage.
            toggles.Find(x => x.RoomName == message.RoomName).SetToggleStatus(true);
        }

        private void OnDestroy()
        {
            toggleLoader.OnLoad -= InitializeToggles;
            MessageBus.UnSubscribe<RoomDataMessage>(ChangeToggleStatus);
            // The null-conditional covers destruction before loading finished, when toggles was
            // never assigned.
            toggles?.ForEach(x => { x.RemoveAllListeners(); });
        }
    }
}
