/*
 * View for one motion-sensor sector: selecting or unselecting puts the given material into the
 * first material slot of its MeshRenderer and highlights or restores every listed
 * HighlightableObject. SectorsSelectionManager finds views by SensorId, and FitsSelectionView
 * tells it whether to show a selection marker. Both methods are virtual, so subclasses such as
 * TubeSector can replace the material swap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sectors
{
    [RequireComponent(typeof(MeshRenderer))]
    public class MotionSensorSectorView : MonoBehaviour
    {
        /// <summary>
        /// Compared against indices of SectorsStatusMessage.sectorsIsOn, hence zero-based.
        /// </summary>
        [Min(0)]
        [Header("Порядковый номер сектора по схеме !Отсчет с нуля!")]
        [SerializeField]
        private int sensorId;
        [SerializeField]
        private bool fitsSelectionView = true;
        
        [SerializeField]
        private List<HighlightableObject> highlightableObjects = new List<HighlightableObject>();
        
        private MeshRenderer mesh;
        private Material highlightableDefaultMaterial;

        public int SensorId => sensorId;
        public bool FitsSelectionView => fitsSelectionView;
        
        private void Awake()
        {
            mesh = GetComponent<MeshRenderer>();
        }

        public virtual void SetSelected(Material material)
        {
            // Fetched here as well as in Awake so a call made before Awake runs still has a
            // renderer.
            if (mesh == null)
            {
                mesh = GetComponent<MeshRenderer>();
            }
            
            // .sharedMaterials returns a copy of the array without copying the materials; only slot
            // 0 is replaced and the array must be assigned back to take effect.
            var materials = mesh.sharedMaterials;
            materials[0] = material;
            
            mesh.sharedMaterials = materials;

            foreach (HighlightableObject highlightableObject in highlightableObjects)
            {
                highlightableObject.Highlight();
            }
        }

        public virtual void SetUnselected(Material material)
        {
            if (mesh == null)
            {
                mesh = GetComponent<MeshRenderer>();
            }

            var materials = mesh.sharedMaterials;
            materials[0] = material;
            
            mesh.sharedMaterials = materials;

            foreach (HighlightableObject highlightableObject in highlightableObjects)
            {
                highlightableObject.DeHighlight();
            }
        }
    }
}
