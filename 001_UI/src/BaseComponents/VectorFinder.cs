/*
 * Computes a point around a center for a given angle, at a fixed height. Each quadrant starts from
 * a fixed point 7.778 from the center on one axis. It then walks in 0.1-degree steps toward the
 * angle, moving x and z by step sizes that depend on how far each coordinate already is from zero.
 * The result is shifted by the center and pushed outward by the offset.
 */
using System;
using UnityEngine;

namespace BaseComponents
{
    public class VectorFinder
    {
        private readonly float min;
        private readonly float half;
        private readonly float max;
        private readonly float stepAmount;
        private readonly float offset;

        /// <summary>
        /// Working state that each GetFinalVector call overwrites at its start.
        /// </summary>
        private Vector3 finalVector;
        private float multiplyX;
        private float multiplyZ;
        private float startAngle;
        private float endAngle;

        public VectorFinder(float offset)
        {
            finalVector = new Vector3();
            min = 0;
            half = 5.5f;
            max = 7.778f;
            stepAmount = 450;
            multiplyX = 0;
            multiplyZ = 0;
            startAngle = 0;
            endAngle = 0;

            this.offset = offset;
        }

        public Vector3 GetFinalVector(float angle, float staticY, Vector3 centerPoint = new Vector3())
        {
            // Negative angles are mirrored, so -90 and 90 give the same point. The side strategy
            // passes yaw minus 360, which this turns into 360 minus yaw.
            angle = Mathf.Abs(angle);

            if (angle >= 0 && angle <= 90)
            {
                finalVector = new Vector3(min, staticY, -max);
                
                multiplyX = 1;
                multiplyZ = 1;
                startAngle = 0;
                endAngle = 90;
            }
            else if (angle > 90 && angle <= 180)
            {
                finalVector = new Vector3(max, staticY, min);

                multiplyX = -1;
                multiplyZ = 1;
                startAngle = 90;
                endAngle = 180;
            }
            else if (angle > 180 && angle <= 270)
            {
                finalVector = new Vector3(min, staticY, max);

                multiplyX = -1;
                multiplyZ = -1;
                startAngle = 180;
                endAngle = 270;
            }
            else
            {
                // Angles above 270 land here, including any past 360; the loop then stops at 360.
                finalVector = new Vector3(-max, staticY, min);

                multiplyX = 1;
                multiplyZ = -1;
                startAngle = 270;
                endAngle = 360;
            }

            float currentAngle = startAngle;
            // Example: angle 0 skips the loop and returns (0, staticY, -7.778) plus the center
            // before the offset; angle 45 takes 450 steps from 0.
            while (currentAngle < angle)
            {
                finalVector.x += GetStep(finalVector.x) * multiplyX;
                finalVector.z += GetStep(finalVector.z) * multiplyZ;
                // Rounding to one decimal stops float drift in the counter, so a full quadrant
                // takes exactly 900 steps.
                currentAngle = (float)Math.Round(currentAngle + 0.1, 1);

                if(currentAngle >= endAngle)
                {
                    break;
                }    
            }

            finalVector.x += centerPoint.x;
            finalVector.z += centerPoint.z;

            AddOffsetToFinalVector(centerPoint);

            return finalVector;
        }

        private void AddOffsetToFinalVector(Vector3 centerPoint)
        {
            // Pushes the point offset units further out along the level direction from the center,
            // making the ring wider; y stays at staticY.
            var direction = (finalVector - new Vector3(centerPoint.x, finalVector.y, centerPoint.z)).normalized;
            finalVector += direction * offset;
        }

        private float GetStep(float value)
        {
            // A coordinate at or beyond 5.5 from zero moves 2.278/450 ≈ 0.00506 per step; a nearer
            // one moves 5.5/450 ≈ 0.01222.
            if (Mathf.Abs(value) >= half)
            {
                return (max - half) / stepAmount;
            }
            else
            {
                return (half - min) / stepAmount;
            }
        }
    }
}
