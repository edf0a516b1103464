/*
 * Blinks a light on and off at a fixed delay while enabled; ExecuteInEditMode makes Awake switch
 * the light off in the editor too.
 */
using UnityEngine;
using System.Collections;

namespace EffectsSystem.EffectsView
{
    [ExecuteInEditMode]
    public class FlickerEffectVisualization : EffectVisualization
    {
        [SerializeField] private Light flicker;
        [Min(0), SerializeField] private float delay;
        private Coroutine currentRoutine;

        private void Awake() => flicker.enabled = false;

        public override void Enable()
        {
            // A running flicker is left alone, so repeated Enable calls start only one loop.
            if (currentRoutine != null) return;
            currentRoutine = StartCoroutine(Flick());
        }

        public override void Disable()
        {
            if (currentRoutine == null) return;
            StopCoroutine(currentRoutine);
            flicker.enabled = false;
            // Clearing the handle lets the next Enable start a new loop.
            currentRoutine = null;
        }

        private IEnumerator Flick()
        {
            while (true)
            {
                flicker.enabled = !flicker.enabled;
                yield return new WaitForSeconds(delay);
            }
        }
    }
}
