/*
 * Drives a kart's rigidbody on every physics step from the commands in Cmd. FixedUpdate first
 * reads the wheel probes to count grounded wheels and build a ground-aligned frame (up, forward,
 * right). It then runs the handler for the current GENERAL_STATE, which fills the scalar speeds
 * vel_forward, vel_right and vel_down and a yaw rate. When the kart is not airborne, those scalars
 * are combined along the ground frame into rigidbody.velocity, walls recorded by the collision
 * callbacks push it back, and the body is tilted toward the ground. In the air, Unity gravity
 * takes over. KartTransformation's start and completion events switch between the driving and
 * hovering states, and Cmd is cleared at the end of every step.
 */
using UnityEngine;
using System.Collections.Generic;

public class KartMotionController : MonoBehaviour {
    
    public CMD 				Cmd = new CMD();	// All inputs to kart motion controller
    public GENERAL_STATE	m_GeneralState = GENERAL_STATE.Airborne;	// Current state that kart is in
	[System.NonSerialized]	// Only the OnlineKartBehavior.cs script should ever access this value.
	public Quaternion		m_RealRotation = Quaternion.identity;


    //Associated Classes
    private KartWheelGeomController 		geomContorller;
    
    /// <summary>
    /// Wheel probes are gathered from children in Awake; Start reads element 0, so at least one
    /// must exist.
    /// </summary>
    private List<KartWheelPhysics>          m_WheelPhysics;         
    private KartTransformation 				m_Transformation;       
    private Kamera 							m_Kamera;
	private Transform 						m_kartmodel;		

	[System.NonSerialized]
	public float 			m_ExternalForce = 0.0f;
    [System.NonSerialized]
    public float            m_ExternalAngForce = 0.0f;

	// Velocities for all directions
    private float 			vel_forward 	= 0.0f;
    /// <summary>
    /// Like vel_forward, these are multiplied by 40 when written into rigidbody.velocity, along the
    /// ground right axis and world down respectively.
    /// </summary>
    private float 			vel_right 		= 0.0f;
    private float 			vel_down 		= 0.0f;

    // Rots for all axis
    private float 			rot_xaxis 		= 0.0f;
    private float 			rot_yaxis 		= 0.0f;
    private float 			rot_zaxis 		= 0.0f;

    private Quaternion 		m_TotalRotation = Quaternion.identity;  		// For the physics calculation
    private float 			m_KartEngineInfluence = 1.0f;           		// % of how much the engine can affect the kart 
	private float 			m_DistanceToGround 		= 0f;
	private float 			m_AdditionalYRotation = 0f;             		// visual rotation only
	
	/// <summary>
	/// Set by EnginePropel to whether accelerate or reverse was pressed this step.
	/// </summary>
	private bool				m_AffectMomentumThisFrame = false;
	/// <summary>
	/// Yaw chosen by Steer or HoverSteer; FixedUpdate writes it straight into angularVelocity.y, so
	/// it acts as a rate in radians per second rather than a one-off angle.
	/// </summary>
	private float				m_TotalRotation_Y			= 0f;
	/// <summary>
	/// The collision callbacks clear this when a wall contact is seen; the next FixedUpdate
	/// subtracts m_collision_vector once and then sets it back to true.
	/// </summary>
	private bool				m_collision_accounted_for 	= true;

	private Vector3				m_collision_vector			= Vector3.zero;
	private Vector3				m_PreviousTransformVelocity = Vector3.zero;
	/// <summary>
	/// Counts down by Time.deltaTime every step; r_HitWall is cleared once it drops below zero.
	/// </summary>
	private float 				m_timer_hit_wall;

	#region Hovering
	public float				UF_HoverTurnSpeed			= 0.0f;
	public float				UF_HoverTurnGrip			= 0.0f;
	public float				UF_AdditionalTurnHover		= 0.0f;
	public float				UF_AdditionalTurnHoverGrip	= 0.0f;

