/*
 * Instantiates the scene's container and pub-sub prefabs taken from SceneData, one per frame, then
 * raises OnDownloadComplete so the loading registrar can mark this loader as done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseComponents.SceneBuilder.Loaders;
using BaseComponents.SceneBuilder.Data;

namespace BaseComponents.Container
{
    public class SceneObjectsLoader : SceneComponentsLoader
    {
        private List<GameObject> prefabs;

        public override void AddComponentsToLoad(SceneData data)
        {
            // Must run before Load, which enumerates this list.
            prefabs = new List<GameObject> { data.Container.gameObject, data.PubSub.gameObject };
        }

        public override IEnumerator Load()
        {
            foreach(var prefab in prefabs)
            {
                UnityEngine.Object.Instantiate(prefab);
                yield return null;
            }

            OnDownloadComplete?.Invoke(this);
        }
    }    
}
