/*
 * Pulses a light's intensity between 0 and maxIntensity while enabled, and resets it to off and
 * zero when disabled.
 */
using UnityEngine;
using System.Collections;

namespace EffectsSystem.EffectsView
{
    [ExecuteInEditMode]
    public class HeatEffectVisualization : EffectVisualization
    {
        [Min(0),SerializeField] private float maxIntensity;
        [Min(0), SerializeField] private float effectSpeed;
        [SerializeField] private Light shine;

        private Coroutine currentRoutine;

        private void Awake()
        {
            shine.enabled = false;
            shine.intensity = 0;
        }

        private IEnumerator HeatShow()
        {
            while (true)
            {
                // PingPong gives a triangle wave over Time.time: effectSpeed 2 and maxIntensity 4
                // give 2 at one second, 4 at two and 2 again at three. Because it uses game time,
                // re-enabling resumes partway through the wave.
                shine.intensity = Mathf.PingPong(Time.time * effectSpeed, maxIntensity);
                yield return null;
            }
        }

        public override void Enable()
        {
            if (currentRoutine != null) return;
            shine.enabled = true;
            currentRoutine = StartCoroutine(HeatShow());
        }

        public override void Disable()
        {
            if (currentRoutine == null) return;
            shine.enabled = false;
            shine.intensity = 0;
            StopCoroutine(currentRoutine);
            currentRoutine = null;
        }
    }
}
