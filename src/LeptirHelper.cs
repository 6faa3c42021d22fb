/*
 * Stores this object's world position and local rotation in GetPositions, so ReturnToStartPos can
 * later put both back.
 */
using UnityEngine;

public class LeptirHelper : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startQuat;
    public void GetPositions()
    {
        startPosition = transform.position;
        startQuat = transform.localRotation;
    }

    public void ReturnToStartPos()
    {
        transform.position = startPosition;
        transform.localRotation = startQuat;
    }
}