	/// <summary>
	/// Last step's hover yaw and visual angle, used as Lerp starting points so changes are smoothed
	/// over several steps.
	/// </summary>
	private float				r_HoverTurnAngle			= 0.0f;
	private float				r_CurrentAdditionalAngleHover = 0.0f;

	public bool					r_HitWall					= false;

	public float				UF_HoverSpeed				= 0.0f;
	public float				UF_HoverSpeedGrip			= 0.0f;

	/// <summary>
	/// Hover speeds are remembered here rather than in vel_forward, because FixedUpdate scales
	/// vel_forward by 0.1 after every step, which would break the smoothing.
	/// </summary>
	private float				r_vel_hover_forward			= 0.0f;
	private float				r_vel_hover_right			= 0.0f;
	#endregion

	/// <summary>
	/// Mean Distance of the wheels that hit ground; LevelOutCart moves the body down by 20% of it
	/// each step.
	/// </summary>
	private float				r_AverageWheelDistance		= 0.0f;
	
	#region Driving
	//------DRIVING------
    public float 			UF_KartSpeed 			= 0.0f;	// Speed when pressing accelerate (below 0 for front wheel drive, above zero for back wheel drive)
    public float 			UF_KartSpeedReverse 	= 0.0f;	// Speed when pressing reverse 
    public float 			UF_KartSpeedGrip 		= 1.0f;	// Amount that engine speed can change when accelerating and decelerating (1 == instant, 0 == can't change) ever
    public float 			UF_MomentumGrip 		= 0.99f;
    public float 			UF_TurnSpeed 			= 0.0f;	// Max turn angle per frame
    public float 			UF_TurnSpeedGrip 		= 0.0f;	// Interpolation factor towards the target turn speed at every update.
    public float 			UF_AdditionalTurn 		= 0.0f;	// Additional amount to add when turning (only effects visuals)
	public float 			UF_AdditionalTurnGrip	= 0.0f;
	public float			UF_DriftTurn			= 0.0f;	// Max drift turn angle per update
	public float 			UF_AdditionalTurnDrift	= 0.0f; // Additional amount to rotate when drifting (only effects visuals but can be negative for weird turning controls)

    public AnimationCurve 	UF_Curve_Gravity;								// Curve for when the kart moves, to simulate acceleration
    public float 			UF_MaxGravity;									// Max Amount of gravity to be applied over time.


    private Vector3 		r_EngineNormal 			= Vector3.zero;		// NormalDirection at time of engine propulsion.

    private DRIFT_STATE 	m_DriftState 			= new DRIFT_STATE();		// Data for when going into drift mode.
    private WHEEL_STATE 	m_WheelState 			= new WHEEL_STATE();		// Data for state of wheels on ground
    private GENERAL_STATE 	m_PreviousGeneralState 	= GENERAL_STATE.Airborne;	// used if there are any conditionals on whether or not this is the same as the current state.

    private float 			r_EngineSpeed 			= 0.0f;				// Speed that the engine was at in the previous frame.
    private float 			r_CurrentTurnSpeed 		= 0.0f;				// Speed that the kart was traveling at the same update.
    private float 			r_CurrentAdditionalAngle = 0.0f;			// Amount that the character model spun at the same update. (For smoothing)
    /// <summary>
    /// Yaw rate kept from Driving when the kart leaves the ground.
    /// </summary>
    private float 			r_AngularMomenturm		= 0.0f;
    private bool 			r_EnginePlayerAffected 	= false;				// Whether or not the player could have influenced the engine on this turn (Player can influence turning if engine is moving)

    private float 			m_GravityTVal 			= 0.0f;					// Time for gravity Curve, used to accelerate gravity over time for visual smoothness.
    /// <summary>
    /// Seconds left of a Stop; while it is above zero, FixedUpdate holds vel_forward at zero.
    /// </summary>
    private float 			stop_time 				= 0.0f;
    #endregion
    
    
    private Vector3 r_NormalUp 				= Vector3.zero;						// Transform up (raycasted ground normal)
    private Vector3 r_MeshNormalForward 	= Vector3.zero;						// Transform forward (cross product of normal_up and mesh_right);
    private Vector3 r_MeshNormalRight 		= Vector3.zero;						// Transform right (cross product of mesh_forward and normal_up);
    private Vector3 m_AirborneNormalForward = Vector3.zero;
    private Vector3 m_AirbonreNormalRight 	= Vector3.zero;



