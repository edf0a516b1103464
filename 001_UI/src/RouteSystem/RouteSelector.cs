/*
 * Turns route commands from the MessageBus into door changes and arrow paths. Awake indexes the
 * serialized sectors by Id and subscribes three handlers to RouteMessage, each reacting to one
 * command type. Start then creates the RouteBuilder, which computes all placements at once. A
 * ByRouteId command closes every door, opens the route's doors and rebuilds the arrows, while
 * OpenAll and CloseAll change every door and clear the arrows.
 */
using System.Collections.Generic;
using BaseComponents.Observer;
using Doors;
using UnityEngine;

namespace RouteSystem
{
    public class RouteSelector : MonoBehaviour
    {
        [SerializeField] private RouteStorage storage;
        [SerializeField] private DoorsManager doorsManager;

        [SerializeField] private List<Sectors.Sector> sectors;

        [SerializeField] private GameObject arrowPrefab;
        [SerializeField] private GameObject arrowStartPrefab;

        private Dictionary<int, Sectors.Sector> sectorsById = new Dictionary<int, Sectors.Sector>();

        private RouteBuilder routeBuilder;

        void Awake()
        {
            MessageBus.Subscriber<RouteMessage>(ActivateRoute);
            MessageBus.Subscriber<RouteMessage>(OpenAllDoors);
            MessageBus.Subscriber<RouteMessage>(CloseAllDoors);

            foreach (var sec in sectors)
            {
                // A repeated Id is reported together with both sector names.
                if (sectorsById.ContainsKey(sec.Id))
                {
                    Debug.LogError($"Сектор с именем {sectorsById[sec.Id].name} для визуализации пути с Id {sec.Id} уже существует! name{sec.name}");
                }

                sectorsById.Add(sec.Id, sec);
            }
        }

        private void Start()
        {
            // Created in Start so that Awake has already filled sectorsById when the builder
            // computes its placements from this selector.
            routeBuilder = new RouteBuilder(this, arrowPrefab, arrowStartPrefab, storage);
        }

        public MeshRenderer SelectSectorWithId(int id)
        {
            // id has to be a registered sector Id, because the dictionary indexer throws for any
            // other.
            return sectorsById[id]?.SectorMesh;
        }

        private void ActivateRoute(RouteMessage message)
        {
            if (message.CommandType != ERouteCommandType.ByRouteId)
                return;
            
            // Null when no scheme has this number, for example the default 0.
            RoutScheme route = storage.GetRoute(message.RouteNumber);

            // Closing every door first leaves only this route's doors open afterwards.
            doorsManager.CloseAll();
            route.OpenedDoors.ForEach(x =>
            {
                doorsManager.OpenDoor(x);
            });
            
            routeBuilder.DestroyRoute();
            routeBuilder.BuildRoute(message.RouteNumber);
        }

        private void OpenAllDoors(RouteMessage message)
        {
            if (message.CommandType != ERouteCommandType.OpenAll)
            {
                return;
            }
            
            doorsManager.OpenAll();
            routeBuilder.DestroyRoute();
        }

        private void CloseAllDoors(RouteMessage message)
        {
            if (message.CommandType != ERouteCommandType.CloseAll)
            {
                return;
            }
            
            doorsManager.CloseAll();
            routeBuilder.DestroyRoute();
        }

        private void OnDestroy()
        {
            MessageBus.UnSubscribe<RouteMessage>(ActivateRoute);
            MessageBus.UnSubscribe<RouteMessage>(OpenAllDoors);
            MessageBus.UnSubscribe<RouteMessage>(CloseAllDoors);
        }
    }
}
