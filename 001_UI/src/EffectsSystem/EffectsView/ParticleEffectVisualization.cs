/*
 * Plays or stops one particle system, and stops it in Awake, in edit mode as well.
 */
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    [ExecuteInEditMode]
    public class ParticleEffectVisualization : EffectVisualization
    {
        [SerializeField] private ParticleSystem particle;

        private void Awake() => Disable();

        public override void Enable() => particle.Play();

        public override void Disable() => particle.Stop();
    }
}
