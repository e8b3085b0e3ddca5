using UnityEngine;

/// <summary>
/// MapArrow.cs
/// Handles a UI arrow over a map to point in a direction.
/// Attach to an Image component that uses an arrow image.
/// Use rotate() to point the arrow in a direction.
/// </summary>
[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour
{
    // Uses a RectTransform component caching technique.
    private RectTransform _arrowRect;
    /// <summary>
    /// Cached after the first success. While no RectTransform exists, each access calls
    /// GetComponent again, logs an error and returns null.
    /// </summary>
    public RectTransform ArrowRect
    {
        get
        {
            // If there is no RectTransform yet, try to get one.
            if (!_arrowRect)
            {
                _arrowRect = GetComponent<RectTransform>();

                // If we were unable to find one, warn the user.
                if (!_arrowRect)
                    Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
            }

            return _arrowRect;
        }
    }

    /// <summary>
    /// Rotate the arrow to the given rotation.
    /// This script assumes the arrow by default points up,
    /// so a rotation of Quaternion.identity will point straight up on the map.
    /// </summary>
    /// <param name="quat">The rotation for the arrow.</param>
    public void rotate(Quaternion quat)
    {
        // Sets world rotation, so a rotated parent map does not add to the arrow's angle.
        ArrowRect.rotation = quat;
    }
}
