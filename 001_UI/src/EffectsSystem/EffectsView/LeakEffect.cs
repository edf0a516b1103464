/*
 * Plays or stops every particle system in the list together, and stops them all in Awake so the
 * leak starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    public class LeakEffect : EffectVisualization
    {
        [SerializeField] private List<ParticleSystem> particles;

        private void Awake()
        {
           Disable();
        }

        public override void Enable()
        {
            foreach (var particle in particles)
            {
                particle.Play();
            }
        }

        public override void Disable()
        {
            foreach (var particle in particles)
            {
                particle.Stop();
            }
        }
    }
}
