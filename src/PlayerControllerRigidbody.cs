/*
 * Drives a Rigidbody character from PlatformManager input. Update turns look input into camera yaw
 * and pitch, and FixedUpdate turns movement input into capped velocity changes plus a custom
 * gravity force. This body is never yawed, so CurDir rotates the input by the angle between the
 * camera's heading and the body's heading. Start must run first: it caches the collider and
 * rigidbody, freezes physics rotation and disables built-in gravity, leaving the Gravity field as
 * the only gravity.
 */
using UnityEngine;
using System.Collections;

public class PlayerControllerRigidbody : MonoBehaviour {

	public Transform camera;
	public float playerSpeed;
	public float airSpeed;
	public float sprintSpeed;
	public float camSpeed;
	public float smooth_time;
	public float fly_speed;

	private bool jump;
	public bool rotate;

    public float jumpSpeed = 4.0f;

    /// <summary>
    /// Move applies this as a force scaled by mass, so the body accelerates by exactly this vector
    /// whatever its mass.
    /// </summary>
    public  Vector3 Gravity = Vector3.down*9.81f;
    public  float GroundHeight = 1.1f;
    public  float GroundControl = 1.0f;
    public  float AirControl = 0.2f;
    public  float JumpVelocity = 5.0f;

	private CapsuleCollider collider;
	private Rigidbody m_rigidbody;

	private bool ragdoll;
	private bool grounded;
	private bool go;
	private bool sprint;
	private bool fly;

	private Vector3 rotation;

    private Quaternion m_CharacterTargetRot;
    private Quaternion m_CameraTargetRot;

	void Start () 
	{
		rotate = true;
		collider = gameObject.GetComponent<CapsuleCollider>();
		m_rigidbody = gameObject.GetComponent<Rigidbody>();
		m_rigidbody.freezeRotation = true;
		m_rigidbody.useGravity = false;
		m_CharacterTargetRot = transform.localRotation;
		m_CameraTargetRot = camera.localRotation;
	}

