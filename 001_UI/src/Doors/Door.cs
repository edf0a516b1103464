/*
 * A clickable door that tracks its open state and forwards mouse events from its
 * SelectableMeshView to a DoorVisualization for highlighting and animation. A click toggles the
 * state and raises DoorStatusChanged, while OpenDoor and CloseDoor change state and visuals
 * without raising it, so their caller has to report the change itself.
 */
using System;
using UnityEngine;

namespace Doors
{
    [RequireComponent(typeof(SelectableMeshView))]
    public class Door : MonoBehaviour
    {
        [HeaderAttribute("Отсчет с 0!")]
        [SerializeField] [Min(0)] private int id;
        [SerializeField] private DoorVisualization doorVisualization;
        public bool Opened { get; private set; }
        public int Id => id;

        public Action DoorStatusChanged;

        private SelectableMeshView selectableMesh;

        private void Awake()
        {
            selectableMesh = GetComponent<SelectableMeshView>();
            selectableMesh.MouseDown += SwitchDoorStatus; 
            selectableMesh.MouseOver += doorVisualization.SelectDoor;
            selectableMesh.MouseExit += doorVisualization.DeselectDoor;
        }

        public void OpenDoor()
        {
            Opened = true;
            doorVisualization.OpenDoor();
        }

        public void CloseDoor()
        {
            Opened = false;
            doorVisualization.CloseDoor();
        }

        /// <summary>
        /// Opened is flipped first so listeners that read it during DoorStatusChanged see the new
        /// value.
        /// </summary>
        private void SwitchDoorStatus()
        {
            Opened = !Opened;
            if (Opened) doorVisualization.OpenDoor();
            else doorVisualization.CloseDoor();
            DoorStatusChanged?.Invoke();
        }
    }
}