    /// <summary>
    /// Needs a "Player Camera" child with a Kamera under this object's parent, and a child named
    /// "KartModel"; Find returns null if either is missing.
    /// </summary>
    private void Awake() {		
        m_WheelPhysics 		= new List<KartWheelPhysics>(transform.GetComponentsInChildren<KartWheelPhysics>());
        m_Transformation 	= GetComponent<KartTransformation>();
		geomContorller		= GetComponent<KartWheelGeomController>();
        m_Kamera 			= transform.parent.Find("Player Camera").GetComponent<Kamera>();
		m_kartmodel			= transform.Find("KartModel");
    }
    
    
    
    private void Start() {
        rigidbody.maxAngularVelocity = 10000.0f;
        m_DistanceToGround = -m_WheelPhysics[0].transform.localPosition.y+0.6f;
        
        // When KartTransformation finishes its timed change, this runs Driving_Init or
        // Hovering_Init; only the kart form resets speeds.
        m_Transformation.OnTransformationComplete += delegate(KartMode mode) {
            switch (mode) {
                case KartMode.Kart:
                    Driving_Init();
                    break;
			
				case KartMode.Hovercraft:
					Hovering_Init();
					break;
				
				default:break;
            }
        };

        // At the start of a change the state switches straight to the target form; see
        // Transforming_Init.
        m_Transformation.OnTransformationStart += delegate(KartMode mode) {
            Transforming_Init();
        };
    }

