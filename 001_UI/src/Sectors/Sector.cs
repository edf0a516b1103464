/*
 * Tags a sector object with a zero-based id and exposes its MeshRenderer, which is null until
 * Awake has run.
 */
using UnityEngine;

namespace Sectors
{
    [RequireComponent(typeof(MeshRenderer))]
    public class Sector : MonoBehaviour
    {
        [Min(0)]
        [Header("Порядковый номер сектора в игровом мире !Отсчет с нуля!")]
        [SerializeField]
        private int id;

        public int Id => id;
        
        private void Awake()
        {
            SectorMesh = GetComponent<MeshRenderer>();
        }

        public MeshRenderer SectorMesh { get; private set; }
    }
}
