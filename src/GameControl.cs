/*
 * Any code can set the static jump flag, and the next Update uses it once to push the active
 * player upward and fire its Jump animation.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static GameControl manager;
    public static bool jump;
    public GameObject heliShootingBtn;
    public float jumpForce = 5f;

    void Awake()
    {
        manager = this;
    }

    void Update()
    {
        if (!jump)
            return;
        // Cleared first so that one request gives exactly one jump; the player needs a Rigidbody
        // and an Animator.
        jump = false;
        GameObject player = GameManager.instance.activePlayer;
        player.GetComponent<Rigidbody>().AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        player.GetComponent<Animator>().SetTrigger("Jump");
    }
}
