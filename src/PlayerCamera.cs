using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public Transform target;
    public Rigidbody controller;
    public Vector3 offset = new Vector3(0, 2, -4);

    void LateUpdate()
    {
        if (!target)
            return;
        // The player's hitscan rays from this camera, so it faces where the target faces.
        transform.position = target.position + target.rotation * offset;
        transform.rotation = target.rotation;
    }
}
