/*
 * Controls an enemy that, while its target is within maxRange, aims a spawn point at it, spawns a
 * bullet object and raycasts along the aim so that a hit on a "Player"-tagged collider lowers the
 * player's health, with the shot and the gun sound on separate timers. Update starts the behaviour
 * once per engagement through StartAnimation, which sets the Shoot flag and may roll a random
 * action. Reloading, Hide and Walk pause firing and call StartAnimation again after a delay, which
 * forms a loop through Invoke. Game over or leaving range stops firing and re-arms the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyFireGrounded1 : MonoBehaviour {

	public GameObject bullet;
	public Transform bulletSpawnLocation;
	public float fireRate = 5f;
	public float fireRateSound= 5f;
	public AudioClip gunSound;

	public float maxRange = 200f;
	public int damageValue;
	public Transform target;

	public float enemyHealth = 100f;
	public GameObject mainCanvas;
	public Slider Slider;

	public GameObject blast;

	public int animLength;

	public Transform detectionPt;

	public LayerMask ObstacleLayers;

	/// <summary>
	/// Starts as bit 9 alone (512); Start inverts it, so the shot raycast hits every layer except
	/// 9.
	/// </summary>
	public int layerMask = 1<<9;

	/// <summary>
	/// Lets Update call StartAnimation only once until StopAnimation or TriggerAnim sets it true
	/// again.
	/// </summary>
	bool triggerAnime = true;

	bool startFire;

	float nextFireTime;
	float nextFireTimeSound;

	AudioSource audioSource;
	Animator anime;
	bool raycasting = true;

	Vector3 playerPos;
	bool isInRange;
	bool dead=false;
	RaycastHit hit;
	int randomAnim;
	RaycastHit hit_Detection;
	bool hitting_Objects;
	[Range(1f,5f)]
	public float reloadingTime =2f;
	[Range(1f,5f)]
	public float hideTime =2f;
	[Range(1f,5f)]
	public float walkTime =2f;

	public Transform ragdollDummy;
	public Transform myParent;

	public bool reLoad=false;
	public bool hide=false;
	public bool walk=false;

	void Start ()
	{
		myParent = transform.parent;

		audioSource= GetComponent<AudioSource> ();
		anime = GetComponent<Animator> ();
		layerMask= ~layerMask;

	}


	void Update ()
	{
		if (GameManager.instance.gameOver) 
		{
			StopAnimation ();
			return;
		}
		if (!dead) {
			playerPos = target.position - transform.position;
			// sqrMagnitude is squared distance, so it is compared with maxRange squared: 200 means
			// 200 units.
			if (playerPos.sqrMagnitude < maxRange * maxRange) {
				isInRange = true;
			} else {
				isInRange = false;

			}

			if (!isInRange) 
			{
				StopAnimation ();
			}
			if (!isInRange || dead) {
				return;
			}

			// Keeps the enemy upright by dropping pitch and roll every frame.
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			if (startFire)
			{
				bulletSpawnLocation.LookAt (target);
			bullet.transform.LookAt (target);
			// Only the yaw is kept, so the bullet below spawns level.
			bulletSpawnLocation.eulerAngles = new Vector3 (0, bulletSpawnLocation.eulerAngles.y, 0);

			// The timer is set to now and then fireRate is added, so shots are fireRate apart.
			// With fireRate 5, a shot at t=10 sets 15 and the next fires after t=15.
			if (Time.time > nextFireTime) 
			{
				nextFireTime = Time.time;
				Instantiate (bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);
				// Re-aimed after spawning, so the damage ray points straight at the target, height
				// included.
				bulletSpawnLocation.transform.LookAt (target);
					// Damage comes from this ray, not from the spawned bullet, and the ray has no
					// length limit.
					if (Physics.Raycast(bulletSpawnLocation.position, bulletSpawnLocation.forward,out hit, Mathf.Infinity, layerMask))
					{
						if(hit.transform.CompareTag("Player")){
							print("ShootingNow");
							GameManager.instance.ReducePlayerHealth(damageValue,false);

						}
					}
				nextFireTime += fireRate;
			}
				// Same spacing as the shots, timed separately, so the sound may not line up with a
				// shot.
				if (Time.time > nextFireTimeSound) 
				{
					nextFireTimeSound = Time.time;
					if (audioSource) 
					{
						audioSource.PlayOneShot (gunSound);
					}
					nextFireTimeSound += fireRateSound;
				}
			}
			if (triggerAnime) {
				triggerAnime = false;
				StartAnimation ();
			}
		} else {

			// After death the sound fades by 0.1 per second, so a volume of 1 is silent after ten
			// seconds.
			audioSource.volume -= .1f * Time.deltaTime;
		}
	}

	void DetectingObjects()
	{
	}

	/// <summary>
	/// The slider updates on every hit, while the dead flag makes the death steps run only once.
	/// </summary>
	public void ReduceEnemy(float damage)
	{
		enemyHealth -= damage;
		Slider.value = enemyHealth;
		if (enemyHealth <= 0.0f && !dead) {
			

				dead = true;
			  
				if (anime) {
					anime.SetTrigger ("Dead");
				}
				if (GetComponent<CapsuleCollider> ()) {
					GetComponent<CapsuleCollider> ().enabled = false;
				}
				transform.GetChild (0).gameObject.SetActive (false);
				Transform ragDoll = Instantiate (ragdollDummy, transform.position, transform.rotation);
				Destroy (ragDoll.gameObject, 5);

				if (anime) {
					// Deactivation is scheduled only when an Animator exists.
					Invoke ("DisableComplete", 6);
				}
				if (blast) {
					GameObject explosion= Instantiate (blast, transform.position, transform.rotation);
				Destroy (explosion, 1);
				}
				if (GangsterInOpenWorld.instance) {
					GangsterInOpenWorld.instance.killingGangsterOpenWorld ();
				}

		}
	}

	void DisableComplete()
	{
		gameObject.SetActive (false);
	}

	void StartAnimation()
	{
		startFire = true;
		if (anime)
        {
			if (anime.GetBool ("Reload")) {
				anime.SetBool ("Reload", false);
			}
			if (anime.GetBool ("Hide")) {
				anime.SetBool ("Hide", false);
			}
			if (anime.GetBool ("Walk")) {
				anime.SetBool ("Walk", false);
			}
			if (anime.GetBool ("Look")) {
				anime.SetBool ("Look", false);

			}

			anime.SetBool ("Shoot", true);
			if (reLoad || hide || walk) {
				// The upper bound is exclusive: animLength 3 gives 0, 1 or 2. Values of 3 or more
				// schedule nothing, so shooting goes on until range is lost. With no action
				// enabled, randomAnim keeps its old value.
				randomAnim = Random.Range (0, animLength);
			}
		}

		if (reLoad &&randomAnim == 0) {
			Invoke ("Reloading", reloadingTime);
		} else{
			// The roll hit a disabled action, so roll again. This repeats until an enabled action
			// or an unhandled value comes up, and the new roll alone schedules it.
			if (randomAnim == 0 && !reLoad && anime && (hide || walk)) {
				StartAnimation();
				return;
			}
		}
		if (hide && randomAnim == 1) {
			Invoke ("Hide", hideTime);
		}else{
			if (randomAnim == 1 && !hide && anime && (reLoad || walk)) {
				StartAnimation ();
				return;
			}
		}
		if (walk && randomAnim == 2) {
			// If the ray hits nothing within 1000 units, nothing is scheduled; a "Seat" hit leads
			// to StopAnimation1 instead of Walk.
			if (Physics.Raycast (detectionPt.position, detectionPt.forward, out hit_Detection, 1000)) {
				if (hit_Detection.collider.tag == "Seat") {
					Invoke ("StopAnimation1", 2f);
				} else {
					Invoke ("Walk", walkTime);
				}
			}
		} else {
			if (randomAnim == 2 && !walk && anime && (reLoad || hide)) {
				StartAnimation ();
			}
		}



	}
		
	void StopAnimation()
	{
		startFire = false;
		if (anime)
		{
			anime.SetBool ("Shoot", false);
		}
		triggerAnime = true;


	}
	/// <summary>
	/// Sets Look and re-arms the trigger after 2 seconds, so Update restarts the shooting cycle
	/// while the target is still in range.
	/// </summary>
	void StopAnimation1()
	{
		startFire = false;
		if (anime)
		{
			anime.SetBool ("Look", true);
		}
		Invoke ("TriggerAnim", 2f);
	}
		void TriggerAnim()
	{
		triggerAnime = true;
	}
	/// <summary>
	/// Reloading, Hide and Walk each stop firing and set their flag, then StartAnimation clears
	/// that flag and rolls the next action.
	/// </summary>
	void Reloading()
	{
		startFire = false;
		if (anime) {
			anime.SetBool ("Reload", true);

		}
		Invoke("StartAnimation",2f);
	}
	void Hide()
	{
		startFire = false;
		if (anime) {
			anime.SetBool ("Hide", true);

		}
		Invoke("StartAnimation",2.5f);
	}
	void Walk()
	{
		startFire = false;
		if (anime) {
			anime.SetBool ("Walk", true);

		}
		Invoke("StartAnimation",2f);
	}
}
