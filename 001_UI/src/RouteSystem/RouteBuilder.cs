/*
 * Precomputes arrow placements for every stored route and spawns arrow objects for one route at a
 * time. The constructor asks a RouteArrowsPlacementCalculator for each RoutScheme's placements and
 * keeps them as Route entries keyed by route number. BuildRoute instantiates one arrow per
 * placement and records the objects in createdArrows. DestroyRoute removes them, and callers run
 * it before building the next route because BuildRoute replaces the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RouteSystem
{
    public class RouteBuilder
    {
        readonly RouteSelector routeSelector;

        readonly GameObject arrowPrefab;
        readonly GameObject arrowStartPrefab;
        
        readonly RouteStorage storage;

        List<Route> routeArrows;
        List<GameObject> createdArrows;

        public RouteBuilder(RouteSelector routeSelector, GameObject arrowPrefab, GameObject arrowStartPrefab, RouteStorage storage)
        {
            this.routeSelector = routeSelector;
            this.arrowPrefab = arrowPrefab;
            this.storage = storage;
            this.arrowStartPrefab = arrowStartPrefab;
            
            InitializeRoutes();
        }

        private void InitializeRoutes()
        {
            routeArrows = new List<Route>();
            // All is true for an empty list too, so having no schemes, or no schemes with sectors,
            // leaves routeArrows empty.
            if (storage.RoutSchemes.All(x => x.PlacementSectorsId == null))
            {
                return;
            }

            foreach (RoutScheme routeScheme in storage.RoutSchemes)
            {
                var placementCalculator = new RouteArrowsPlacementCalculator(routeScheme, routeSelector);

                List<ArrowPlacement> arrowPlacements = placementCalculator.CalculatePlacements();
                routeArrows.Add(new Route(routeScheme.RouteNumber, arrowPlacements));
            }
        }

        public void BuildRoute(int routeId)
        {
            if (routeArrows == null)
                return;

            Route route = routeArrows.Find(x => x.RouteId == routeId);

            createdArrows = new List<GameObject>();
            
            for (int i = 0; i < route.ArrowPlacements.Count; i++)
            {
                ArrowPlacement arrow = route.ArrowPlacements[i];

                GameObject createdArrow;
                
                // The first and last placements use the start prefab, and the ones between use the
                // plain arrow.
                if (i == 0 || i == route.ArrowPlacements.Count-1)
                {
                    createdArrow = Object.Instantiate(arrowStartPrefab, arrow.Parent);
                }
                else
                {
                    createdArrow = Object.Instantiate(arrowPrefab, arrow.Parent);
                }

                createdArrow.name = $"Arrow_{i}";

                // The position is local to the placement's parent.
                createdArrow.transform.localPosition = arrow.Position;
                
                // The last arrow has no next point to look at, so it faces along its ArrowDirection.
                if (!arrow.IsLast)
                {
                    // Here ArrowDirection is used as a world point to face, not as a direction.
                    createdArrow.transform.LookAt(arrow.ArrowDirection);
                }
                else
                {
                    createdArrow.transform.LookAt(createdArrow.transform.position + arrow.ArrowDirection);
                }
                
                float angle = createdArrow.transform.localEulerAngles.x;
                
                // localEulerAngles.x lies in 0..360; for example 350 becomes -10, so upward and
                // downward tilt can be compared symmetrically.
                if (angle > 180) angle -= 360;
                
                // Pitch strictly between -85 and 85 degrees, other than 0, is flattened: -10 or 30
                // is set to 0, while -90 (from 270) is kept as is.
                if ((angle > 0 && angle < 85) || (angle < 0 && angle > -85))
                {
                    var correctedAngle = createdArrow.transform.localEulerAngles;
                    createdArrow.transform.localEulerAngles = new Vector3(0, correctedAngle.y, correctedAngle.z);
                }
                
                createdArrows.Add(createdArrow);
            }
        }

        public void DestroyRoute()
        {
            if (createdArrows == null)
                return;
            
            // The arrows are destroyed and the list is dropped, so a second DestroyRoute call does
            // nothing.
            createdArrows.ForEach(Object.Destroy);

            createdArrows = null;
        }
    }
}