	private void FixedUpdate() {
		// Caps spin at 8 on every physics step, replacing the 10000 set in Start.
		this.rigidbody.maxAngularVelocity	= 8.0f;
        

        
        // Order matters here: wheel state and the ground frame are refreshed before any state
        // handler reads them.
        SetWheelState();
        CalculateKartNormalUp();
		CalculateKartNormalsForwardRight();
     

        switch (m_GeneralState) {
            case GENERAL_STATE.Airborne: {
                // Two or more grounded wheels end the airborne phase, and the new state's handler
                // runs from the next step.
                if (CheckIfLanding()) break;

                MomentumPropel();
                ApplyGravity();
            }   break;

            case GENERAL_STATE.Landing: {
                Land_Update();
            }   break;

			case GENERAL_STATE.Driving:{
                // Fewer than two grounded wheels switch to Airborne and skip this step's steering
                // and propulsion.
                if ( CheckIfAirborne() ) break;

                // Steer reads r_EngineSpeed and r_EnginePlayerAffected as the previous step's
                // EnginePropel left them, so turning lags the throttle by one step.
                Steer();
                EnginePropel();
				OutsideForces();

				// Clears sideways speed left over from hovering on the first driving step, because
				// Steer and EnginePropel never set vel_right.
				if( m_PreviousGeneralState == GENERAL_STATE.Hovering ){
					vel_right = 0.0f;	
				}

			}	break;
			 
			case GENERAL_STATE.Hovering:{
				if (CheckIfAirborne()) break;

				HoverSteer();
				HoverPropel();
            }	break;
            
			default:break;
		}

		if ( m_GeneralState != GENERAL_STATE.Airborne ) {

			rigidbody.useGravity = false;

			// After a wall hit, forward speed is held at zero until m_timer_hit_wall drops below
			// zero.
			if( r_HitWall ){
				vel_forward = 0.0f;
				if( m_timer_hit_wall < 0.0f ){
					r_HitWall = false;
				}
			}
			// During a Stop forward speed is held at zero here too, before it is written below.
			if( stop_time > 0.0f ){
				vel_forward = 0.0f;
			}

			// Turns the scalar speeds into a world velocity along the ground-aligned axes, scaled
			// by 40; for example, vel_forward 2 on flat ground gives 80 along the kart's forward.
			rigidbody.velocity = (vel_forward*r_MeshNormalForward + vel_right*r_MeshNormalRight + vel_down*Vector3.down)*40.0f;

			// For a wall recorded by a collision callback, the part of forward motion pointing
			// into the wall is subtracted, multiplied by 10.
			if( !m_collision_accounted_for ){
				rigidbody.velocity -= m_collision_vector*10.0f;			
			}

			LevelOutCart();
			
			// Forward and down speeds decay to 10% here, so the state handler must renew them each
			// step; vel_right is not decayed.
			vel_forward 	*= 0.1f;
			vel_down 		*= 0.1f; 
			// Only yaw is driven through physics; pitch and roll come from LevelOutCart changing
			// the rotation directly.
			rigidbody.angularVelocity 			= m_TotalRotation_Y*Vector3.up;
			m_RealRotation 						= transform.rotation;
			// Applies the visual-only extra turn to the model, leaving the physics body's heading
			// unchanged.
			m_kartmodel.localRotation 			= Quaternion.AngleAxis(m_AdditionalYRotation, Vector3.up);

		}
		else{
			rigidbody.useGravity = true;
			// In the air, pitch and roll spin are damped to 10% per step while yaw spin is kept,
			// and 0.6 is added downward on top of Unity gravity.
			rigidbody.angularVelocity = new Vector3(rigidbody.angularVelocity.x*0.1f, rigidbody.angularVelocity.y, rigidbody.angularVelocity.z*0.1f);
			rigidbody.velocity += Vector3.down*0.6f;

		} 
		

	
		// Reset update-specific 
		Cmd 				= new CMD();
		// Commands are consumed once: Cmd is cleared above, so input must be written again before
		// every FixedUpdate.
		m_TotalRotation 	= Quaternion.identity;
		m_timer_hit_wall   -= Time.deltaTime;
		m_collision_accounted_for = true;

		// Stop sets 0.5 s; until it runs out forward speed is held at zero, and after that engine
		// influence returns to full.
		stop_time -= Time.deltaTime;
		if( stop_time <= 0.0f ){
			m_KartEngineInfluence 	= 1.0f;   
		}
		else{
			vel_forward = 0.0f;
		}

        
        
        // Remembered so the Driving case can tell that it has just left Hovering.
        m_PreviousGeneralState 			= m_GeneralState;
	}
	
	private void LateUpdate(){
		// Wheels spin from the engine speed of the last physics step.
		GetComponent<KartWheelGeomController>().SpinWheels( r_EngineSpeed );
	}
	
	void OnCollisionEnter(Collision c)
	{
		float temp_angle;
		// Only the first contact counts; a normal more than 50° from world up marks a wall (a
		// vertical wall gives 90°), while floors and gentle slopes cause no push-back.
		temp_angle = Vector3.Angle (c.contacts[0].normal,Vector3.up);
		if(temp_angle > 50f)
		{
			// GO AWAY
			m_collision_accounted_for = false;
			Vector3 direction_from_wall 	= c.contacts[0].normal*-1.0f;
			// The part of the current forward velocity that points into the wall; FixedUpdate
			// subtracts ten times this on the next step.
			m_collision_vector				= Vector3.Project(vel_forward*r_MeshNormalForward, direction_from_wall);
		}
	}
	
	void OnCollisionStay(Collision c)
	{
		float temp_angle;
		temp_angle = Vector3.Angle (c.contacts[0].normal,Vector3.up);
		if(temp_angle > 50f)
		{
			// GO AWAY
			m_collision_accounted_for = false;
			Vector3 direction_from_wall 	= c.contacts[0].normal*-1.0f;
			// Same as OnCollisionEnter, but the projected vector is 40 times larger, so a held
			// contact pushes back 40 times harder.
			m_collision_vector				= Vector3.Project(vel_forward*r_MeshNormalForward*40, direction_from_wall);
		}
	}