	IEnumerator PcController()
	{
		while(true){
            grounded = Physics.Raycast(transform.position, -transform.up, (collider.height/2)+1f);
			go = (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D));
			sprint = Input.GetKey(KeyCode.LeftShift);
            if (!ragdoll)
            {
				if(rotate){
					rotation.x += -Input.GetAxis ("Mouse Y") * camSpeed;
				    rotation.y += Input.GetAxis ("Mouse X") * camSpeed;
				    rotation.x = Mathf.Clamp (rotation.x, -90f, 90f);

					m_rigidbody.MoveRotation(Quaternion.Euler (new Vector3 (0f, rotation.y, 0f)));
					camera.localRotation = Quaternion.Euler (rotation.x, 0f, 0f);
				}
            }
		    
            Vector3 dir= transform.TransformDirection (new Vector3(Input.GetAxisRaw ("Horizontal"), 0, Input.GetAxisRaw ("Vertical"))).normalized;
			dir *= grounded ? sprint ? sprintSpeed : playerSpeed : airSpeed;
            Vector3 velocityChange = dir - m_rigidbody.velocity;

            velocityChange.y = 0;
			
			m_rigidbody.AddForce(velocityChange, ForceMode.Force);

			if(Input.GetButtonDown("Jump")){
				Jump();
			}
			
			if (Input.GetKeyDown(KeyCode.R))
			{
				Ragdoll();
			}

			yield return null;
		}
	}
	// Update is called once per frame
	void LateUpdate () 
	{
	}
	void Camera()
	{
		if(!rotate){ return; }
		var rot =  ScriptHelper.Instance.platform_manager.Rotation();
		rotation.x += rot.y * camSpeed*0.01f;
	    rotation.y += rot.x * camSpeed*0.01f;


	    rotation.x = Mathf.Clamp (rotation.x, -90f, 90f);

        // Eases with t = deltaTime*smooth_time: at 60 fps with smooth_time 10, about a sixth of
        // the remaining gap closes each frame. Quaternion.Lerp clamps t at 1.
        camera.localRotation = Quaternion.Lerp(camera.localRotation, Quaternion.Euler(rotation.x,rotation.y, 0f),
                                               Time.deltaTime * smooth_time);
	}

	void Update()
	{
		Camera ();
	}

	void FixedUpdate () 
	{
        Move();
	}

    void Move()
    {

        bool grounded = Physics.Raycast(transform.position, Gravity.normalized, GroundHeight);

        var move = ScriptHelper.Instance.platform_manager.Move(false);

        Vector3 direction = CurDir() * playerSpeed;
        // While flying, the camera-relative input is normalized, so speed is fly_speed alone and
        // can point up or down.
        direction = fly ? camera.TransformDirection(new Vector3(move.x, 0, move.y)).normalized : direction;
        if (fly)
        {
            // Velocity is replaced rather than blended, and gravity is skipped, so the body stops
            // when input stops.
            m_rigidbody.velocity = Vector3.zero;
            direction *= fly_speed;
            m_rigidbody.velocity += direction;
            return;
        }

        Vector3 localVelocity = this.transform.InverseTransformDirection(m_rigidbody.velocity);
        Vector3 currVelocity = this.transform.InverseTransformDirection(direction) - localVelocity;
        // Caps the change per physics step. From rest with a target speed of 5 and GroundControl
        // 1, full speed takes five steps; with AirControl 0.2 it takes twenty-five. The clamp runs
        // before y is replaced, so vertical speed also uses up part of the cap.
        currVelocity = Vector3.ClampMagnitude(currVelocity, (grounded ? GroundControl : AirControl));

        if (jump && grounded)
        { // if jumping && on the ground first set the veritical velocity to 0 and then to JumpVelocity
            currVelocity.y = -localVelocity.y + JumpVelocity;
        }
        else
        {
            currVelocity.y = 0;
        }

        currVelocity = transform.TransformDirection(currVelocity);
        m_rigidbody.AddForce(currVelocity, ForceMode.VelocityChange);
        m_rigidbody.AddForce(Gravity * m_rigidbody.mass);

        // A jump request lasts one physics step. If the body is not grounded then, the request is
        // dropped.
        jump = false;
    }

    /// <summary>
    /// Rotates the 2D input by the signed angle from the body's heading to the camera's heading on
    /// the ground plane, and returns it in world space. For example, a camera yawed 90° right of
    /// the body gives angle_to 90 and tilt_sign 1, so input (0,1) turns by -90° into (1,0). That is
    /// the body's right, which is where the camera faces. If the headings are exactly opposite, the
    /// dot is 0 and no rotation is applied.
    /// </summary>
    public Vector3 CurDir()
    {
        var move = ScriptHelper.Instance.platform_manager.Move (false);
        Vector2 camDirection = new Vector2(camera.transform.forward.x, camera.transform.forward.z).normalized;
        // Looking straight up or down leaves no horizontal forward, so the camera's up vector
        // stands in. It is flipped when looking up, because up then points backward.
        if (camDirection.magnitude == 0)
        {
            camDirection = new Vector2(camera.transform.up.x, camera.transform.up.z);
            if (camera.transform.forward.y > 0)
            {
                camDirection *= -1;
            }
        }
        Vector2 zframe = new Vector2(transform.forward.x, transform.forward.z).normalized;
        Vector2 xframe = new Vector2(transform.right.x, transform.right.z).normalized;

        
	
	float angle_to = Vector2.Angle(camDirection, zframe);
	float tilt_sign = Vector2.Dot( camDirection, xframe ).CompareTo(0);

	// Final signed tilt angle
        angle_to = (tilt_sign * -angle_to);

        var new_dir =  (Quaternion.AngleAxis(angle_to, Vector3.forward) * move);
        return transform.TransformDirection(new Vector3(new_dir.x, 0, new_dir.y));


	}
	public void Jump()
	{
		jump = true;
	}
	public void Fly()
	{
		fly = !fly;
        // A trigger collider lets the body pass through other colliders while flying.
        collider.isTrigger = fly;
	}

	public void Ragdoll()
	{
		ragdoll = !ragdoll;
		// Unfreezing rotation lets physics tip the body over while ragdoll is on.
		m_rigidbody.freezeRotation = !m_rigidbody.freezeRotation;
	}
}
