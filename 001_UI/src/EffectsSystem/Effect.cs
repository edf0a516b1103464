/*
 * Base scene effect: Enable and Disable set the public IsOn flag and forward to the assigned
 * visualization, whose reference must be set in the inspector. Subclasses may override both.
 */
using UnityEngine;
using EffectsSystem.EffectsView;

namespace EffectsSystem
{
    public class Effect : MonoBehaviour
    {
        [SerializeField] private EEffectType effectType;
        [SerializeField] private EffectVisualization effectVisualization;
        
        public EEffectType EffectType => effectType;
        public bool IsOn { get; private set; }

        public virtual void Enable()
        {
            IsOn = true;
            effectVisualization.Enable();
        }

        public virtual void Disable()
        {
            IsOn = false;
            effectVisualization.Disable();
        }
    }
}
