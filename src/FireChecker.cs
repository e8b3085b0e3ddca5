using UnityEngine;

// Marks a helicopter that carries guns.
public class FireChecker : MonoBehaviour
{
}
