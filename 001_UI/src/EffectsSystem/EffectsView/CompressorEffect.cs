/*
 * An effect with no visible change: Enable and Disable do nothing.
 */
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    public class CompressorEffect : EffectVisualization
    {
        public override void Disable()
        {
        }

        public override void Enable()
        {
        }
    }
}
