/*
 * Watches the active player's distance each frame and, when it is close enough, detonates once.
 * Detonation spawns the blast effect, makes the vehicle and the trap's child bodies non-kinematic,
 * pushes them and the player with explosion impulses, blackens their renderers, plays "die" on the
 * soldier, and schedules removal. The dead flag and the BoxCollider's enabled state together gate
 * detonation. DisableTNT runs a similar sequence on demand, without pushing or blackening the
 * player. Target lazily caches the player's transform from GameManager.
 */
using UnityEngine;

/// <summary>
/// Explodes once the active player comes within range: it throws the player, the vehicle and its
/// own child bodies, blackens them, plays the soldier's death animation, and then destroys itself
/// after a delay.
/// </summary>
public class ExplosiveTrap : MonoBehaviour
{
    public GameObject humVee;
    public GameObject enemySoldier;
    /// <summary>
    /// Compared against a squared distance, so it is in squared units: 25 gives a trigger radius of
    /// 5.
    /// </summary>
    public float maxRange;
    public GameObject blast;
    public float powerOfExplosion;
    public float explotionRadius;
    public float forceUpLiftValue;

    private AudioSource audioSource;
    private Vector3 playerPos;
    private bool isInRange;
    private bool dead;
    private bool noTnt;
    private Transform target;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Returns early every frame until GameManager has an active player.
        if (!Target())
        {
            return;
        }

        playerPos = target.position - transform.position;
        // Squared length avoids a square root; an offset of (3, 0, 4) gives 25, which is in range
        // only when maxRange exceeds 25.
        if (playerPos.sqrMagnitude < maxRange)
        {
            isInRange = true;
        }
        else
        {
            isInRange = false;
        }

        if (!isInRange)
        {
            return;
        }

        //blast
        if (!dead && GetComponent<BoxCollider>().enabled)
        {
            dead = true;
            GetComponent<BoxCollider>().enabled = false;
            var explosion = Instantiate(blast, transform.position, target.rotation);
            // Kinematic bodies ignore forces, so this must come before the impulse below.
            humVee.GetComponent<Rigidbody>().isKinematic = false;

            // A larger mass shrinks the velocity change from the impulse, since an impulse changes
            // velocity by force divided by mass.
            target.GetComponent<Rigidbody>().mass = 500f;
            // The random offset within a unit sphere varies the push direction on each detonation.
            target.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
            // The vehicle gets 0.002 of the power, so a power of 1000 becomes 2.
            humVee.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion * 0.002f, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);

            enemySoldier.GetComponent<Animator>().Play("die");
            foreach (Rigidbody rb in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                rb.isKinematic = false;
                // Each child body is pushed from a point near its own position.
                rb.AddExplosionForce(powerOfExplosion, rb.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
                if (rb.GetComponent<Renderer>() != null)
                {
                    // Reading material gives this renderer its own instance, so other objects
                    // sharing the material keep their color.
                    rb.GetComponent<Renderer>().material.color = Color.black;
                }
            }

            foreach (Renderer render in enemySoldier.GetComponentsInChildren<Renderer>())
            {
                render.material.color = Color.black;
            }

            foreach (Renderer render in target.GetComponentsInChildren<Renderer>())
            {
                render.material.color = Color.black;
            }

            foreach (Renderer render in humVee.GetComponentsInChildren<Renderer>())
            {
                // Vehicle renderers can carry several materials, and each one is blackened.
                for (int i = 0; i < render.materials.Length; i++)
                {
                    render.materials[i].color = Color.black;
                }
            }

            // The effect goes after 2 seconds and the trap after 4, leaving the debris visible
            // briefly.
            Destroy(explosion, 2);
            Destroy(gameObject, 4);
        }
    }

    /// <summary>
    /// Mutes the player's audio and spawns a blast at the player, applying no forces.
    /// </summary>
    public void BlastPlayer()
    {
        // This silences the target's own audio.
        Target().GetComponent<AudioSource>().enabled = false;
        var explosion = Instantiate(blast, target.position, target.rotation);
        Destroy(explosion, 2);
    }

    public void DisableTNT()
    {
        dead = true;
        GetComponent<BoxCollider>().enabled = false;
        var explosion = Instantiate(blast, transform.position, Target().rotation);

        foreach (Rigidbody rb in gameObject.GetComponentsInChildren<Rigidbody>())
        {
            rb.isKinematic = false;
            rb.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
            rb.tag = "Done";

            if (rb.GetComponent<Renderer>() != null)
            {
                rb.GetComponent<Renderer>().material.color = Color.black;
            }
        }

        humVee.GetComponent<Rigidbody>().isKinematic = false;
        humVee.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion * 0.002f, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
        enemySoldier.GetComponent<Animator>().Play("die");

        foreach (Renderer render in enemySoldier.GetComponentsInChildren<Renderer>())
        {
            render.material.color = Color.black;
        }

        foreach (Renderer render in humVee.GetComponentsInChildren<Renderer>())
        {
            for (int i = 0; i < render.materials.Length; i++)
            {
                render.materials[i].color = Color.black;
            }
        }

        Destroy(explosion, 2);
        Destroy(gameObject, 4);
        // Fires after 3 seconds, before the 4-second destroy removes this object and would cancel
        // the call.
        Invoke("objectiveUpdateCall", 3f);
    }

    // The target is the active player, once there is one.
    Transform Target()
    {
        if (!target && GameManager.instance && GameManager.instance.activePlayer)
            target = GameManager.instance.activePlayer.transform;
        return target;
    }

    void objectiveUpdateCall()
    {
        Debug.Log("here");
    }

    /// <summary>
    /// Shows the mesh and enables the collider that Update requires before it can detonate.
    /// </summary>
    public void EnableTNT()
    {
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<BoxCollider>().enabled = true;
        noTnt = false;
    }
}
