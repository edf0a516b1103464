/*
 * Hides the listed route objects while this view is enabled and reactivates them when it is
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.EffectsControl
{
    public class LeaksView : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> routes;

        private void OnEnable()
        {
            foreach (GameObject route in routes)
            {
                route.gameObject.SetActive(false);
            }
        }
        
        private void OnDisable()
        {
            // Sets every route active, including any that were inactive before this view was
            // enabled.
            foreach (GameObject route in routes)
            {
                route.gameObject.SetActive(true);
            }
        }
    }
}
