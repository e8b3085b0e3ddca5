using UnityEngine;

/// <summary>
/// MarkerGroup.cs
/// Holds a reference to its RectTransform.
/// </summary>
[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup : MonoBehaviour
{
    // Uses a RectTransform component caching technique.
    private RectTransform _rectTransform;
    /// <summary>
    /// RequireComponent makes Unity add a RectTransform, so this lookup is not expected to return
    /// null.
    /// </summary>
    public RectTransform MarkerGroupRect
    {
        get
        {
            // If there is no RectTransform yet, try to get one.
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }
}
