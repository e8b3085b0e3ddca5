/*
 * Subtracts damage until health reaches zero or below, then logs once and deactivates the object;
 * later hits are ignored.
 */
using UnityEngine;

public class SpookyRunner : MonoBehaviour
{
    public float health = 100f;
    bool dead;

    public void ReduceEnemyHealth(float damage)
    {
        if (dead)
            return;
        health -= damage;
        if (health > 0f)
            return;
        dead = true;
        Debug.Log(name + " died");
        gameObject.SetActive(false);
    }
}
