/*
 * Shows pressure values as text and is switched by activating or deactivating its own object. The
 * bus subscription made in Awake stays while the object is inactive and ends only in OnDestroy.
 */
using HeatSmokeChamber.Messages;
using TMPro;
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    public class ManometerVisualization : EffectVisualization
    {
        [SerializeField] private TMP_Text[] values;

        private void Awake()
        {
            BaseComponents.Observer.MessageBus.Subscriber<PressuresMessage>(ChangeValues);
            Disable();
        }
        
        private void ChangeValues(PressuresMessage pressuresMessage)
        {
            // Each pressure goes to the label at the same index, divided by ten, so 1234 shows as
            // 123.4. More pressures than labels throws IndexOutOfRangeException.
            for (var index = 0; index < pressuresMessage.Pressures.Length; index++)
            {
               values[index]
                   .SetText((pressuresMessage.Pressures[index] / 10f).ToString(), true);
            }
        }

        private void OnDestroy() => BaseComponents.Observer.MessageBus.UnSubscribe<PressuresMessage>(ChangeValues);

        public override void Enable() => gameObject.SetActive(true);

        public override void Disable() => gameObject.SetActive(false);
    }
}
