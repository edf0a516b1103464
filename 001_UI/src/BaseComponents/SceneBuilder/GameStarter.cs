/*
 * Boots the scene on Awake. It registers each configured loader, hands it the SceneData and starts
 * its coroutine, then shows a loading window that it removes once the registrar reports that all
 * loaders are done. It also exposes the camera focus type and offset from the same SceneData.
 */
using UnityEngine;
using BaseComponents.SceneBuilder.Loaders;
using BaseComponents.SceneBuilder.Data;

namespace BaseComponents.SceneBuilder
{
    public class GameStarter : MonoBehaviour
    {
        [Header("Настройка билда")]
        [SerializeField] private SceneData sceneData;

        [Space]
        [SerializeField] private Canvas uiCanvas;
        [SerializeField] private UI.LoadingWindow loadingWindowPrefab;
        [SerializeField] private SceneComponentsLoader[] loaders;

        public Cameras.ECameraFocusType FocusType => sceneData.FocusType;
        public float CameraOffset => sceneData.CameraOffset;

        private UI.LoadingWindow loadingWindow;

        private void Awake()
        {
            InitializeLoaders();
            loadingWindow = Instantiate(loadingWindowPrefab, uiCanvas.transform);
            SceneComponentsLoadingRegistrar.OnAllDownloadCompleted += OnDownloadComplete;
        }

        private void InitializeLoaders()
        {
            foreach (var loader in loaders)
            {
                // Registering before Load starts ties the loader's completion event to the
                // registrar. Registering the same loader twice throws.
                SceneComponentsLoadingRegistrar.Registration(loader);
                loader.AddComponentsToLoad(sceneData);

                StartCoroutine(loader.Load());
            }
        }

        private void OnDownloadComplete()
        {
            Destroy(loadingWindow.gameObject);
            // Unsubscribes so the static event keeps no reference to this component once the
            // window is gone.
            SceneComponentsLoadingRegistrar.OnAllDownloadCompleted -= OnDownloadComplete;
        }
    }
}
