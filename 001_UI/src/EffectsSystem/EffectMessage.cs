/*
 * Immutable value that pairs an effect type with an on or off state, set once by the constructor.
 */
namespace EffectsSystem
{
    public readonly struct EffectMessage
    {
        public readonly EEffectType EffectType;
        public readonly bool IsOn;

        public EffectMessage(EEffectType effectType, bool isOn)
        {
            EffectType = effectType;
            IsOn = isOn;
        }
    }
}