    #region Hovering
    private void HoverSteer() {

		// Eases from last step's angle toward HoverTurn times UF_HoverTurnSpeed by
		// UF_HoverTurnGrip; for example, previous 0, target 4 and grip 0.5 give 2, then 3.
		float angle = Mathf.Lerp(r_HoverTurnAngle, Cmd.HoverTurn*UF_HoverTurnSpeed, UF_HoverTurnGrip);
		
		m_TotalRotation		= Quaternion.Euler( 0.0f, angle, 0.0f );
		m_TotalRotation_Y   = angle;
		// Additional Rotation
		float temp_Addangle = UF_AdditionalTurnHover*Cmd.HoverTurn;
		
		// The visual turn uses the same easing with its own grip and is applied to the model only.
		float temp_AddangleLerped = Mathf.Lerp(r_CurrentAdditionalAngleHover, temp_Addangle, UF_AdditionalTurnHoverGrip);
		m_AdditionalYRotation = temp_AddangleLerped;
		r_CurrentAdditionalAngleHover = temp_AddangleLerped;
		r_HoverTurnAngle      = angle;
    }

     void HoverPropel() {

		// Both axes ease from their remembered values toward input times UF_HoverSpeed; grip 1
		// jumps straight to the target and grip 0 keeps the old speed.
		vel_forward  	= Mathf.Lerp(r_vel_hover_forward, Cmd.HoverForward*UF_HoverSpeed, UF_HoverSpeedGrip);
        vel_right        = Mathf.Lerp(r_vel_hover_right, Cmd.HoverRight*UF_HoverSpeed, UF_HoverSpeedGrip);

		r_vel_hover_forward   = vel_forward;
		r_vel_hover_right     = vel_right;
    }
    #endregion

	#region Wheels
    private void SetWheelState() {
        m_WheelState.NumWheelsOnGround = 0;             // reset count to default value of zero
        m_WheelState.OneBackWheelInGround       = false;
        m_WheelState.OneFrontWheelInGround      = false;

        foreach (KartWheelPhysics wheelPhysics in m_WheelPhysics) {
            // Only wheels with HitDetected are counted; the front and back flags also need
            // GroundRelation.PushedUp, and any position other than FL or FR counts as back.
            if ( wheelPhysics.HitDetected ) {
                m_WheelState.NumWheelsOnGround++;

				if( wheelPhysics.GroundRelation == GroundRelation.PushedUp ){
					if( wheelPhysics.Position == WheelPosition.FL || wheelPhysics.Position == WheelPosition.FR ){
						m_WheelState.OneFrontWheelInGround = true;
					}
					else{
						m_WheelState.OneBackWheelInGround = true;
					}
				}
            }
        }
    }
    #endregion
    
    
    
    /// <summary>
    /// The threshold matches CheckIfLanding: fewer than two grounded wheels means airborne, two or
    /// more means on the ground.
    /// </summary>
    private bool CheckIfAirborne() {
        if (m_WheelState.NumWheelsOnGround < 2) {
            Airborne_Init();
            return true;
        }
        
        return false;
    }
    
    
    
    private void CalculateKartNormalUp() {
        Vector3 normal          = Vector3.zero;
        float distance          = 0.0f;
        int hitcount            = 0;

        // Surface normals of all wheels are summed whether or not they hit, but distance is
        // averaged only over the wheels that hit.
        foreach (KartWheelPhysics wheelPhysics in m_WheelPhysics) {
            normal      += wheelPhysics.SurfaceNormal;
            if ( wheelPhysics.HitDetected ) {
                distance += wheelPhysics.Distance;
                hitcount++;
            }
        }
        normal.Normalize();
        if (hitcount != 0) {
            distance /= hitcount;
        }
        else {
            distance = 0.0f;
        }

        // If the wheels give no usable normal, world up is used so the axes derived from it stay
        // defined.
        if ( normal == Vector3.zero ) {
            normal = Vector3.up;
        }        

        r_NormalUp              = normal;
		r_AverageWheelDistance	= distance;

        Debug.DrawRay(transform.position, r_NormalUp * 15, Color.black);
    } 

