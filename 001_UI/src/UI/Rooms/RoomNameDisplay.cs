/*
 * Shows the room name from each RoomDataMessage using the enum's GetDescription text, and stops
 * listening to the bus when destroyed.
 */
using BaseComponents;
using BaseComponents.Observer;
using Rooms;
using TMPro;
using UnityEngine;

namespace UI.Rooms
{
    public class RoomNameDisplay : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI text;
        
        private void Awake()
        {
            MessageBus.Subscriber<RoomDataMessage>(ShowRoomName);
        }

        private void ShowRoomName(RoomDataMessage message)
        {
            text.text = message.RoomName.GetDescription();
        }
        
        private void OnDestroy()
        {
            MessageBus.UnSubscribe<RoomDataMessage>(ShowRoomName);
        }
    }
}
