/*
 * Sector view that is shown or hidden instead of recoloured: selection activates the object, while
 * unselection and Start deactivate it, and the material is ignored.
 */
using UnityEngine;

namespace Sectors
{
    public class TubeSector : MotionSensorSectorView
    {
        private void Start() => gameObject.SetActive(false);

        public override void SetSelected(Material material) => gameObject.SetActive(true);

        public override void SetUnselected(Material material) => gameObject.SetActive(false);
    }
}
