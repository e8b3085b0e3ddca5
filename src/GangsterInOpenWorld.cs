/*
 * Counts kills reported through the static instance set in Awake. On the second kill it schedules
 * Generate for 30 seconds later, which spawns both gangsters at their positions and resets the
 * count.
 */
using UnityEngine;

public class GangsterInOpenWorld : MonoBehaviour
{
    public static GangsterInOpenWorld instance;
    public GameObject gangstar1;
    public GameObject gangstar2;
    public Transform postion1;
    public Transform postion2;
    int count = 0;

    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void killingGangsterOpenWorld()
    {
        count++;
        if (count==2)
        {
            Invoke("Generate", 30);
        }
    }

    public void Generate()
    {
        Instantiate(gangstar1,postion1.position,Quaternion.identity);
        Instantiate(gangstar2, postion2.position, Quaternion.identity);
        // The count is reset here, not when the respawn is scheduled, so kills made during the
        // 30-second wait are discarded.
        count = 0;
    }
}
