/*
 * Keeps a room's inspector-assigned effects and switches them by type. Enable and Disable act on
 * every effect of that type, so duplicates switch together, and an absent type changes nothing.
 * GetRoomEffects returns the live list itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EffectsSystem
{
    public class RoomEffectsController : MonoBehaviour
    {
        [SerializeField] private List<Effect> effects;
        
        private void Awake()
        {
            if (effects == null)
                effects = new List<Effect>();
        }

        public void Enable(EEffectType type)
        {
            effects.FindAll(x => x.EffectType == type).ForEach(x => x.Enable());
        }

        public void Disable(EEffectType type)
        {
            effects.FindAll(x => x.EffectType == type).ForEach(x => x.Disable());
        }

        public List<Effect> GetRoomEffects() =>
            effects;
    }
}
