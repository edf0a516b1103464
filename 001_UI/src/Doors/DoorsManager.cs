/*
 * Registers doors by id and publishes the open state of every door on the message bus whenever one
 * is clicked or changed through this class. Awake reports duplicate ids, fills the id lookup and
 * subscribes to each registered door's click event. The public methods change doors and then
 * publish, because Door.OpenDoor and CloseDoor raise no event of their own.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Doors
{
    public class DoorsManager : MonoBehaviour
    {
        /// <summary>
        /// The order of this list sets the order of the published status array. Doors with
        /// duplicate ids stay in it, so OpenAll, CloseAll and the status array still include them.
        /// </summary>
        [SerializeField] private List<Door> doors;
        private Dictionary<int, Door> doorsById = new Dictionary<int, Door>();

        private void Awake()
        {
            CheckForDuplicateId();
            foreach (var door in doors)
            {
                // A duplicate id is logged and skipped, so the remaining doors are still registered.
                if (doorsById.ContainsKey(door.Id))
                {
                    Debug.LogError($"Дверь с именем {doorsById[door.Id].name} с Id {door.Id} уже существует! name{door.name}");
                    continue;
                }
                doorsById.Add(door.Id, door);
                door.DoorStatusChanged += SendDoorsStatus;
            }
        }

        /// <summary>
        /// An id not registered in Awake throws KeyNotFoundException from the dictionary.
        /// </summary>
        public void OpenDoor(int doorId)
        {
            doorsById[doorId].OpenDoor();
            SendDoorsStatus();
        }
        
        public void CloseDoor(int doorId)
        {
            doorsById[doorId].CloseDoor();
            SendDoorsStatus();
        }

        public void CloseAll()
        {
            doors.ForEach(x=>x.CloseDoor());
            SendDoorsStatus();
        }
        
        public void OpenAll()
        {
            doors.ForEach(x=>x.OpenDoor());
            SendDoorsStatus();
        }

        private void SendDoorsStatus()
        {
            BaseComponents.Observer.MessageBus.Publish(new DoorsStatusMessage(doors.Select(x => x.Opened).ToArray()));
        }

        /// <summary>
        /// Logs each clashing id with the names of all doors that share it; for example, two doors
        /// with Id 3 give one line that lists both names.
        /// </summary>
        private void CheckForDuplicateId()
        {
            var duplicateIds = doors
                .GroupBy(v => v.Id) 
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();

            if (duplicateIds.Any())
            {
                Debug.LogError("Найдены дубликаты по Id:");
                foreach (var id in duplicateIds)
                {
                    Debug.LogError($"Id: {id}, Names: " + string.Join(", ", doors.Where(v => v.Id == id).Select(v => v.name)));
                }
            }
        }
        
        /// <summary>
        /// Removing the handler from a door that was skipped for a duplicate id does nothing,
        /// because removing an absent delegate from a delegate field is a no-op.
        /// </summary>
        private void OnDestroy()
        {
            doors.ForEach(x=>x.DoorStatusChanged -= SendDoorsStatus);
        }
    }
}
