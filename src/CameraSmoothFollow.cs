/*
 * Eases the camera toward a world-space offset from target each frame and keeps it aimed at the
 * target; the offset does not turn with the target.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 5, -12);
    public float smoothing = 5f;

    void LateUpdate()
    {
        if (!target)
            return;
        Vector3 wanted = target.position + offset;
        // Each frame closes smoothing × deltaTime of the gap, e.g. 5 × 0.02 s = 10%.
        transform.position = Vector3.Lerp(transform.position, wanted, smoothing * Time.deltaTime);
        transform.LookAt(target);
    }
}
