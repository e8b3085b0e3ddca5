using UnityEngine;

public class CiviliansAI : MonoBehaviour
{
    public float health = 100f;
    public int cashAmount = 100;
    bool dead;

    public void GetDamage(float damage)
    {
        if (dead)
            return;
        health -= damage;
        if (health > 0f)
            return;
        // A dead civilian drops cash where it stood and pays the player.
        dead = true;
        GameManager.instance.activePlayer.GetComponent<PlayerController>().InstantiateCash(transform);
        UIManager.instance.AddCivilianKillCash(cashAmount);
        gameObject.SetActive(false);
    }
}
