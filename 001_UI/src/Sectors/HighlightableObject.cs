/*
 * Swaps a MeshRenderer between a highlight material and the material it had at Awake, falling back
 * to this object's own renderer when none is assigned.
 */
using UnityEngine;

namespace Sectors
{
    public class HighlightableObject : MonoBehaviour
    {
        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private Material highlightedMaterial;
        
        private Material defaultMaterial;

        private void Awake()
        {
            if (meshRenderer == null)
            {
                meshRenderer = GetComponent<MeshRenderer>();
            }

            // Captured once, so DeHighlight restores whatever was set when Awake ran.
            defaultMaterial = meshRenderer.material;
        }

        public void Highlight()
        {
            meshRenderer.material = highlightedMaterial;
        }
        
        public void DeHighlight()
        {
            meshRenderer.material = defaultMaterial;
        }
    }
}
