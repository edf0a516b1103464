/*
 * Lists named effect kinds, among them ventilation speeds, heat, smoke, leaks, valves and a
 * compressor.
 */
namespace EffectsSystem
{
    public enum EEffectType
    {
        VentilationSlow, VentilationFast, Stroboscope, Heat, Light, Smoke, SmokeGeneratorHeat, AutomaticHeat,
        CurtainsGate, Valve, Blockage, Leaks, Leak1, Leak2, Leak3, Leak4, MazeEffect,
        Compressor, Manometer, SolenoidValve
    }
}
