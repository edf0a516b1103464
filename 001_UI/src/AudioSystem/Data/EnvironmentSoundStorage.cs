/*
 * ScriptableObject asset, made from the Unity Create asset menu, holding a list of named
 * environment sounds set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AudioSystem.Data
{
    [CreateAssetMenu(fileName = "EnvironmentSoundStorage", menuName = "PRIROVEX/Sound data/Environment sound storage",
        order = 1)]
    public class EnvironmentSoundStorage : ScriptableObject
    {
        [field: SerializeField] public List<EnvironmentSound> EnvironmentSounds { get; private set; }
    }
}
