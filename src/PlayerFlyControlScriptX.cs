using UnityEngine;
using UnityEngine.Events;
using CnControls;

public class PlayerFlyControlScriptX : MonoBehaviour
{
    public static PlayerFlyControlScriptX instance;
    private float timer = 0;
    CapsuleCollider cldr;
    Rigidbody rbdy;
    Vector3 velocity;
    float orgColHight;
    Vector3 orgVectColCenter;
    Animator m_Animator; // an animator for the player


    int flying;
    [Range(10f, 50f)]   //this nicely presents your chosen speed ranges in the inspector, rather than just a speed box.
    [SerializeField] float flyingSpeedMax = 30f;  //how fast to travel at full throttle? some aircraft can go faster than others?
    public static float flyingSpeedDefault = 10f; //how fast the aircraft will go in neutral?
    float flyingSpeed = flyingSpeedDefault; //how fast the aircraft will go in neutral?

    float m_GroundCheckDistance = 0.3f; // distance for checking if the controller is grounded

    bool homeKey;
    public bool m_IsGrounded;   //is the AircraftController grouned or not?
    public bool submerged;   //is the AircraftController underwater or not?
    public bool isFlyDumy = false;
    public bool isDownDumy = false;

    // Use this for initialization
    void Awake()
    {
        instance = this;       
    }

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        cldr = GetComponent<CapsuleCollider>();
        rbdy = GetComponent<Rigidbody>();
        orgColHight = cldr.height;
        orgVectColCenter = cldr.center;
    }



    void OnCollisionEnter(Collision collision)
    {
        if (PlayerController.instance.isManFLy)
        {
            PlayerController.instance.hideFlyingControl();
            m_Animator.SetBool("flyMode", false);
            PlayerController.instance.isManFLy = false;
        }
        if (!submerged) {
            flying = 0;
        }
    }

    void CheckGroundStatus()
    {
        // hit tells us if he have hit anything
        RaycastHit hit;
#if UNITY_EDITOR
        // helper to visualise the ground check ray in the scene view
        Debug.DrawLine(transform.position + (Vector3.up * 0.1f), transform.position + (Vector3.up * 0.1f) + (Vector3.down * m_GroundCheckDistance));
#endif
        // 0.1f is a small offset to start the ray from inside the character
        // it is also good to note that the transform position in the sample assets is at the base of the character
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hit, m_GroundCheckDistance))
        {
            m_IsGrounded = true;
            if (!submerged)
            {
                flying = 0;
            }
        }
        else
        {
            m_IsGrounded = false;
            if (flyingSpeed > flyingSpeedDefault + 1) {
                cldr.direction = 2;
            }
        }
    }



    // Update is called once per frame; a key press lasts one frame, so it is read here and kept
    // for the next physics step.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.F))
        {
            homeKey = true;
        }
    }

    void FixedUpdate()
    {
        CheckGroundStatus();

        float pitch = Mathf.Abs(CnInputManager.GetAxis("VerticalJoystick"));  //this is the direction and magnitude of speed, how much forward thrust is being input?


        
        if (flying == 0)
        {
            m_Animator.SetBool("flyMode", false);
            m_Animator.SetBool("OnGround", true);
            rbdy.useGravity = true;
            rbdy.drag = 0;
            cldr.direction = 1;
            m_Animator.SetBool("Hovering", false);
            flyingSpeed = flyingSpeedDefault;
            
            
            if ((homeKey && !m_IsGrounded) || submerged)
            {
                Debug.Log("(this.homeKey && !this.m_IsGrounded) || this.submerged)");
                flying = 1;
                rbdy.velocity = new Vector3(0, 0, 0);
                transform.localPosition += new Vector3(0, 0.2f, 0);
                homeKey = false;
            }
            else
            if ((homeKey && m_IsGrounded)||submerged)
            {
                Debug.Log("(this.homeKey && this.m_IsGrounded) || this.submerged)");
                flying = 1;
                rbdy.useGravity = false;
                rbdy.velocity = new Vector3(0, 0, 0);
                transform.localPosition += new Vector3(0, 0.35f, 0);
                m_Animator.SetBool("Hovering", true);
                homeKey = false;
            }

            if (submerged)
            {
                Debug.Log("this.submerged");
                flying = 1;
                rbdy.useGravity = false;
                rbdy.velocity = new Vector3(0, 0, 0);
                transform.localPosition += new Vector3(0, 1.0f, 0);
                m_Animator.SetBool("Hovering", true);
                m_Animator.SetBool("flyMode", true);
                m_Animator.SetBool("OnGround", false);

            }
        }
        else if (flying == 1)
        {
            m_Animator.SetBool("flyMode", true);
            m_Animator.SetBool("OnGround", false);
            rbdy.useGravity = false;
            rbdy.drag = 60;

            timer+=Time.deltaTime;
            

            if (homeKey)
            {
                if (!submerged)
                {
                    flying = 0;
                }
                m_Animator.SetBool("Hovering", false);
                rbdy.useGravity = true;
                rbdy.drag = 0;
                velocity *= flyingSpeed;
                homeKey = false;
                pitch = 0f;
            }
            else {

                if (isFlyDumy && transform.localPosition.y <= 80)
                {
                    transform.localPosition +=  Vector3.up* (timer / 10);
                }
                else if (isDownDumy )
                {
                    transform.localPosition += Vector3.down* (timer / 5);
                }
                else
                {
                    timer = 0;
                }
            }
        }


        //when can you fly forward, what does applying thrust do?
        velocity = transform.TransformDirection(new Vector3(0, 0, (pitch * 1.5f)));

        if (pitch > 0.1 && flying == 1)
        {

            if (pitch < 0.2)
            {
                flyingSpeed = flyingSpeedDefault;
                m_Animator.SetBool("Hovering", true);
            }
            else
            {
                m_Animator.SetBool("Hovering", false);
            }


            if (flyingSpeed < flyingSpeedMax && !submerged)
            {
                flyingSpeed = (flyingSpeed + 0.01f * (flyingSpeedDefault / flyingSpeedMax)) * (1 + Time.fixedDeltaTime);
            }
            else if (submerged)
            {
                flyingSpeed = flyingSpeedDefault;
            }
            velocity *= flyingSpeed;
        }

        transform.localPosition += velocity * Time.fixedDeltaTime;
        homeKey = false;
    }
    void resetCollider()
    {
        cldr.height = orgColHight;
        cldr.center = orgVectColCenter;
    }
}
