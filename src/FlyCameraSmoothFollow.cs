/*
 * Follows GameManager's active player, whichever it currently is, rather than a fixed target; the
 * offset turns with the player, and the camera copies its rotation at once.
 */
using UnityEngine;

public class FlyCameraSmoothFollow : MonoBehaviour
{
    public Vector3 offset = new Vector3(0, 3, -8);
    public float smoothing = 5f;

    void LateUpdate()
    {
        GameObject player = GameManager.instance.activePlayer;
        if (!player)
            return;
        Transform target = player.transform;
        // Rotating the offset puts the camera in the player's own frame, e.g. 8 units behind and 3
        // above its nose.
        Vector3 wanted = target.position + target.rotation * offset;
        transform.position = Vector3.Lerp(transform.position, wanted, smoothing * Time.deltaTime);
        transform.rotation = target.rotation;
    }
}
