/*
 * Reads the on state of the first effect of a given type in the list given at construction, which
 * is stored, not copied.
 */
using System.Collections.Generic;

namespace EffectsSystem
{
    public class EffectsStatusGetter
    {
        public EffectsStatusGetter(List<Effect> effects)
        {
            Effects = effects;
        }
        
        private List<Effect> Effects { get; }
        
        /// <summary>
        /// Find returns null when no effect has the type, so every asked type must be in the list.
        /// </summary>
        public bool GetEffectStatus(EEffectType effectType) =>
            Effects.Find(x => x.EffectType == effectType).IsOn;
    }
}
