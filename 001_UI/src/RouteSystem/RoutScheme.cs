/*
 * Serializable description of one route: its number starting from 1, the door numbers it opens,
 * the sector Ids that arrows are placed along and an exit direction, all edited in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RouteSystem
{
    [System.Serializable]
    public class RoutScheme
    {
        [Header("Номер маршрута !Отсчет с 1!")]
        [Min(1)]
        [SerializeField] private int routeNumber;
        
        [Min(0)]
        [SerializeField] private List<int> openedDoors;
        [Min(0)]
        [SerializeField] private List<int> placementSectorsId;

        [SerializeField] private Vector3 exitDirection;

        public int RouteNumber => routeNumber;
        public List<int> OpenedDoors => openedDoors;
        public List<int> PlacementSectorsId => placementSectorsId;
        public Vector3 ExitDirection => exitDirection;
    }
}
