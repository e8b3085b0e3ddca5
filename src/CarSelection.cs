using UnityEngine;

public class CarSelection : MonoBehaviour
{
    // Which player is used: 0 or 1.
    public static int Counter;
}
