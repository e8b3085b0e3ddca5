/*
 * Holds only a waypoint's links and flags; previousNode and nextNode chain the nodes, and no code
 * here acts on them.
 */
using UnityEngine;

// A waypoint of a VehiclePath.
public class Node : MonoBehaviour
{
    public enum Mode { Loop, Once }

    public Mode mode;
    public bool firistNode;
    public bool lastNode;
    public Color nodeColor;
    public string parentPath;
    public Transform previousNode;
    public Transform nextNode;
}
