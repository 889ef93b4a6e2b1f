/*
 * A chase camera sits behind and above a kart, following the motion controller's rotation, and can
 * ease toward that pose over a set time. Awake gives the camera a tiny kinematic trigger body so
 * water volumes can detect it. Those volumes then switch the scene fog through AboveWater and
 * UnderWater. For networking, rotation and position are sent, and received values become end
 * points for SyncedRotation to interpolate toward.
 */
using UnityEngine;

public class Kamera : MonoBehaviour {

	//Karts and GameObject to compare to for camera views
	public Transform KartToPointAt;
	public KartMotionController m_MotionController;

	//Distance going from back and above reference to the camera
	public float DistanceBehind;
	public float DistanceAbove;

	//Speed of lerp from offsets to futherPoint
	public float TValueLookDown;

    float kart_model_Y;

    float lastSynchronizationTime = 0F;
    float syncDelay = 0F;
    float syncTime = 0F;
    Quaternion syncStartRotation = Quaternion.identity;
    Quaternion syncEndRotation = Quaternion.identity;
    Vector3 syncStartPosition = Vector3.zero;
    Vector3 syncEndPosition = Vector3.zero;

	//water calculations
	public float waterLevel;

	public bool isUnderWater;
	
	//water fog effects
	public Color normalFogColor;
	public Color waterFogColor;
	float normalFogDensity;
	float waterFogDensity;

    private float m_camera_max_lerp_time;
    private float m_camera_lerp_time;

    //Update MotionController Reference
    void Awake()
    {
        // KartToPointAt must be assigned and have a KartModel child, or Awake throws. The model's
        // local height is added to every camera position.
        m_MotionController = KartToPointAt.GetComponent<KartMotionController>();
        kart_model_Y = KartToPointAt.Find("KartModel").localPosition.y;

		//set up trigger boxes
		this.gameObject.AddComponent<BoxCollider>();
		// Unity reports trigger contacts only when one side has a Rigidbody. Kinematic keeps
		// physics from moving the camera, and the near-zero box makes it act like a point.
		this.gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		this.gameObject.GetComponent<BoxCollider>().isTrigger = true;
		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(0.0001f, 0.0001f, 0.0001f);
    }

	void Start () 
	{
		transform.rotation = KartToPointAt.rotation;

        transform.position = KartToPointAt.position + transform.forward * -DistanceBehind + Vector3.up * DistanceAbove;

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(KartToPointAt.position - transform.position, Vector3.up), TValueLookDown);

		isUnderWater = false;

		// These water fog values overwrite any Inspector settings, while the normal fog colour
		// still comes from the Inspector.
		waterFogColor = new Color(0.046875f, 0.09375f, 0.18359375f);
		normalFogDensity = 0.0f;
		waterFogDensity = 0.03f;
	}

	public void SetLerpTime(float seconds)
	{
		m_camera_lerp_time = seconds;
		m_camera_max_lerp_time = seconds;
	}

	void LateUpdate()
	{
		BogStandardCameraFare();
	}

    //Third person camera behaviors
	void BogStandardCameraFare()
	{
        if (KartToPointAt)
        {
           	Quaternion karttRot = m_MotionController.m_RealRotation; 
        
            Vector3 KartToCamera = KartToPointAt.position + karttRot * Vector3.forward * -DistanceBehind + transform.up * DistanceAbove + Vector3.up * kart_model_Y;

            karttRot = Quaternion.Lerp(karttRot, Quaternion.LookRotation(KartToPointAt.position - KartToCamera, Vector3.up), TValueLookDown);
            // Zeroes the roll so the camera never tilts sideways with the kart.
            karttRot = Quaternion.Euler(Vector3.Scale(karttRot.eulerAngles, new Vector3(1, 1, 0)));

            if (m_camera_lerp_time == 0f)
            {
                transform.position = KartToCamera;
                transform.rotation = karttRot;
            }
            else
            {
                // The factor grows as time runs out. With 2 seconds set and 1.5 left, lerp is 0.25
                // and the camera closes 12.5% of the gap this frame. Once the time reaches 0, it
                // snaps.
                float lerp = (m_camera_max_lerp_time - m_camera_lerp_time) / m_camera_max_lerp_time;

                transform.position = Vector3.Lerp(transform.position, KartToCamera, lerp * 0.5f);
                transform.rotation = Quaternion.Lerp(transform.rotation, karttRot, lerp * 0.5f);

                m_camera_lerp_time -= Time.deltaTime;

                if (m_camera_lerp_time <= 0f)
                {
                    m_camera_lerp_time = 0f;
                }
            }
        }
	}
	
	//used to lerp between sent positions and rotations for online
	void SyncedRotation()
	{
        syncTime += Time.deltaTime;
        // syncDelay is the gap between the last two received packets, so the move to the received
        // pose spans one packet interval.
        transform.rotation = Quaternion.Lerp(syncStartRotation, syncEndRotation, syncTime / syncDelay);
		transform.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
	}
	
	//Serialized state for multiplayer
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        Quaternion syncRotation = transform.rotation;
		Vector3 syncPosition = transform.position;

        if (stream.isWriting)
        {
			syncPosition = transform.position;
            // Rotation is written before position and read back in the same order, so both sides
            // must keep this order.
            stream.Serialize(ref syncRotation);
			syncRotation = transform.rotation;
            stream.Serialize(ref syncPosition);
        }
        else
        {
            stream.Serialize(ref syncRotation);
			stream.Serialize(ref syncPosition);

            syncTime = 0F;
            syncDelay = Time.time - lastSynchronizationTime;
            lastSynchronizationTime = Time.time;

            syncStartRotation = transform.rotation;
            syncEndRotation = syncRotation;
			syncStartPosition = transform.position;
			syncEndPosition = syncPosition;
        }
    }
	
	/*
     * Water Camera Effects
    */
	public void AboveWater()
	{
		RenderSettings.fogColor = normalFogColor;
		RenderSettings.fogDensity = normalFogDensity;
	}
	
	public void UnderWater()
	{
		RenderSettings.fogColor = waterFogColor;
		RenderSettings.fogDensity = waterFogDensity;
	}


}
