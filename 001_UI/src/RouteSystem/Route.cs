/*
 * Pairs a route id with the arrow placements for that route; the list is kept as passed, not
 * copied.
 */
using System.Collections.Generic;

namespace RouteSystem
{
    public class Route
    {
        public readonly int RouteId;
        public readonly List<ArrowPlacement> ArrowPlacements;

        public Route(int routeId, List<ArrowPlacement> arrowPlacements)
        {
            RouteId = routeId;
            ArrowPlacements = arrowPlacements;
        }
    }
}
