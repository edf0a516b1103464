/*
 * Asset holding the list of route schemes; GetRoute returns the first scheme with the given
 * number, or null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RouteSystem
{
    [CreateAssetMenu(fileName = "RouteStorage", menuName = "TDK/Route data/Route storage", order = 1)]
    public class RouteStorage : ScriptableObject
    {
        [field: SerializeField]
        public List<RoutScheme> RoutSchemes { get; private set;}
        
        public RoutScheme GetRoute(int id)
        {
            return RoutSchemes.Find(x => x.RouteNumber == id);
        }
    }
}
