/*
 * Scene loader that creates one AudioToggle for each environment sound in the scene data, under
 * this object's transform. AddComponentsToLoad must run before Load, which reads the stored sound
 * list, yields once after each toggle and then reports completion through OnDownloadComplete.
 */
using System.Collections;
using AudioSystem.Data;
using BaseComponents.SceneBuilder.Data;
using BaseComponents.SceneBuilder.Loaders;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.Audio
{
    public class AudioToggleLoader : SceneComponentsLoader
    {
        [SerializeField]
        private AudioToggle audioTogglePrefab;
        
        private EnvironmentSoundStorage environmentSoundStorage;

        public override void AddComponentsToLoad(SceneData data)
        {
            environmentSoundStorage = data.Sounds;
        }

        public override IEnumerator Load()
        {
            foreach (EnvironmentSound environmentSound in environmentSoundStorage.EnvironmentSounds)
            {
                var go = Object.Instantiate(audioTogglePrefab.gameObject, transform);
                var toggle = go.GetComponent<AudioToggle>();
                toggle.InitializeComponents(environmentSound);
                yield return null;
            }

            OnDownloadComplete?.Invoke(this);
        }
    }
}
