/*
 * UI toggle for one effect type. A press reported by TogglePointerClick publishes an EffectMessage
 * with the effect type and the new state. Show and Hide switch the object and its optional label,
 * and SetToggleValueExternal sets the Toggle's state from outside.
 */
using BaseComponents.Observer;
using EffectsSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.EffectsControl
{
    [RequireComponent(typeof(TogglePointerClick))]
    [RequireComponent(typeof(Toggle))]
    public class EffectToggle : MonoBehaviour
    {
        [SerializeField]
        private EEffectType effectType;
        [SerializeField]
        private TMP_Text label;
        
        private TogglePointerClick togglePointerClick;
        private Toggle toggle;

        public EEffectType EffectType => effectType;
        
        private void Awake()
        {
            togglePointerClick = GetComponent<TogglePointerClick>();
            toggle = GetComponent<Toggle>();
            
            // Publishing hangs on TogglePointerClick's event, not on the Toggle's onValueChanged
            // that SetToggleValueExternal triggers.
            togglePointerClick.OnTogglePress += ToggleValueChanged;
        }

        public void Show()
        {
            gameObject.SetActive(true);

            if (label != null)
            {
                label.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            
            if (label != null)
            {
                label.gameObject.SetActive(false);
            }
        }

        private void ToggleValueChanged(bool isOn)
        {
            MessageBus.Publish(new EffectMessage(effectType, isOn));
        }
        
        /// <summary>
        /// Used by EffectsDisplay to mirror the room's effect state onto the Toggle.
        /// </summary>
        public void SetToggleValueExternal(bool isOn)
        {
            toggle.isOn = isOn;
        }

        public void OnDestroy()
        {
            togglePointerClick.OnTogglePress -= ToggleValueChanged;
        }
    }
}
