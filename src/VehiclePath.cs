/*
 * Treats each child transform as a numbered waypoint of one path. In the editor, gizmo drawing
 * gives every child a Node and renames it to its 1-based order. It also flags the first and last
 * child, links each to its neighbours by those names, and draws the connecting lines. At startup,
 * every node copies the first child's mode.
 */
using UnityEngine;

public class VehiclePath : MonoBehaviour
{
    Node nodeComponent;
    Transform firstNode;
    public Color pathColor = new Color(1f, 0.5f, 0f);

    // Use this for initialization
    void Start()
    {
        int i = 0;
        foreach (Transform child in this.transform)
        {
            if (i == 0)
            {
                firstNode = child;
                i++;
            }
        
            // This also runs for the first child, which copies its own mode; with no children the
            // loop body never runs.
            child.GetComponent<Node>().mode = firstNode.GetComponent<Node>().mode;
        }
    }

    void OnDrawGizmos()
    {
        int i = 1;
        Gizmos.color = pathColor;
        foreach (Transform child in this.transform)
        {
            this.nodeComponent = child.GetComponent<Node>();
            if (!nodeComponent)
            {
                nodeComponent = child.gameObject.AddComponent<Node>();
                nodeComponent.nodeColor = pathColor;
                nodeComponent.parentPath = this.name;
            }
            else
            {
                nodeComponent.nodeColor = pathColor;
                nodeComponent.parentPath = this.name;
            }
            // With a single child, i is 1 here, so that child is flagged first and not last.
            if (i == 1)
            {
                nodeComponent.firistNode = true;
                nodeComponent.lastNode = false;
            }
            else
            {
                if (i == this.transform.childCount)
                {
                    nodeComponent.firistNode = false;
                    nodeComponent.lastNode = true;
                }
                else
                {
                    nodeComponent.firistNode = false;
                    nodeComponent.lastNode = false;
                }
            }


            if (child.name != i.ToString())
            {
                child.name = i.ToString();
            }
            i++;

            // After the increment, i is one past this child's index: for the third child i is 4,
            // so the next node is found by name "4" and the previous by "2".
            Transform nextNode = this.transform.Find(i.ToString());
            Transform previousNode = this.transform.Find((i - 2).ToString());

            if (previousNode)
            {
                // capture previous component
                nodeComponent.previousNode = previousNode;
            }

            if (nextNode)
            {
                Gizmos.DrawLine(child.position, nextNode.position);

                // capture next Component
                nodeComponent.nextNode = nextNode;
            }
        }
    }
}
