/*
 * Turns a route scheme's ordered sector ids into arrow placements, one for each sector that
 * routeSelector resolves to a MeshRenderer. Each arrow is parented to that renderer's transform
 * and offset vertically from the bounds' height. It aims at the next resolvable sector or, when
 * none follows, along the scheme's exit direction. Sectors that the list visits more than once get
 * arrows stacked at different heights, using occurrence counts from FindDuplicateSectorsId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RouteSystem
{
    public class RouteArrowsPlacementCalculator
    {
        /// <summary>
        /// Added to each slice of the sector's height so stacked arrows on a repeated sector stand
        /// a little further apart.
        /// </summary>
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
            List<int> placementSectorsId = routeScheme.PlacementSectorsId;
            Dictionary<int, int> duplicateIds = FindDuplicateSectorsId(placementSectorsId);
            var routeArrowPlacements = new List<ArrowPlacement>();
            var checkedIds = new List<int>();
            
            for (int i = 0; i < placementSectorsId.Count; i++)
            {
                int placedId = placementSectorsId[i];
                MeshRenderer meshRenderer = routeSelector.SelectSectorWithId(placedId);

                if (meshRenderer == null)
                {
                    Debug.LogWarning($"Ошибка в секторе {placedId} для него не существует MeshRenderer");
                    continue;
                }

                var meshBounds = meshRenderer.bounds;
                float maxY = meshBounds.max.y;
                float minY = meshBounds.min.y;

                // Always found: FindDuplicateSectorsId has a key for every id in the list,
                // including ids seen once (count 1).
                int duplicatesCount = duplicateIds[placementSectorsId[i]];
                
                // Height is split into duplicatesCount+1 slices plus the extra gap; the k-th visit
                // to a repeated sector uses k times that. E.g. height 2 visited twice: space is
                // 2/3+0.06≈0.727, then ≈1.453 on the second visit.
                float space = (maxY - minY) / (duplicatesCount + 1) + AdditionalSpaceBetweenArrows;

                if (duplicatesCount > 1)
                {
                    checkedIds.Add(placementSectorsId[i]);
                    int checkedDuplicatesCount = checkedIds.FindAll(x => x == placementSectorsId[i]).Count;
                    space *= checkedDuplicatesCount;
                }
                
                // Offset is half the height minus space: 1-0.727≈0.273, then 1-1.453≈-0.453 in the
                // case above; a sector of height 2 visited once gets 1-1.06=-0.06.
                float height = (maxY - minY) / 2;
                
                Vector3 placement =
                    new Vector3(0,
                        height - space ,
                        0);

                // isLast follows the list index, so when the final id has no renderer, no
                // placement is marked last.
                bool isLast = i == placementSectorsId.Count - 1;
                // Sectors without a renderer get no arrow, so an arrow points at the next one that has.
                MeshRenderer next = placementSectorsId.Skip(i + 1).Select(routeSelector.SelectSectorWithId).FirstOrDefault(x => x != null);

                // The last arrow, and one with no such sector after it, points along the exit
                // direction scaled out; others point at the next sector's position.
                Vector3 direction = next == null
                    ? (routeScheme.ExitDirection * 100)
                    : next.transform.position;
                
                routeArrowPlacements.Add(new ArrowPlacement(meshRenderer.transform, placement, direction, isLast));
            }
            
            return routeArrowPlacements;
        }

        /// <summary>
        /// Maps every distinct id to how often it appears; Distinct drops repeated rows because
        /// anonymous types compare by value, so ToDictionary sees each id once.
        /// </summary>
        private Dictionary<int, int> FindDuplicateSectorsId(List<int> placementSectorsId)
        {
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
