/*
 * Groups the on-foot and helicopter control panels in one serializable field for the Inspector.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    [System.Serializable]
    public class Panels
    {
        public GameObject playerControl;
        public GameObject heliControl;
    }

    public Panels panels = new Panels();
}
