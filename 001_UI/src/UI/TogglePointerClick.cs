/*
 * Turns pointer clicks on a Toggle into an OnTogglePress callback that receives the Toggle's isOn
 * value. Code changes made through SetToggleStatusExternal do not raise OnTogglePress, because it
 * fires only from OnPointerClick.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(Toggle))]
    public class TogglePointerClick : MonoBehaviour, IPointerClickHandler
    {
        public Action <bool> OnTogglePress;
        private Toggle toggle;
        

        private void Awake()
        {
            toggle = GetComponent<Toggle>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Fires only for real pointer clicks; keyboard or code changes of isOn do not reach
            // this callback.
            OnTogglePress?.Invoke(toggle.isOn);
        }

        public void SetToggleStatusExternal(bool isOn)
        {
            toggle.isOn = isOn;
        }

        public void SetToggleGroup(ToggleGroup toggleGroup)
        {
            toggle.group = toggleGroup;
        }

        private void OnDestroy()
        {
            // Clearing the delegate drops every subscriber's reference when the object is
            // destroyed.
            OnTogglePress = null;
        }
    }
}
