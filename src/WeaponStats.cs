/*
 * Per-weapon inspector data: flash object, shot clip, fire rate and sound rate.
 */
using UnityEngine;

public class WeaponStats : MonoBehaviour
{
    public GameObject bzookaFlesh;
    public AudioClip bulletSFX;
    public float fireRate = 0.2f;
    public float soundRate = 0.2f;
}
