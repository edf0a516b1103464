/*
 * Turns Unity's mouse callbacks on this object's collider into plain Action events, and drops
 * hover and click while the pointer is over UI.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Doors
{
    [RequireComponent(typeof(BoxCollider))]
    public class SelectableMeshView : MonoBehaviour
    {
        public Action MouseOver;
        public Action MouseExit;
        public Action MouseDown;
        
        private void OnMouseOver() {
            if(!EventSystem.current.IsPointerOverGameObject())
                MouseOver?.Invoke();
        }

        /// <summary>
        /// Exit is not filtered by UI, so a highlight still clears when the pointer moves onto UI.
        /// </summary>
        private void OnMouseExit() {
            MouseExit?.Invoke();
        }
        
        private void OnMouseDown() {
            if(!EventSystem.current.IsPointerOverGameObject())
                MouseDown?.Invoke();
        }
        
        /// <summary>
        /// Clearing the events releases every subscriber's reference when the object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            MouseOver = null;
            MouseExit = null;
            MouseDown = null;
        }
    }
}
