/*
 * Publishes a RouteMessage with the configured command type each time its Toggle turns on; turning
 * it off sends nothing.
 */
using System;
using BaseComponents.Observer;
using RouteSystem;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Route
{
    [RequireComponent(typeof(Toggle))]
    public class AllDoorChangerToggle : MonoBehaviour
    {
        [SerializeField]
        private ERouteCommandType commandType;
        
        private Toggle toggle;

        private void Awake()
        {
            // ByRouteId needs a route number, which this toggle lacks; it is rejected at Awake,
            // before the listener is added, so such a toggle never publishes.
            if (commandType == ERouteCommandType.ByRouteId)
            {
                throw new ArgumentException("В данном классе недопустимо использовать данный тип комманды");
            }

            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }

        private void OnToggleValueChanged(bool value)
        {
            if (value == false)
            {
                return;
            }
            
            MessageBus.Publish(new RouteMessage(commandType));
        }

        public void OnDestroy()
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
    }
}
