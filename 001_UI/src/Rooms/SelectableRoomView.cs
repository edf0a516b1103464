/*
 * Highlights a room mesh under the mouse and detects double clicks on its collider, raising
 * OnDoubleClickAction when two clicks fall within DoubleClickDelay seconds.
 */
using BaseComponents.Observer;
using UnityEngine;

namespace Rooms
{
    [RequireComponent(typeof(BoxCollider), typeof(MeshRenderer))]
    public class SelectableRoomView : MonoBehaviour
    {
        private MeshRenderer mesh;
        private Material defaultMaterial;
        [SerializeField] private Material selectedMaterial;

        private const float DoubleClickDelay = 0.55f;
        private float clickTime;

        public System.Action OnDoubleClickAction;
        
        private void Awake()
        {
            mesh = GetComponent<MeshRenderer>();
            // The original material is kept so OnMouseExit can remove the highlight.
            defaultMaterial = mesh.material;
        }

        private void OnMouseOver()
        {
            mesh.material = selectedMaterial;
        }

        private void OnMouseExit()
        {
            mesh.material = defaultMaterial;
        }

        private void OnMouseDown()
        {
            // Zero means no first click is pending; a click too slow to pair starts a new pair.
            if (clickTime == 0)
            {
                clickTime = Time.time;
            }
            else
            {
                // Example: clicks at 10.0 and 10.4 differ by 0.4, which is within 0.55, so the
                // action fires; a second click at 10.7 differs by 0.7 and instead starts a new
                // pair at 10.7.
                if (Time.time - clickTime <= DoubleClickDelay)
                {
                    OnDoubleClickAction?.Invoke();
                    clickTime = 0;
                }
                else
                {
                    clickTime = Time.time;
                }
            }
        }

        private void OnDestroy()
        {
            OnDoubleClickAction = null;
        }
    }
}
