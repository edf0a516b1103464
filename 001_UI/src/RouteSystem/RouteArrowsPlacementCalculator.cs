using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RouteSystem
{
    /// <summary>
    /// Stacks an arrow inside each sector of a route, spreading arrows that share a sector along
    /// its height.
    /// </summary>
    public class RouteArrowsPlacementCalculator
    {
        private const float AdditionalSpaceBetweenArrows = 0.06f;
        
        private readonly RoutScheme routeScheme;
        private readonly RouteSelector routeSelector;

        public RouteArrowsPlacementCalculator(RoutScheme routeScheme, RouteSelector routeSelector)
        {
            this.routeScheme = routeScheme;
            this.routeSelector = routeSelector;
        }
        
        public List<ArrowPlacement> CalculatePlacements()
        {
            List<int> placementSectoresId = routeScheme.PlacementSectorsId;
            Dictionary<int, int> duplicateIds = FindDuplicateSectorsId(placementSectoresId);
            var routeArrowPlacements = new List<ArrowPlacement>();
            var checkedIds = new List<int>();
            
            for (int i = 0; i < placementSectoresId.Count; i++)
            {
                int placedId = placementSectoresId[i];
                MeshRenderer meshRenderer = routeSelector.SelectSectorWithId(placedId);

                if (meshRenderer == null)
                {
                    Debug.LogWarning($"Ошибка в секторе {placedId} для него не существует MeshRenderer");
                    continue;
                }

                var meshBounds = meshRenderer.bounds;
                // Named in reverse: minY holds the top and maxY the bottom, so minY - maxY is the
                // sector's height.
                float minY = meshBounds.max.y;
                float maxY = meshBounds.min.y;

                // Every id has an entry, so the lookup cannot miss.
                int duplicatesCount = duplicateIds[placementSectoresId[i]];
                
                // Example: height 2 with 3 visits gives 2/4 + 0.06 = 0.56 per step.
                float space = (float) ((minY - maxY) / (duplicatesCount + 1)) + AdditionalSpaceBetweenArrows;

                // Only ids occurring at least twice are stacked; the nth visit is shifted n steps
                // down.
                if (duplicatesCount > 1)
                {
                    checkedIds.Add(placementSectoresId[i]);
                    int checkedDuplicatesCount = checkedIds.FindAll(x => x == placementSectoresId[i]).Count;
                    space *= checkedDuplicatesCount;
                }
                
                // Offset is taken from half the height, so with height 2 the first of three arrows
                // sits at 1 - 0.56 = 0.44 and the third at 1 - 1.68 = -0.68.
                float height = (float) ((minY - maxY) / 2);
                
                Vector3 placement =
                    new Vector3(0,
                        height - space ,
                        0);

                bool isLast = i == placementSectoresId.Count - 1;
                // Sectors without a renderer get no arrow, so an arrow points at the next one that has.
                MeshRenderer next = placementSectoresId.Skip(i + 1).Select(routeSelector.SelectSectorWithId).FirstOrDefault(x => x != null);

                // The last arrow, and one with no such sector after it, points along the exit
                // direction scaled out; others point at the next sector's position.
                Vector3 direction = next == null
                    ? (routeScheme.ExitDirection * 100)
                    : next.transform.position;
                
                var arrowPlacement = new ArrowPlacement(meshRenderer.transform, placement, direction, isLast);
                routeArrowPlacements.Add(arrowPlacement);
            }
            
            return routeArrowPlacements;
        }

        /// <summary>
        /// Maps each id to the number of times it appears; each id is counted once.
        /// </summary>
        private Dictionary<int, int> FindDuplicateSectorsId(List<int> placementSectorsId)
        {
            // Distinct works because anonymous types compare by value, so repeated ids collapse
            // before ToDictionary.
            return placementSectorsId
                .Select(x => new 
                { 
                    Id = x, 
                    Count = placementSectorsId.Count(s => s == x) 
                })
                .Distinct()
                .ToDictionary(y => y.Id, y => y.Count);
        }
    }
}
