/*
 * Bus message telling listeners whether temperature should be shown.
 */
namespace UI.EffectsControl.CommonEffects.Temperature
{
    public readonly struct ShowTemperatureMessage
    {
        public readonly bool Enabled;

        public ShowTemperatureMessage(bool enabled)
        {
            Enabled = enabled;
        }
    }
}
