/*
 * Spins the object about its local Y axis at speed degrees per second, two turns a second at 720.
 */
using UnityEngine;

public class HeliCopterRotator : MonoBehaviour
{
    public float speed = 720f;

    void Update()
    {
        transform.rotation *= Quaternion.Euler(0, speed * Time.deltaTime, 0);
    }
}
