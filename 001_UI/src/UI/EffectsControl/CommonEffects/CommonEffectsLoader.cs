/*
 * Scene loader that clones each Selectable from the scene data's common effects under the
 * configured parent, yielding once per clone, then signals completion.
 */
using System.Collections;
using BaseComponents.SceneBuilder.Data;
using BaseComponents.SceneBuilder.Loaders;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI.EffectsControl.CommonEffects
{
    public class CommonEffectsLoader : SceneComponentsLoader
    {
        [SerializeField]
        private Transform parent;
        
        private Selectable[] selectableObjects;

        public override void AddComponentsToLoad(SceneData data)
        {
            selectableObjects = data.CommonEffects;
        }

        public override IEnumerator Load()
        {
            // With no array, Load ends early and OnDownloadComplete is not raised; an empty array
            // still completes.
            if (selectableObjects == null)
            {
                yield break;
            }
            
            foreach (Selectable obj in selectableObjects)
            {
                Object.Instantiate(obj.gameObject, parent);
                yield return null;
            }

            OnDownloadComplete?.Invoke(this);
        }
    }
}
