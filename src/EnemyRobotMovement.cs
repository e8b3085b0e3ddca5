using UnityEngine;

// The robot's movement part; EnemyFireGroundedRobot stops it and plays its death on this animator.
public class EnemyRobotMovement : MonoBehaviour
{
    public Animator animator;
}
