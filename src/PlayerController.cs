/*
 * Drives the player's combat and movement-mode input each frame: melee strikes, jumps, entering
 * jetpack flight, toggling shooting mode, cycling weapons and holding fire. CheckActionInput reads
 * virtual buttons, sets animator triggers and layer weights, and hands off to helpers. Fire
 * handling splits into hitscan raycasts for weapon ids 0–4 and a delayed missile plus raycast for
 * id 5. Shared flags such as actionInProcess, bodyEffect and firing link Update to LateUpdate,
 * which bends the upper-body bone toward the aim. The flying helpers set flags on
 * PlayerFlyControlScriptX.instance and swap the enabled camera script on
 * GameManager.instance.CamersScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Awake stores each instance in the static field, so PlayerFlyControlScriptX can call
/// hideFlyingControl and read isManFLy; if several exist, the last one to wake is the one used.
/// </summary>
public class PlayerController : MonoBehaviour
{
    //playerController
    public static PlayerController instance;
    /// <summary>
    /// Replaced in Start by this object's Animator. Layer 1 holds the melee states checked before
    /// triggering, and layer 2 is the shooting layer whose weight is switched between 0 and 1.
    /// </summary>
    public Animator anim;
    public PlayerCamera playerCam;
    public GameObject shootingControls;
    public GameObject btnkick, btnPunch, btnJumpRole, btnHostler, btnFlyup, btnFlyDown, btnFlyControl;

    public GameObject jetPack;

    public Vector3 uperArmRotation;
    /// <summary>
    /// Written to playerUperBody in LateUpdate; components the current mode does not replace carry
    /// over from the previous frame.
    /// </summary>
    public Vector3 uperBodyRotation;

    public Transform playerUperArm;
    public Transform playerUperBody;
    /// <summary>
    /// Helper transform: TouchSwipes writes its x Euler angle from orbitY, and LateUpdate copies
    /// its y angle onto the upper body.
    /// </summary>
    public Transform dummyUperRotation;
    public Transform mainCharacter;
    public Transform flyingTargetCam;

    public Transform activeWeapon;
    public Transform[] weaponsList;

    /// <summary>
    /// Used directly as the weaponsList index, so weaponsList needs an entry at every id that can
    /// be selected. Ids 0–4 fire hitscan bullets, 4 also drives the MiniGunFire animation, and 5
    /// fires the bazooka missile.
    /// </summary>
    public int weaponCounter = 0;
    /// <summary>
    /// Shared by the hitscan and missile paths, so switching weapons keeps any wait left over from
    /// the last shot.
    /// </summary>
    public float nextFireTime = 0;
    public float nextSoundTime = 0;
    private float tempX;
    private float tempY;
    private float orbitX;
    /// <summary>
    /// Starts at 0, but the first TouchSwipes call clamps it up to minOrbitY.
    /// </summary>
    private float orbitY;
    /// <summary>
    /// Gates the LateUpdate upper-body override; cleared when any action starts, set again by
    /// ResetLayerWeight or when the movement joystick is centred in shoot mode.
    /// </summary>
    private bool bodyEffect = false;
    public float fireRate = 0.2f;
    public float soundRate = 0.2f;
    public float bulletDamage = 5f;
    public bool firing = false;
    public bool rotateUpperBody = false;
    public bool shootModeStatus = false;
    /// <summary>
    /// While true, shoot-mode aiming in CheckActionInput is skipped; set by actions and by leaving
    /// shoot mode, cleared by ResetLayerWeight or by entering shoot mode.
    /// </summary>
    public bool actionInProcess = false;
    public float minOrbitY = 20.0f;
    public float maxOrbitY = 80.0f;
    public AudioClip bulletsClip;
    public ParticleSystem muzzleParticle;
    public ParticleSystem bulletShellsParticle;

    public ParticleSystem ps_Wood,ps_Dirt, ps_Metal, ps_Concrete;
    public Transform targetHitPoint;


    //smoothing
    public float lerpSmoothing = 0.2f;
    public float touchSmoothing = 0.02f;

    public AudioSource myAudio;
    public GameObject punchCollider, kickCollider;

    public GameObject mobilePhone;
    public GameObject cashCivilian;
    public GameObject camShoulder;

    public bool enableShooting = true;
    /// <summary>
    /// Holds only the latest missile; flashOff destroys whatever this refers to when its wait ends.
    /// </summary>
    private GameObject spawnedMissile;
    public Transform missleSpawnPoint;
    public GameObject missile;
    public float missileSpeedAdjustment = 1f;
    /// <summary>
    /// True while the jetpack flight controls and fly camera are active; PlayerFlyControlScriptX
    /// clears it on collision.
    /// </summary>
    public bool isManFLy = false;
    public AudioClip meleeAttackSwap;
    int weaponListIndex = 0;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Overrides any Animator or AudioSource assigned in the inspector with the components on
        // this object.
        anim = GetComponent<Animator>();
        myAudio = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update()
    {
        // Only one action button is handled per frame, in the order punch, kick, roll jump, fly
        // mode, jump, shoot toggle, weapon switch; firing and aiming are checked afterwards
        // regardless.
        CheckActionInput();
    }

    /// <summary>
    /// Invoked by name after a punch (2 s) or kick (3 s); it switches both strike colliders off
    /// together.
    /// </summary>
    void DisableCollider()
    {
        kickCollider.SetActive(false);
        punchCollider.SetActive(false);
    }
    //function which manage input
    public void CheckActionInput()
    {
        //if punch button id press and animation is not play 
        if (CrossPlatformInputManager.GetButtonDown("Punch"))
        {
            // The layer 1 state check stops a press during CrossPunch from restarting it; the
            // punch collider goes on at once and off 2 s later.
            if (!anim.GetCurrentAnimatorStateInfo(1).IsName("CrossPunch"))
            {
                //this will stop shooting animation while playing action animatiom
                actionInProcess = true;
                bodyEffect = false;
                // In shoot mode this drops the shooting layer for 1 s until ResetLayerWeight
                // restores it; outside shoot mode nothing is scheduled, and actionInProcess stays
                // true until shoot mode is entered.
                CheckIsShooting(1f);
                //this will activate punch collider
                Invoke("DisableCollider", 2f);
                punchCollider.SetActive(true);
                anim.SetTrigger("Punch");
            }
        }
        //if kick button id press and animation is not play 
        else if (CrossPlatformInputManager.GetButtonDown("Kick"))
        {
            if (!anim.GetCurrentAnimatorStateInfo(1).IsName("Mma Kick"))
            {
                //this will stop shooting animation while playing action animation
                actionInProcess = true;
                bodyEffect = false;
                // The shooting layer comes back after 2 s, while the kick collider stays on for 3
                // s.
                CheckIsShooting(2f);
                //this will activate kick collider
                Invoke("DisableCollider", 3f);
                kickCollider.SetActive(true);
                anim.SetTrigger("Kick");
            }
        }
        //if rolljump id press and animation is not play 
        else if (CrossPlatformInputManager.GetButtonDown("RollJump"))
        {
            if (!anim.GetCurrentAnimatorStateInfo(1).IsName("RollJump"))
            {
                //this will stop shooting animation while playing action animation
                actionInProcess = true;
                bodyEffect = false;
                CheckIsShooting(2f);
                anim.SetTrigger("RollJump");
            }
        }
        else if (CrossPlatformInputManager.GetButtonDown("FlyControlMode"))
        {
            // Enters jetpack flight without any animator state check and without CheckIsShooting,
            // so no layer reset is scheduled.
            actionInProcess = true;
            bodyEffect = false;
            showFlyingControl();

        }
        else if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            //this will stop shooting animation while playing action animation
            actionInProcess = true;
            bodyEffect = false;
            CheckIsShooting(1f);
            // No animator trigger here; the jump is signalled only through the static
            // GameControl.jump flag.
            GameControl.jump = true;

        }
        //if shooting button is press
        else if (CrossPlatformInputManager.GetButtonDown("ShowShootingMode"))
        {
            anim.SetBool("Fire", false);
            // Fire is cleared before toggling. A layer 2 state named RifleIdle cannot also be
            // Rifle-Gunplay, so one of the two branches always matches and ShowShootingMode runs
            // on every press.
            if (!anim.GetCurrentAnimatorStateInfo(2).IsName("RifleIdle"))
            {
                actionInProcess = true;
                bodyEffect = false;
                ShowShootingMode();
            }
            else if (!anim.GetCurrentAnimatorStateInfo(2).IsName("Rifle-Gunplay"))
            {
                actionInProcess = true;
                bodyEffect = false;
                ShowShootingMode();
            }

        }
        else if (CrossPlatformInputManager.GetButtonDown("SwitchWeapon"))
        {
            SwitchWeapon();
            
            // Any weapon other than id 4 clears MiniGunFire so the minigun animation does not
            // carry over.
            if (weaponCounter != 4)
                anim.SetBool("MiniGunFire", false);
        }

        //if shooting modus is ON
        if (enableShooting)
        {
            // GetButton is true on every held frame, unlike the GetButtonDown checks above.
            if (CrossPlatformInputManager.GetButton("FireBullet"))
            {
                if (weaponCounter == 4)
                {
                    anim.SetBool("MiniGunFire", true);
                }
                else
                {
                    anim.SetBool("Fire", true);
                    anim.SetBool("MiniGunFire", false);
                }
                if (!firing)
                    firing = true;

                // Hitscan weapons: particles restart and a ray is cast at most once per fireRate
                // interval, while the sound runs on its own soundRate clock.
                if (weaponCounter == 0 || weaponCounter == 1 || weaponCounter == 2 || weaponCounter == 3 || weaponCounter == 4 )
                {
                    // nextFireTime is stored as the shot time plus fireRate, so shots land one
                    // fireRate apart: with fireRate 0.2, a shot at 1.0 lets the next one go after 1.2.
                    if (Time.time > nextFireTime)
                    {
                        nextFireTime = Time.time;
                        muzzleParticle.Play();
                        bulletShellsParticle.Play();
                        nextFireTime = nextFireTime + fireRate;
                        RaycastBullet();
                    }
                    //Shooting bullets sound
                    PlayBulletAudio();
                }

                // For the bazooka, nextFireTime advances when the coroutine starts, not when the
                // missile appears 0.3 s later.
                if (weaponCounter == 5 )
                {
                    if (Time.time > nextFireTime)
                    {
                        nextFireTime = Time.time;
                        StartCoroutine(bazookaMissileInstantiate());

                        
                  
                        nextFireTime = nextFireTime + fireRate;
                    }
                    
                }


           

            }
            else
            {
                //end shooting control
                if (anim.GetBool("Fire") || anim.GetBool("MiniGunFire"))
                {
                    // Both bools are cleared here, so this block runs once after release and later
                    // idle frames skip it.
                    anim.SetBool("Fire", false);
                    muzzleParticle.Stop();
                    bulletShellsParticle.Stop();
                    anim.SetBool("MiniGunFire", false);
                    if (firing)
                        firing = false;
                }
            }
        }
        else
        {
            // Forces the virtual FireBullet button into the released state on every frame that
            // shooting is disabled.
            CrossPlatformInputManager.SetButtonUp("FireBullet");
            muzzleParticle.Stop();
            bulletShellsParticle.Stop();
            anim.SetBool("MiniGunFire", false);
            if (firing)
                firing = false;
        }

        //if shoot mode gun play
        if (shootModeStatus && !actionInProcess)
        {
            //rotate body arm with ray cast
            TouchSwipes();
            // Any movement-joystick input hands the body back to the base animation by zeroing
            // layer 2 and stopping the LateUpdate override; a centred joystick restores both.
            if (CnInputManager.GetAxis("HorizontalJoystick") != 0 || CnInputManager.GetAxis("VerticalJoystick") != 0)
            {
                anim.SetLayerWeight(2, 0);
                bodyEffect = false;
            }
            else
            {
                anim.SetLayerWeight(2, 1);
                bodyEffect = true;
            }
        }

    }

    IEnumerator bazookaMissileInstantiate()
    {
        // Timeline per shot: 0.3 s after firing the missile spawns and the flash shows, 0.3 s
        // later the flash hides, and 1.0 s after that the missile is destroyed, 1.3 s after
        // spawning.
        yield return new WaitForSeconds(0.3f);
        spawnedMissile = Instantiate(missile, missleSpawnPoint.position, missleSpawnPoint.rotation);

        // The impulse runs along the missile's negative forward axis, scaled by
        // missileSpeedAdjustment.
        spawnedMissile.GetComponent<Rigidbody>().AddForce(spawnedMissile.transform.forward * -1 * missileSpeedAdjustment, ForceMode.Impulse);
        // The flash object comes from the active weapon's WeaponStats, so the active weapon must
        // carry that component.
        GameObject bzookaFlash = activeWeapon.GetComponent<WeaponStats>().bzookaFlesh;
        bzookaFlash.SetActive(true);
        StartCoroutine(flashOff(bzookaFlash));


        // Damage comes from a camera raycast at spawn time, not from the missile's own flight or
        // impact.
        RaycastBullet1();
        yield break;
    }

    IEnumerator flashOff(GameObject obj)
    {
        yield return new WaitForSeconds(0.3f);
        obj.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        // Destroys the missile held in the shared field at that moment, which is the newest one if
        // another was fired during the wait.
        Destroy(spawnedMissile);
        
        yield break;
    }



    //function which handle bullets sound according to set sound rate
    void PlayBulletAudio()
    {
        // The same cadence rule as firing applies: with soundRate 0.2, a clip at 1.0 allows the
        // next one after 1.2. It is called every frame while fire is held, whether or not a
        // shot went out.
        if (Time.time > nextSoundTime)
        {
            nextSoundTime = Time.time;
            myAudio.PlayOneShot(bulletsClip);
            nextSoundTime = nextSoundTime + soundRate;
        }
    }

    //fuction to play melee attack sound
    public void PlayMeleeAttackSound()
    {
        myAudio.PlayOneShot(meleeAttackSwap);
    }

    //function to detect bullet hits and hits related phenomenas
    void RaycastBullet()
    {
        // Draws only in the editor's Scene view; the actual test below casts an unlimited-length
        // ray from the camera.
        Debug.DrawRay(playerCam.transform.position, playerCam.transform.forward * 1000, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(playerCam.transform.position, playerCam.transform.forward, out hit))
        {
            try
            {
                //if hitted object is enemy then it take damage
                if (hit.collider.gameObject.layer == 10)
                {
                    // Layer 10 objects get a Blast component on their first hit and take a fixed
                    // 10 damage rather than bulletDamage.
                    if (hit.collider.GetComponent<Blast>() == null)
                        hit.collider.gameObject.AddComponent<Blast>();
                    hit.collider.GetComponent<Blast>().GetDamage(10f, hit.collider.gameObject);
                }

               // Layers 12–15 only spawn the matching impact particle prefab at the hit point,
               // using the prefab's own rotation rather than the surface normal.
               if(hit.collider.gameObject.layer == 12)
                {
                    Instantiate(ps_Dirt.gameObject, hit.point, ps_Dirt.transform.rotation);
                }
                if (hit.collider.gameObject.layer == 13)
                {
                    Instantiate(ps_Wood.gameObject, hit.point, ps_Wood.transform.rotation);
                }
                if (hit.collider.gameObject.layer == 14)
                {
                    Instantiate(ps_Metal.gameObject, hit.point, ps_Metal.transform.rotation);
                }
                if (hit.collider.gameObject.layer == 15)
                {
                    Instantiate(ps_Concrete.gameObject, hit.point, ps_Concrete.transform.rotation);
                }
                if (hit.collider.gameObject.layer == 16)
                {
                    // Layers 16 and 17 take bulletDamage; layers 19 and 23 take a fixed 10.
                    hit.collider.GetComponent<EnemyFireGroundedRobot>().ReduceEnemyHealth(bulletDamage);
                }
                if (hit.collider.gameObject.layer == 17)
                {
                    hit.collider.GetComponent<SpookyRunner>().ReduceEnemyHealth(bulletDamage);
                }

                if (hit.collider.gameObject.layer == 19)
                {
                    hit.collider.GetComponent<CiviliansAI>().GetDamage(10f);
                }
                if (hit.collider.gameObject.layer == 23)
                {
                    // A layer-23 object named collsion(clone) is skipped; any other needs a Blast2
                    // component.
                    if (hit.collider.gameObject.name != "collsion(clone)")
                        hit.collider.GetComponent<Blast2>().GetDamage(10f, hit.collider.gameObject);
                }

            }
            catch
            {
                // An exception from the hit handling, such as a missing expected component, is
                // logged with the object and layer instead of leaving CheckActionInput.
                Debug.LogErrorFormat("LogerrorObject:{0}：layer:{1}",hit.collider.transform.gameObject,hit.collider.gameObject.layer);
            }
        }
    }
    //function to detect missile damage hits
    void RaycastBullet1()
    {
        Debug.DrawRay(playerCam.transform.position, playerCam.transform.forward * 1000, Color.red);
        RaycastHit hit;
        // Unlike RaycastBullet, this has no try/catch, so a collider hit on layers 16, 17 or 19
        // must already carry the matching component; layer 10 gets a Blast added as there.
        if (Physics.Raycast(playerCam.transform.position, playerCam.transform.forward, out hit))
        {
            // Every handled layer takes 500 damage; other layers, including the surface layers
            // 12–15, get no effect.
            int layer = hit.collider.gameObject.layer;

            switch (layer)
            {
                case 16:
                    hit.collider.GetComponent<EnemyFireGroundedRobot>().ReduceEnemyHealth(500f);
                    break;

                case 17:
                    hit.collider.GetComponent<SpookyRunner>().ReduceEnemyHealth(500f);
                    break;

                case 10:
                    if (hit.collider.GetComponent<Blast>() == null)
                        hit.collider.gameObject.AddComponent<Blast>();
                    hit.collider.GetComponent<Blast>().GetDamage(500f, hit.collider.gameObject);
                    break;

                case 19:
                    hit.collider.GetComponent<CiviliansAI>().GetDamage(500f);
                    break;


                default:
                    break;

            }

        }
    }



    void LateUpdate()
    {
        // Runs after the Animator has posed the skeleton, so the bone rotation set here holds for
        // this frame.
        if (bodyEffect && firing)
        {
            // Example: with the camera pitched to 15°, rotateUpperBody puts 15 on x; otherwise z
            // becomes -15. Camera pitch reads 0–360, so -10° arrives as 350 and z becomes -350,
            // which matches +10.
            if (rotateUpperBody)
                uperBodyRotation = new Vector3(playerCam.transform.eulerAngles.x, dummyUperRotation.eulerAngles.y, uperBodyRotation.z);
            else
                uperBodyRotation = new Vector3(uperBodyRotation.x, dummyUperRotation.eulerAngles.y, -playerCam.transform.eulerAngles.x);
            playerUperBody.localEulerAngles = uperBodyRotation;
        }
    }

    //function triggered when player move body arm with joystick
    void TouchSwipes()
    {
        // Example: Camera Y at 1 with touchSmoothing 0.02 targets orbitY - 0.02, and lerpSmoothing
        // 0.2 at 60 fps gives t ≈ 0.0033, so orbitY moves only about 0.00007 that frame.
        float deltaX = CnInputManager.GetAxis("Camera X");
        float deltaY = CnInputManager.GetAxis("Camera Y");
        tempX = orbitX;
        tempX += deltaX * touchSmoothing;
        orbitX = Mathf.Lerp(orbitX, tempX, lerpSmoothing * Time.deltaTime);
        tempY = orbitY;
        tempY += deltaY * -1 * touchSmoothing;
        orbitY = Mathf.Lerp(orbitY, tempY, lerpSmoothing * Time.deltaTime);
        // Keeps the aim pitch within minOrbitY to maxOrbitY, 20–80 by default.
        orbitY = Mathf.Clamp(orbitY, minOrbitY, maxOrbitY);

        // Only x takes orbitY; y and z are copied back unchanged.
        dummyUperRotation.eulerAngles = new Vector3(orbitY, dummyUperRotation.eulerAngles.y, dummyUperRotation.eulerAngles.z);
    }

    //function which detect when collider enter on submerged

    void OnTriggerEnter(Collider other)
    {
        // Layer 4 is Unity's built-in Water layer; entering it starts swimming, and leaving it
        // clears only the Swimming bool.
        if (other.gameObject.layer == 4)
        {
            anim.SetBool("Swimming", true);
            anim.SetFloat("SwimAnimation", 2);

        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 4)
        {
            anim.SetBool("Swimming", false);
        }
    }

    //function which stop enter shooting mode when player in suspended  animation
    void CheckIsShooting(float delay)
    {
        // Only shoot mode needs the shooting layer suspended and restored; otherwise nothing is
        // scheduled.
        if (shootModeStatus)
        {
            anim.SetLayerWeight(2, 0);
            Invoke("ResetLayerWeight", delay);
        }
    }
    //this function reset locked shooting animation
    void ResetLayerWeight()
    {
        // Undoes CheckIsShooting after its delay and re-enables aiming and the body override.
        anim.SetLayerWeight(2, 1);
        actionInProcess = false;
        bodyEffect = true;
    }

    //handle reset of the camera
    void ResetCam()
    {
        playerCam.target = mainCharacter;
    }

    //functio to activate and deactivate shooting mode
    public void ShowShootingMode()
    {
        // Toggles on shootModeStatus. Entering shows the shooting controls, hides the melee and
        // fly buttons and, if the player was flying with the jetpack, returns to the ground
        // camera.
        if (!shootModeStatus)
        {
            print("if");
            //---------for gun----------
            shootModeStatus = true;
            shootingControls.SetActive(true);
            btnkick.SetActive(false);
            btnPunch.SetActive(false);
            btnJumpRole.SetActive(false);
            btnFlyControl.SetActive(false);

            anim.SetLayerWeight(2, 1);
            anim.SetBool("ShootingMode", true);
            if (jetPack.activeSelf)
            {
                if (isManFLy)
                {
                    GameManager.instance.CamersScript.GetComponent<PlayerCamera>().enabled = true;
                    GameManager.instance.CamersScript.GetComponent<FlyCameraSmoothFollow>().enabled = false;

                    btnFlyup.SetActive(false);
                    btnFlyDown.SetActive(false);

                    isManFLy = false;
                }
            }
            // Clears any earlier action so aiming works immediately, then shows the weapon
            // selected by weaponCounter.
            actionInProcess = false;
            ActivateWeapon(true);
        }
        else
        {
                // Leaving while the jetpack is on returns to flight controls if not already
                // flying; without the jetpack, the melee layout comes back.
                if (jetPack.activeSelf)

                {
                if (isManFLy == false)
                {
                    GameManager.instance.CamersScript.GetComponent<PlayerCamera>().enabled = false;
                    GameManager.instance.CamersScript.GetComponent<FlyCameraSmoothFollow>().enabled = true;

                    btnFlyup.SetActive(true);
                    btnFlyDown.SetActive(true);

                    shootingControls.SetActive(false);
                    btnkick.SetActive(false);
                    btnPunch.SetActive(false);
                    btnJumpRole.SetActive(false);
                    btnFlyControl.SetActive(false);
                    isManFLy = true;
                }
            }

            else
            {
                shootingControls.SetActive(false);
                btnkick.SetActive(true);
                btnPunch.SetActive(true);
                btnJumpRole.SetActive(true);
                // GetInt returns 0 for a missing key, so the fly button stays hidden until that
                // key is stored as 1.
                if (PlayerPrefs.GetInt("JetPackPick1") == 1)
                {
                    btnFlyControl.SetActive(true);
                }
            }
            // Common exit path: the shooting layer is zeroed and actionInProcess stays true until
            // shoot mode is entered again. ActivateWeapon(false) needs activeWeapon to be set.
            shootModeStatus = false;
            anim.SetBool("ShootingMode", false);
            anim.SetLayerWeight(2, 0);
            actionInProcess = true;
            ActivateWeapon(false);

        }

    }
    public void showFlyingControl()
    {
        // Setting submerged makes PlayerFlyControlScriptX.FixedUpdate switch to flying; from the
        // ground that first step lifts the player by 0.2 and then 1.0 units and turns gravity off.
        PlayerFlyControlScriptX.instance.m_IsGrounded = false;
        PlayerFlyControlScriptX.instance.submerged = true;

        //change cam setting
        GameManager.instance.CamersScript.GetComponent<PlayerCamera>().enabled = false;
        GameManager.instance.CamersScript.GetComponent<FlyCameraSmoothFollow>().enabled = true;

        //active jetpack model
        jetPack.SetActive(true);
        //switch buttons
        btnkick.SetActive(false);
        btnPunch.SetActive(false);
        btnJumpRole.SetActive(false);

        btnFlyup.SetActive(true);
        btnFlyDown.SetActive(true);

        btnFlyControl.SetActive(false);

        isManFLy = true;

    }
    public void hideFlyingControl()
    {
        // Clears every flight flag so the fly script stops rising or sinking and can fall back to
        // ground mode.
        PlayerFlyControlScriptX.instance.m_IsGrounded = true;
        PlayerFlyControlScriptX.instance.submerged = false;
        PlayerFlyControlScriptX.instance.isDownDumy = false;
        PlayerFlyControlScriptX.instance.isFlyDumy = false;

        //change cam setting
        GameManager.instance.CamersScript.GetComponent<PlayerCamera>().enabled = true;
        GameManager.instance.CamersScript.GetComponent<FlyCameraSmoothFollow>().enabled = false;

        // The jetPackOff bool is set before the delayed deactivation and cleared afterwards, so
        // the next activation starts without it.
        jetPack.GetComponent<Animator>().SetBool("jetPackOff", true);
        //switch buttons
        btnkick.SetActive(true);
        btnPunch.SetActive(true);
        btnJumpRole.SetActive(true);
        btnHostler.SetActive(true);

        btnFlyup.SetActive(false);
        btnFlyDown.SetActive(false);

        btnFlyControl.SetActive(true);

        StartCoroutine("jetpackOffWait");


    }
    IEnumerator jetpackOffWait()
    {
        yield return new WaitForSeconds(0.1f);
        jetPack.SetActive(false);
        jetPack.GetComponent<Animator>().SetBool("jetPackOff", false);

        yield break;
    }


    //function to swtich / provide weapons
    public void SwitchWeapon()
    {
        // weaponListIndex indexes the DataHolderScript weapon list from 1 onward. Running past the end
        // picks weapon 0, not list[0]. Example: with {0,2,5}, presses give 2, 5, 0, 2…
        weaponListIndex++;
        // Looks up DataHolderScript on every press; its weaonHolder list decides which weapon ids
        // the player can cycle through.
        List<int> weaponList = FindObjectOfType<DataHolderScript>().weaonHolder;
        if(weaponListIndex < weaponList.Count)
        {
            weaponCounter = weaponList[weaponListIndex];
        }
        else
        {
            weaponCounter = 0;
            weaponListIndex = 0;
        }
        

        // Ids 0–4 load their particles, sound and rates through ActivateWeapon, while id 5 copies
        // only its fire rate.
        if (weaponCounter == 0 || weaponCounter == 1 || weaponCounter == 2 || weaponCounter == 3 || weaponCounter == 4 )
            ActivateWeapon(true);

        if( weaponCounter == 5)
        {
            bazookaWeapon(true);
        }
    }

    //cash instance 
    public void InstantiateCash(Transform civilianPos)
    {
        // Spawns the cash object at the given civilian's position and rotation.
        Instantiate(cashCivilian, civilianPos.position, civilianPos.rotation);
    }

    //function to activate weapons
    public void ActivateWeapon(bool show)
    {
        if (show)
        {
            // Hides the previous weapon first, so only one weapon object is active at a time.
            if (activeWeapon != null)
                activeWeapon.gameObject.SetActive(false);
            activeWeapon = weaponsList[weaponCounter];
            activeWeapon.gameObject.SetActive(true);
            // Each weapon must have its shell particles as child 0, its muzzle particle as child 1
            // and a WeaponStats component.
            bulletShellsParticle = activeWeapon.GetChild(0).GetComponent<ParticleSystem>();
            muzzleParticle = activeWeapon.GetChild(1).GetComponent<ParticleSystem>();
            bulletsClip = activeWeapon.GetComponent<WeaponStats>().bulletSFX;
            fireRate = activeWeapon.GetComponent<WeaponStats>().fireRate;
            soundRate = activeWeapon.GetComponent<WeaponStats>().soundRate;

        }
        else
        {
            activeWeapon.gameObject.SetActive(false);
        }

    }

    public void bazookaWeapon(bool show)
    {
        if (show)
        {
            if (activeWeapon != null)
                activeWeapon.gameObject.SetActive(false);
            activeWeapon = weaponsList[weaponCounter];
            activeWeapon.gameObject.SetActive(true);
         
            // Only fireRate changes; the particle and sound references stay those of the
            // previously activated weapon.
            fireRate = activeWeapon.GetComponent<WeaponStats>().fireRate;
          
        }
        else
        {
            activeWeapon.gameObject.SetActive(false);
        }
    }

    public void StopGatling()
    {
        // Particle references are null-checked here, unlike the other stop paths.
        anim.SetBool("MiniGunFire", false);
        if (muzzleParticle != null)
        {
            Debug.Log("this.muzzleParticle != null");
            muzzleParticle.Stop();
        }
        if (bulletShellsParticle != null)
        {
            Debug.Log("this.bulletShellsParticle != null");
            bulletShellsParticle.Stop();
        }
    }

    //jet pack fly up/down
    public void upFlyTrue(bool toSet)
    {
        // While this flag stays set, the fly script raises the player by timer/10 per physics step
        // up to a height of 80; for example, after 0.5 s held each step adds 0.05 units.
        PlayerFlyControlScriptX.instance.isFlyDumy = toSet;
    }

    public void downFlyTrue(bool toSet)
    {
        // Sinking uses timer/5 per step, twice the climb rate, and has no lower limit.
        PlayerFlyControlScriptX.instance.isDownDumy = toSet;
    }

}
