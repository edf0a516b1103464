/*
 * Common base for room effects that are switched on and off through Enable and Disable.
 */
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    public abstract class EffectVisualization : MonoBehaviour
    {
        public abstract void Enable();
        public abstract void Disable();
    }
}
