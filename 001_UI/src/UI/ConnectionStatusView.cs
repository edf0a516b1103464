/*
 * Tints the attached Image to show connection state: the Image's starting color is kept as the
 * "off" color and swapped for the serialized enabled color whenever a ConnectionMessage arrives.
 * It subscribes in Awake and unsubscribes in OnDestroy, so it reacts only while the object exists.
 */
using BaseComponents.Observer;
using PubSub;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(Image))]
    public class ConnectionStatusView : MonoBehaviour
    {
        private Image connectionStatusImage;
        private Color disabledColor;
        
        [SerializeField] private Color enabledColor;
       
        private void Awake()
        {
            connectionStatusImage = GetComponent<Image>();
            // Captured before any message arrives, so whatever color the Image has in the scene
            // becomes the color restored when IsOn is false.
            disabledColor = connectionStatusImage.color;
            MessageBus.Subscriber<ConnectionMessage>(ConnectionsStatusUpdate);
        }

        private void ConnectionsStatusUpdate(ConnectionMessage message)
        {
            connectionStatusImage.color = message.IsOn ? enabledColor : disabledColor;
        }
        
        private void OnDestroy()
        {
            MessageBus.UnSubscribe<ConnectionMessage>(ConnectionsStatusUpdate);
        }
    }
}