    private void CalculateKartNormalsForwardRight() {
        // Forward is the kart's right crossed with the ground normal, and right is the normal
        // crossed with that forward; on flat ground with an upright kart they equal
        // transform.forward and transform.right.
        r_MeshNormalForward     = Vector3.Cross(transform.right,   r_NormalUp);
        r_MeshNormalRight       = Vector3.Cross(r_NormalUp,        r_MeshNormalForward);

        Debug.DrawRay(transform.position, r_MeshNormalForward * 15, Color.black);
        Debug.DrawRay(transform.position, r_MeshNormalRight * 15, Color.black);
    }
    
    private bool AllWheelsEven() {
        bool levelGround = true;
		foreach(KartWheelPhysics wheel in m_WheelPhysics){
			// True only when every wheel is PushedUp and has the same normal as wheel 0; any
			// difference means the kart is tilted toward the ground.
			if( wheel.GroundRelation != GroundRelation.PushedUp || wheel.SurfaceNormal != m_WheelPhysics[0].SurfaceNormal ){
				levelGround = false;
			}
		}
		return levelGround;
    }

	private void LevelOutCart(){

        Quaternion rotZ = Quaternion.identity;
        Quaternion rotX = Quaternion.identity;
		// On even ground no tilt is applied, but the downward settling at the end still runs.
		if( !AllWheelsEven() ){

			// Vector3.Angle is unsigned, so the y comparisons below supply the sign of the roll
			// and pitch.
			float angle_between_right   = Vector3.Angle(transform.right, r_MeshNormalRight);
			float angle_between_forward = Vector3.Angle(transform.forward, r_MeshNormalForward);

			if (angle_between_right > -0.01f && angle_between_right < 0.01f) {
				angle_between_right = 0.0f;
			}
			
			if (angle_between_forward > -0.01f && angle_between_forward < 0.01f) {
				angle_between_forward = 0.0f;
			}
			
			if (transform.right.y > r_MeshNormalRight.y) {
				angle_between_right *= -1;
			}
			else {
				angle_between_right *= 1;
			}
			
			if (transform.forward.y < r_MeshNormalForward.y) {
				angle_between_forward *= -1;
			}
			else {
				angle_between_forward *= 1;
			}
			// Only 20% of the gap is closed per step; for example, a 10° tilt is corrected by 2°
			// now and 1.6° on the next step.
			angle_between_forward *= 0.2f;
			angle_between_right *= 0.2f;


            rotZ = Quaternion.Euler(0.0f, 0.0f, angle_between_right);

			rotX = Quaternion.Euler(angle_between_forward, 0.0f, 0.0f);
			
			// The same tilt is also applied to m_RealRotation, which EnginePropel reads.
			m_RealRotation = m_RealRotation*rotZ*rotX;

		}
        transform.rotation = transform.rotation*rotZ*rotX;

		// Pulls the body 20% of the mean wheel distance toward the ground each step; for example,
		// a distance of 0.5 moves it 0.1 down.
		transform.position += Vector3.down*r_AverageWheelDistance*0.2f; 
	}
	

    #region Driving Functions//-----DRIVING FUNCTIONS-------
    
