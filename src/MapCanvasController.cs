using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
    public MapArrow playerArrow;

    void LateUpdate()
    {
        // The arrow points up for heading 0 and turns with the player's heading.
        if (playerTransform && playerArrow)
            playerArrow.rotate(Quaternion.Euler(0, 0, -playerTransform.eulerAngles.y));
    }
}
