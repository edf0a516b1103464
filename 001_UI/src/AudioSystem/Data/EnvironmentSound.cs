/*
 * Serializable pair of a sound name and its AudioClip, editable in the Unity Inspector.
 */
using System;
using UnityEngine;

namespace AudioSystem.Data
{
    [Serializable]
    public class EnvironmentSound
    {
        [field: SerializeField] public string SoundName { get; private set; }
        [field: SerializeField] public AudioClip SoundAudio { get; private set; }
    }
}
