/*
 * Tracks a robot enemy's health alongside the EnemyRobotShooter that handles its targeting. A hit
 * while no target is set points that shooter at the active player's targetHitPoint; later hits
 * widen the SphereCollider to radius 100. At zero health it stops the shooter's animator and
 * agent, counts the kill, and drops the body under physics before destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyFireGroundedRobot : MonoBehaviour {

	public float enemyHealth = 100f;
	[HideInInspector]
	public Animator anim;

	public GameObject mainCanvas ;
	public Slider healthSlider;
	public GameObject blast;

	AudioSource audioSource;
	public bool dead =false;

	public int destroyPoints;
	Rigidbody rb;
	EnemyRobotShooter eRS;

    public Transform ragdollDummy;

	public SkinnedMeshRenderer [] meshToDisable;

	public GameObject parachute;
	public bool parachuteDrop;
	public bool lockToY = true;
	bool triggerAnime = true;

	/// <summary>
	/// These components are fetched here, before Start, because ReduceEnemyHealth relies on eRS and
	/// rb.
	/// </summary>
	void OnEnable()
	{
		eRS = GetComponent<EnemyRobotShooter> ();
		audioSource= GetComponent<AudioSource> ();
		rb = GetComponent<Rigidbody> ();
	}


	void Start ()
	{
		anim = GetComponent<Animator> ();
	}


	public void ReduceEnemyHealth(float damage)
	{
		if (!dead) {

			if (eRS.playerTarget == null) {
				eRS.isTarget = true;
				eRS.playerTarget = GameManager.instance.activePlayer.GetComponent<PlayerController> ().targetHitPoint;
			} else {
				gameObject.GetComponent<SphereCollider> ().radius = 100;
			}
			enemyHealth -= damage;
			healthSlider.value = enemyHealth;
			if (enemyHealth <= 0.0f) {

				dead = true;

				mainCanvas.SetActive (false);
			eRS.eRM.animator.SetBool ("Shoot", false);
			eRS.eRM.animator.SetTrigger ("Dead");
			eRS.eRM.enabled = false;
			eRS.agent.enabled = false;

				enabled = false;
			if (parachuteDrop) {
				// A parachute drop raises the award to 3500.
				destroyPoints = 3500;
			}

				if (GameManager.instance.robraryTemp) {
					
					GameManager.instance.killingGangstarCount2 ();
				} else {
					GameManager.instance.killingGangstarCount ();
				}
				transform.SetParent (null);
				// The object is detached and made non-kinematic so the body falls freely until
				// DisableComplete runs three seconds later.
				rb.isKinematic = false;
				if (anim) {
					Invoke ("DisableComplete", 3f);
				}

			}
		}

	}
	void DisableComplete()
	{
		Object.Destroy (gameObject);
	}

	void Disable()
	{
		gameObject.GetComponent<SphereCollider> ().enabled = false;
		Destroy (gameObject, 1);
	}
}
