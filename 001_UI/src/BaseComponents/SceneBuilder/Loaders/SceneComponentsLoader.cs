/*
 * Defines the base type for scene loaders and a static registrar that tracks which of them have
 * finished. Each registered loader starts as not done. When it raises OnDownloadComplete, the
 * registrar marks it done, removes its handler and fires OnAllDownloadCompleted if every
 * registered loader is done.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseComponents.SceneBuilder.Data;

namespace BaseComponents.SceneBuilder.Loaders
{
    public abstract class SceneComponentsLoader : MonoBehaviour
    {
        /// <summary>
        /// Subclasses invoke this with themselves when their loading ends.
        /// </summary>
        public Action<SceneComponentsLoader> OnDownloadComplete;
       
        public abstract void AddComponentsToLoad(SceneData data);
        public abstract IEnumerator Load();
    }

    public static class SceneComponentsLoadingRegistrar
    {
        public static event Action OnAllDownloadCompleted;
        /// <summary>
        /// Keys are loaders and values record whether each one has completed. Because the
        /// dictionary is static, its entries outlive any single scene object.
        /// </summary>
        private static Dictionary<SceneComponentsLoader, bool> loaders = new Dictionary<SceneComponentsLoader, bool>();

        public static void Registration(SceneComponentsLoader loader)
        {
            if (loaders.ContainsKey(loader)) throw new System.InvalidOperationException();

            loaders.Add(loader, false);
            loader.OnDownloadComplete += OnDownloadCompleted;
        }

        private static void OnDownloadCompleted(SceneComponentsLoader loader)
        {
            if (loaders.ContainsKey(loader) == false) throw new KeyNotFoundException();

            loaders[loader] = true;
            loader.OnDownloadComplete -= OnDownloadCompleted;

            AllDownloadCompleted();
        }

        private static void AllDownloadCompleted()
        {
            if (loaders.All(loader => loader.Value))
            {
                OnAllDownloadCompleted?.Invoke();
            }
        }
    }
}
