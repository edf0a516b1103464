/*
 * Drives sector highlighting for one room from SectorsStatusMessage broadcasts on the MessageBus.
 * At Awake it collects the MotionSensorSectorView children, logs any shared SensorId, narrows them
 * by SensorId and subscribes. Each message for this room selects or unselects sectors by array
 * index. Selecting applies selectedMaterial and shows a marker instantiated from
 * selectedViewPrefab on first use and cached per sector; unselecting applies unselectedMaterial
 * and hides that marker. SelectSector and UnselectSector are public, so they can also be called
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using BaseComponents;
using BaseComponents.Observer;
using Rooms;
using UnityEngine;

namespace Sectors
{
    public class SectorsSelectionManager : MonoBehaviour
    {
        [SerializeField]
        private ERoomName roomName = ERoomName.Maze;
        
        private List<MotionSensorSectorView> motionSensorSectors;
        /// <summary>
        /// One marker object per sector, created lazily and then only toggled active.
        /// </summary>
        private Dictionary<MotionSensorSectorView, GameObject> sectorSelectedViews = new Dictionary<MotionSensorSectorView, GameObject>();
        
        [SerializeField]
        private Material selectedMaterial;
        [SerializeField]
        private Material unselectedMaterial;

        [SerializeField]
        private GameObject selectedViewPrefab;

        private void Awake()
        {
            motionSensorSectors = GetComponentsInChildren<MotionSensorSectorView>().ToList();
            
            // Runs before DistinctBy so the log still sees every view that shares an id.
            CheckForDuplicateId();

            motionSensorSectors = 
                motionSensorSectors.DistinctBy(x => x.SensorId)
                    .ToList();
            
            MessageBus.Subscriber<SectorsStatusMessage>(UpdateSectorsStatus);
            
            Debug.LogError(motionSensorSectors.Count);
        }

        private void UpdateSectorsStatus(SectorsStatusMessage message)
        {
            // Messages for other rooms are ignored.
            if(message.RoomName != roomName) return;
            // The array index is the sensor id; every entry of the array is applied.
            for (int i = 0; i < message.sectorsIsOn.Length; i++)
            {
                if (message.sectorsIsOn[i])
                {
                    SelectSector(i);
                }
                else
                {
                    UnselectSector(i);
                }
            }
        }

        public void SelectSector(int id)
        {
            MotionSensorSectorView sector = GetSectorBy(id);
            
            // Ids with no view, such as array entries past the last sensor, change nothing.
            if (sector == null)
            {
                return;
            }
        
            sector.SetSelected(selectedMaterial);
            SetViewStateSelected(sector);
        }

        public void UnselectSector(int id)
        {
            MotionSensorSectorView sector = GetSectorBy(id);
            
            if (sector == null)
            {
                return;
            }
        
            sector.SetUnselected(unselectedMaterial);
            SetViewStateUnselected(sector);
        }

        private void SetViewStateSelected(MotionSensorSectorView sector)
        {
            // No marker when the prefab is unset, the sector opts out, or it is a TubeSector,
            // which shows itself instead.
            if (selectedViewPrefab == null || !sector.FitsSelectionView || sector is TubeSector)
            {
                return;
            }

            // The first selection instantiates the marker as a child at the sector's position;
            // later selections reactivate the cached one, so a sector never gets two.
            if (!sectorSelectedViews.ContainsKey(sector))
            {
                var selectorGo = Instantiate(selectedViewPrefab, sector.transform.position, Quaternion.identity, sector.transform);
                sectorSelectedViews.Add(sector, selectorGo);
            }
            else
            {
                sectorSelectedViews[sector].SetActive(true);
            }
        }

        private void SetViewStateUnselected(MotionSensorSectorView sector)
        {
            // A sector that never got a marker has nothing to hide.
            if (!sectorSelectedViews.ContainsKey(sector))
            {
                return;
            }
            
            sectorSelectedViews[sector].SetActive(false);
        }

        private MotionSensorSectorView GetSectorBy(int sensorID)
        {
            // Returns the first view with that id, or null.
            return motionSensorSectors.Find(x => x.SensorId == sensorID);
        }
        
        private void CheckForDuplicateId()
        {
            List<int> duplicateKeys = motionSensorSectors
                .GroupBy(v => v.SensorId) // Группируем по полю SensorId
                .Where(g => g.Count() > 1) // Выбираем группы с более чем одним элементом
                .Select(g => g.Key) // Извлекаем повторяющиеся ключи
                .ToList();

            if (!duplicateKeys.Any()) return;
            
            Debug.LogError("Найдены дубликаты по Id:");
            foreach (int id in duplicateKeys)
            {
                Debug.LogError(
                    $"Id: {id}, Names: {string.Join(", ", motionSensorSectors.Where(v => v.SensorId == id).Select(v => v.name))}");
            }
        }
        
        private void OnDestroy()
        {
            // Pairs with the subscription made in Awake.
            MessageBus.UnSubscribe<SectorsStatusMessage>(UpdateSectorsStatus);
        }
    }
}
