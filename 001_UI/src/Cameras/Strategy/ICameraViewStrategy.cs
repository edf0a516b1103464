/*
 * Maps a target position to a camera vector and runs a view change as a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Cameras.Strategy
{
    public interface ICameraViewStrategy
    {
        Vector3 GetTargetVector(Vector3 targetPosition);
        IEnumerator ChangeView(Vector3 focusingPosition, float swapSpeed, float moveSpeed);
    }
}