    private void EnginePropel() {

        // This direction is only stored; speed is applied along the ground forward axis in
        // FixedUpdate.
        Vector3 engineDirection		= (m_RealRotation)*Vector3.forward;
        float vel_forward_target 	= 0.0f;
        
        // AccelerateBrake
        bool play = false;

        if ( (Cmd.BinaryCMDs & CMD.BINARY_CMDS.Accelerate) != 0 ) {
            vel_forward_target 	= UF_KartSpeed;
            play 				= true;
        }

        // BrakeReverse
        if ( (Cmd.BinaryCMDs & CMD.BINARY_CMDS.BrakeReverse) != 0 ) {
            // Checked after Accelerate, so if both flags are set, reverse wins.
            vel_forward_target 	= -UF_KartSpeedReverse;
            play 				= true;
        }

        m_AffectMomentumThisFrame = play;

        // Linearly interpolate for smoothness.
        vel_forward_target 		= Mathf.Lerp(r_EngineSpeed, vel_forward_target, UF_KartSpeedGrip) * m_KartEngineInfluence;
        // Speed eases from last step's engine speed toward the target; for example, from 0 toward
        // UF_KartSpeed 10 with grip 0.2 gives 2, then 3.6. With no input the target is 0 and speed
        // winds down the same way, and influence 0 during a Stop forces zero.
        vel_forward = vel_forward_target;

        r_EngineSpeed       = vel_forward_target;           // remember for next frame (for smooth acceleration)
        r_EngineNormal      = engineDirection;              // Remember engine direction (if engine direction changes the momentumn changes)
        r_EnginePlayerAffected     = play;                  // Whether or not the player was able to affect momenturm on this update.  
    }

	private void OutsideForces(){
		// Added after EnginePropel, so a boost stacks on engine speed; it then decays to 90% per
		// step, giving 9, 8.1, 7.29 after Boost.
		vel_forward += m_ExternalForce;
		m_ExternalForce *= 0.9f;
	}
	

    #region Scripted Events
	private void onHitWall()
	{
        
	}

    public void Boost() {
        // Overwrites rather than adds, so repeated boosts never exceed 9.
        m_ExternalForce = 9.0f;
    }

