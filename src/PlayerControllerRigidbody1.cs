/*
 * Same Rigidbody movement scheme as PlayerControllerRigidbody, but look input is split: yaw turns
 * the body through MoveRotation and pitch stays on the camera. Because of that split, walking can
 * use the body's own axes with no angle correction. FixedUpdate applies capped velocity changes
 * and the custom Gravity force. Start must run first to cache components and disable built-in
 * gravity.
 */
using UnityEngine;
using System.Collections;

public class PlayerControllerRigidbody1 : MonoBehaviour {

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

        // Only the yaw is replaced; the body's current x and z Euler angles are kept. The turn
        // eases with t = deltaTime*smooth_time.
        m_rigidbody.MoveRotation(Quaternion.Lerp(m_rigidbody.rotation, Quaternion.Euler(m_rigidbody.rotation.eulerAngles.x, rotation.y,m_rigidbody.rotation.eulerAngles.z),
                                         Time.deltaTime*smooth_time));
        // The camera gets pitch alone, with zero local yaw.
        camera.localRotation = Quaternion.Lerp(camera.localRotation, Quaternion.Euler(rotation.x, 0f, 0f),
                                               Time.deltaTime * smooth_time);
	}

	void Update()
	{
		Camera ();
	}

	void FixedUpdate () 
	{
		
		Move ();
	}
	void Move()
	{
	
        bool grounded = Physics.Raycast(transform.position, Gravity.normalized, GroundHeight);

        var move = ScriptHelper.Instance.platform_manager.Move (false);
        // Flying uses the camera frame and walking uses the body frame. Both use unit vectors
        // times playerSpeed, and flying multiplies again by fly_speed, so 5 × 2 gives 10.
        Vector3 direction = fly ? camera.TransformDirection(new Vector3(move.x, 0, move.y)).normalized * playerSpeed
                : transform.TransformDirection(new Vector3(move.x, 0, move.y)).normalized * playerSpeed;
		
		if(fly){
			// Velocity is replaced, not blended, and gravity is skipped, so the body halts when
			// input stops.
			m_rigidbody.velocity = Vector3.zero;
			direction *= fly_speed;
			m_rigidbody.velocity+=direction;
			return;
		}

        Vector3 localVelocity = this.transform.InverseTransformDirection(m_rigidbody.velocity);
        Vector3 currVelocity = this.transform.InverseTransformDirection(direction) - localVelocity;
        // Caps the change per step at GroundControl or AirControl. Because y is replaced
        // afterwards, vertical speed counts against the cap but is not itself limited.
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
        // Force times mass gives an acceleration equal to Gravity, whatever the mass.
        m_rigidbody.AddForce(Gravity * m_rigidbody.mass);
			
		// Consumes the jump request after one physics step, whether or not a jump happened.
		jump =false;
	}

	public void Jump()
	{
		jump = true;
	}
	public void Fly()
	{
		// Here the collider stays solid while flying.
		fly = !fly;
	}

	public void Ragdoll()
	{
		ragdoll = !ragdoll;
		// Toggling freezeRotation lets physics tip the body over while ragdoll is on.
		m_rigidbody.freezeRotation = !m_rigidbody.freezeRotation;
	}
}
