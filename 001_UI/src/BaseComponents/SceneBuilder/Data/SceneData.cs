/*
 * Asset that holds what a scene is built from: the prefabs, storages and camera settings that
 * GameStarter and its loaders read.
 */
using AudioSystem.Data;
using UnityEngine;
using UnityEngine.UI;
using Rooms;
using PubSub;
using RouteSystem;
using UI.ViewControl;

namespace BaseComponents.SceneBuilder.Data
{
    [CreateAssetMenu(fileName = "SceneData", menuName = "PRIROVEX/Scene data", order = 1)]
    public class SceneData : ScriptableObject
    {
        /// <summary>
        /// Targeting the backing field with SerializeField lets the inspector fill it while the
        /// setter stays private, so values come only from the asset. Container and PubSub are the
        /// prefabs that SceneObjectsLoader instantiates.
        /// </summary>
        [field:SerializeField] public RoomsController Container { get; private set; }
        [field: SerializeField] public PubSubDistributor PubSub { get; private set; }
        [field: SerializeField] public RouteStorage Routes { get; private set; }
        [field:SerializeField] public EnvironmentSoundStorage Sounds { get; private set; }
        [field: SerializeField] public RoomViewToggleSpecificationsStorage RoomViewTogglesStorage { get; private set; }
        [field: SerializeField] public Selectable[] CommonEffects { get; private set; }

        [field: SerializeField] public Cameras.ECameraFocusType FocusType { get; private set; }
        [field: SerializeField] public float CameraOffset { get; private set; }
    }
}
