/*
 * Fits the effect toggles to the current room on each RoomDataMessage: toggles whose effect type
 * the room lacks are hidden, and the rest are shown and set to the effect's IsOn state.
 */
using System.Collections.Generic;
using BaseComponents.Observer;
using EffectsSystem;
using Rooms;
using UnityEngine;

namespace UI.EffectsControl
{
    public class EffectsDisplay : MonoBehaviour
    {
        [SerializeField]
        private List<EffectToggle> effectToggles;
        
        private void Awake()
        {
            MessageBus.Subscriber<RoomDataMessage>(SelectRoomToggles);
        }

        private void OnDestroy()
        {
            MessageBus.UnSubscribe<RoomDataMessage>(SelectRoomToggles);
        }

        private void SelectRoomToggles(RoomDataMessage message)
        {
            foreach (EffectToggle toggle in effectToggles)
            {
                // Find returns the first effect of that type, or null when the room has none.
                Effect effect = message.RoomEffects.Find(x => x.EffectType == toggle.EffectType);
                
                if (effect == null)
                {
                    toggle.Hide();
                    continue;
                }
                
                toggle.Show();
                toggle.SetToggleValueExternal(effect.IsOn);
            }
        }
    }
}
