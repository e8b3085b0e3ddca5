/*
 * Once isTarget is set, turns the robot on the horizontal plane toward playerTarget and deals
 * damage to the player every fireRate seconds until its EnemyFireGroundedRobot is dead.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyRobotShooter : MonoBehaviour
{
    public Transform playerTarget;
    public bool isTarget;
    public NavMeshAgent agent;
    public EnemyRobotMovement eRM;
    public float fireRate = 1f;
    public float damage = 5f;

    EnemyFireGroundedRobot robot;
    float nextShotTime;

    void Awake()
    {
        // Needs an EnemyFireGroundedRobot on the same object, whose dead flag Update reads each
        // frame.
        robot = GetComponent<EnemyFireGroundedRobot>();
    }

    void Update()
    {
        // Once hit, the robot turns to the player and shoots back every fireRate seconds.
        if (!isTarget || !playerTarget || robot.dead)
            return;
        transform.LookAt(new Vector3(playerTarget.position.x, transform.position.y, playerTarget.position.z));
        if (Time.time < nextShotTime)
            return;
        // With fireRate 1 and a shot at t = 3.2, the next shot can come at t = 4.2.
        nextShotTime = Time.time + fireRate;
        eRM.animator.SetBool("Shoot", true);
        GameManager.instance.ReducePlayerHealth(damage, false);
    }
}
