/*
 * Closes two tubes by turning them about X to plus and minus maxAngle when enabled, and turns them
 * back to the identity rotation when disabled. Each call first stops whichever coroutine is
 * running, so a reversal starts from the tubes' current rotation.
 */
using System.Collections;
using UnityEngine;

namespace EffectsSystem.EffectsView
{
    public class BlockageEffect : EffectVisualization
    {
        [SerializeField] [Range(0, 90)] private int maxAngle;
        [SerializeField] [Range(0,10)] private float timeToClose;
        [SerializeField] private GameObject leftTube;
        [SerializeField] private GameObject rightTube;

        /// <summary>
        /// These stay at identity, so opening always aims for the world identity rotation, not the
        /// rotation the tubes had at load.
        /// </summary>
        private Quaternion leftTubeStartRotation = Quaternion.identity;
        private Quaternion rightTubeStartRotation = Quaternion.identity;
        private Coroutine currentRoutine;

        public override void Disable()
        {
            if (currentRoutine != null) StopCoroutine(currentRoutine);
            currentRoutine = StartCoroutine(Open());
        }

        public override void Enable()
        {
            if (currentRoutine != null) StopCoroutine(currentRoutine);
            currentRoutine = StartCoroutine(Close());
        }

        IEnumerator Close()
        {
            float timer = 0;
            // Y and Z are taken from the current world rotation; only X goes to the closed angle.
            Quaternion leftTubeRotate = Quaternion.Euler(maxAngle, leftTube.transform.eulerAngles.y,
                leftTube.transform.eulerAngles.z);
            Quaternion rightTubeRotate = Quaternion.Euler(-maxAngle, rightTube.transform.eulerAngles.y,
                rightTube.transform.eulerAngles.z);
            // With timeToClose 0 the loop never runs and the tubes do not move.
            while (timer < timeToClose)
            {
                // The per-frame step spreads maxAngle degrees over timeToClose seconds. With
                // maxAngle 60, timeToClose 2 and 0.02 s frames, each frame moves 0.6° for about
                // 100 frames, and RotateTowards stops at the target without overshooting.
                float angle = maxAngle * (Time.deltaTime / timeToClose);
                leftTube.transform.rotation = Quaternion.RotateTowards(leftTube.transform.rotation, leftTubeRotate,
                    angle);
                rightTube.transform.rotation = Quaternion.RotateTowards(rightTube.transform.rotation, rightTubeRotate,
                    angle);

                timer += Time.deltaTime;

                yield return null;
            }
        }

        IEnumerator Open()
        {
            float timer = 0;

            while (timer < timeToClose)
            {
                float angle = maxAngle * (Time.deltaTime / timeToClose);
                leftTube.transform.rotation =
                    Quaternion.RotateTowards(leftTube.transform.rotation, leftTubeStartRotation, angle);
                rightTube.transform.rotation =
                    Quaternion.RotateTowards(rightTube.transform.rotation, rightTubeStartRotation, angle);
                timer += Time.deltaTime;
                yield return null;
            }
        }
    }
}
