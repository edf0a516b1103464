/*
 * Scene loader that creates one RouteToggle for each route scheme in the scene data under this
 * object and labels it with the scheme's route number. It yields once per toggle and then raises
 * OnDownloadComplete. AddComponentsToLoad must be called first to supply the route storage.
 */
using System.Collections;
using BaseComponents.SceneBuilder.Data;
using BaseComponents.SceneBuilder.Loaders;
using RouteSystem;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.Route
{
    public class RouteToggleLoader : SceneComponentsLoader
    {
        [SerializeField]
        private RouteToggle routeTogglePrefab;
        
        private RouteStorage routeStorage;

        public override void AddComponentsToLoad(SceneData data)
        {
            routeStorage = data.Routes;
        }

        public override IEnumerator Load()
        {
            foreach (RoutScheme scheme in routeStorage.RoutSchemes)
            {
                var go = Object.Instantiate(routeTogglePrefab.gameObject, transform);
                var toggle = go.GetComponent<RouteToggle>();
                toggle.InitializeComponents(scheme.RouteNumber);
                yield return null;
            }

            OnDownloadComplete?.Invoke(this);
        }
    }
}
