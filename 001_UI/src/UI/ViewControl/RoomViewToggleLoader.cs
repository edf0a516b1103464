/*
 * Builds the room selection list at scene load: for each spec in the storage it creates a
 * RoomToggle under the layout parent, then clones each common effect Selectable under the same
 * parent. AddComponentsToLoad must run before Load, because Load reads the storage it saves. Load
 * reports completion through OnDownloadComplete and then hands the new toggles to OnLoad.
 */
using System;
using BaseComponents.SceneBuilder.Data;
using BaseComponents.SceneBuilder.Loaders;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI.ViewControl
{
    public class RoomViewToggleLoader : SceneComponentsLoader
    {
        [SerializeField] private ToggleGroup toggleGroup;
        [SerializeField] private RoomToggle togglePrefab;
        [SerializeField] private VerticalLayoutGroup parent;

        public Action<List<RoomToggle>> OnLoad;
        
        private RoomViewToggleSpecificationsStorage storage;
        private Selectable[] selectableObjects;

        public override void AddComponentsToLoad(SceneData data)
        {
            this.storage = data.RoomViewTogglesStorage;
            selectableObjects = data.CommonEffects;
        }

        public override IEnumerator Load()
        {
            List<RoomToggle> toggles = new List<RoomToggle>();

            foreach (var spec in storage.RoomViewToggles)
            {
                RoomToggle roomToggle = Instantiate(togglePrefab, parent.transform)
                    .GetComponent<RoomToggle>();
                roomToggle.Initialize(toggleGroup, spec.RoomType, spec.ImageSprite, spec.ToggleText);
                toggles.Add(roomToggle);
                // Yielding once per item spreads creation across frames; with 3 specs and 2
                // effects the callbacks fire after 5 frames.
                yield return null;
            }

            // CommonEffects may be null, in which case only room toggles are created.
            if (selectableObjects != null)
            {
                foreach (var selectableObject in selectableObjects)
                {
                    // These clones join the layout but are not added to the toggles list or the
                    // toggle group.
                    Object.Instantiate(selectableObject.gameObject, parent.transform);
                    yield return null;
                }
            }
            
            // OnDownloadComplete fires before OnLoad, so the loader counts as done before
            // listeners receive the toggles.
            OnDownloadComplete?.Invoke(this);
            OnLoad?.Invoke(toggles);

        }
    }
}