    public void Stop() {
        // Zeroes motion now and holds it for 0.5 s through stop_time; FixedUpdate restores engine
        // influence when the time runs out.
        stop_time = 0.5f;
        vel_forward = 0.0f;
        vel_right = 0.0f;
        m_KartEngineInfluence     = 0.0f;
		rigidbody.velocity 		= Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
	#endregion

    private void Steer() {
        // Turning only works on a step after accelerate or reverse was held, and it scales with
        // engine speed, so steering flips direction when reversing and is zero at rest.
        float intensifier 	= r_EnginePlayerAffected ? 1.0f : 0.0f;
        rot_yaxis           = UF_TurnSpeed * Cmd.Turn * r_EngineSpeed*intensifier;
        rot_yaxis 			= Mathf.Lerp(r_CurrentTurnSpeed, rot_yaxis, UF_TurnSpeedGrip);

		m_TotalRotation     = Quaternion.Euler(0.0f, rot_yaxis, 0.0f);
        m_TotalRotation_Y   = rot_yaxis;
		
        // -------Additional Rotation-------
        float additional_angle 		= UF_AdditionalTurn * rot_yaxis;
        // The visual extra turn is proportional to the physics yaw and eased separately; values
        // within ±0.02 snap to zero so the model settles straight.
        float temp_additionalangle 	= Mathf.Lerp(r_CurrentAdditionalAngle, additional_angle, UF_AdditionalTurnGrip);

		if( temp_additionalangle < 0.02f && temp_additionalangle > -0.02f ){
			temp_additionalangle = 0.0f;
		}

        m_AdditionalYRotation       = temp_additionalangle;
        
        r_CurrentTurnSpeed          = rot_yaxis;
        r_CurrentAdditionalAngle    = temp_additionalangle;
    }
    
    #region INITS
    void Driving_Init() {
        m_Kamera.SetLerpTime(0.5f);
        // Engine direction restarts from the body's current rotation; speeds and engine memory are
        // reset, while r_CurrentTurnSpeed is kept.
        m_RealRotation = rigidbody.rotation;
        
        m_GeneralState = GENERAL_STATE.Driving;
        r_EngineSpeed = 0.0f;
        vel_down = 0.0f;
        vel_forward = 0.0f;
        vel_right = 0.0f;
    }
    
    void Airborne_Init() {
        if ( m_GeneralState == GENERAL_STATE.Driving ) {						// Remember angular momentumn if you can
            r_AngularMomenturm = r_CurrentTurnSpeed;
        }
        m_GeneralState = GENERAL_STATE.Airborne;
        // The gravity curve restarts from its beginning on every takeoff.
        m_GravityTVal = 0.0f;
    }
    #endregion

    void MomentumPropel() {
        float momenturm = 1.0f*r_AngularMomenturm;
        r_AngularMomenturm = momenturm;

        // Dependant on nothing right now.
    }

    
    private void ApplyGravity() {

        // Advances 0.02 per physics step and reaches the end of the curve after 50 steps.
        m_GravityTVal += 0.02f;                                                 // Accelerate the gravity.
        m_GravityTVal = Mathf.Clamp(m_GravityTVal, 0.0f, 1.0f);                 // Get it to completion but don't allow it to exceed 1.

        float down = UF_Curve_Gravity.Evaluate(m_GravityTVal)*UF_MaxGravity;    // Get val

        vel_down = down;                                                      // Translate to a force.
    }

    
    
    private bool CheckIfLanding() {
        if (m_WheelState.NumWheelsOnGround > 1) {
            Land_Init();
            return true;
        }

        return false;
    }
    
    void Land_Init() {
        // While KartTransformation is mid-change neither init runs, so the state stays Airborne
        // and the landing check repeats on the next step.
        if (m_Transformation.Mode == KartMode.Kart) {
            Driving_Init();
        }
        else if (m_Transformation.Mode == KartMode.Hovercraft) {
            Hovering_Init();
        }
    }
    
    void Land_Update() {
    }
    
    
    private void Transforming_Init() {
        // Called at the start of a change: the target form's state is set at once, without the
        // resets done by Driving_Init.
        switch ( m_Transformation.Mode ) {
            case KartMode.TransitioningToKart: {
                m_GeneralState = GENERAL_STATE.Driving;
            }   break;
            
            case KartMode.TransitioningToHovercraft: {
                m_GeneralState = GENERAL_STATE.Hovering;
            }   break;
            
			default:break;
        }
    }


	private void Hovering_Init(){
		// Only the state changes; no speeds are reset.
		m_GeneralState = GENERAL_STATE.Hovering;
	}
	#endregion
    
    #region Classes
    
    /// <summary>
    /// Representation of all wheel states
    /// </summary>
    private struct WHEEL_STATE {
        /// <summary>
        /// SetWheelState rebuilds the counts and flags from scratch each step.
        /// </summary>
        public int NumWheelsOnGround;
        public WheelPosition WheelsOnGround;
        public bool OneFrontWheelInGround;
        public bool OneBackWheelInGround;
    }
    
    /// <summary>
    /// Variables for when in drift state
    /// </summary>
    private struct DRIFT_STATE {
		public float TValue;				// Value for adjusting the drift Curve angle
        public float AwayFacingAngle;       // Angle that the visual model will move away from the center of the track.
    }
    
    
    
    /// <summary>
    /// representation of general state that the kart can be in. Check these values to determine which Update to run.
    /// </summary>
    public enum GENERAL_STATE {
        Driving    = 0,
        Landing    = 1,
        Airborne   = 2,
        Transforming = 3,
		Hovering = 4,
    }
    
    /// <summary>
    /// Data structure for containing all possible CMD data somewhere in this kart motor
    /// </summary>
    public struct CMD {
        /// <summary>
        /// Flags, so several commands can be combined in one value and tested with a bitwise AND.
        /// </summary>
        [System.FlagsAttribute]
        public enum BINARY_CMDS {
            None = 0,
            Accelerate = 1,
            BrakeReverse = 2,
            Boost = 4,
            Stop = 8,
            Test = 16
        }
        
        public BINARY_CMDS BinaryCMDs;
        /// <summary>
        /// Multiplied into the yaw in Steer; its sign picks the turn direction.
        /// </summary>
        public float Turn;
        public float Drift;
        
        public int BoostLevel;
        
        /// <summary>
        /// Read only in the Hovering state, by HoverPropel and HoverSteer.
        /// </summary>
        public float HoverForward;
        public float HoverRight;
        public float HoverTurn;
    }
    
    #endregion
}
