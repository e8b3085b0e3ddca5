/*
 * A component holding only an isActive flag, which is true by default.
 */
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}
