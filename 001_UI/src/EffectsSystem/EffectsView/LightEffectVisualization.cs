/*
 * Switches all listed lights on or off together; Awake turns them off, in edit mode as well.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    [ExecuteInEditMode]
    public class LightEffectVisualization : EffectVisualization
    {
        [SerializeField] private List<Light> lights;

        private void Awake() => Disable();

        public override void Enable() => lights.ForEach(x => x.enabled = true);

        public override void Disable() => lights.ForEach(x => x.enabled = false);
    }
}
