/*
 * Moves a hand toward an aim point each physics step and makes it push off surfaces. GetMousePos
 * writes the aim to the shared Player3D.mousePos, FixedUpdate turns the gap into a velocity, and
 * UpdatePosition sphere-casts along it. A hit stops the hand on the surface, pushes the body and
 * any hit rigidbody apart, slaps on first contact and slides the hand; a miss moves the hand
 * freely.
 */
using UnityEngine;

public class PlayerExperimental : MonoBehaviour
{
    public Rigidbody rb;

    Vector3 changeInVel;
    Vector3 lastVelocity;
    /// <summary>
    /// On a hit, set to the surface normal times hand speed and added, times the step time, to the
    /// next step's velocity; cleared at the start of every UpdatePosition.
    /// </summary>
    Vector3 lastHandVel;

    public float accellMultiplier;

    public Transform hand;

    public float mass;

	public Vector3 velocity;
    public float maxDeltaDistance;
	public LayerMask layerMask;

	/// <summary>
	/// True while the previous step hit a surface, so the slap plays only on the first step of
	/// contact.
	/// </summary>
	bool colliding;

    /// <summary>
    /// The cast starts this far behind the hand so a surface it already touches is still found,
    /// since a sphere cast skips colliders it overlaps at its start.
    /// </summary>
    public float rayPreDist = 0.01f;
    public float maxPushVelocity = 4;
    public float sphereCastRadius = 0.01f;

	[SerializeField] private AudioSource audioSource;
	[SerializeField] private SoundEffect slapSound;

	[SerializeField] bool debug;

	void Start()
    {
       
    }

	void FixedUpdate()
	{
		GetMousePos();

		// The velocity that closes the gap in one step, capped: with maxDeltaDistance 0.5, a
		// target 2 away and a 0.02 step, it is 0.5 / 0.02 = 25 along the gap.
		velocity = Vector3.ClampMagnitude(Player3D.mousePos - hand.position, maxDeltaDistance) / Time.fixedDeltaTime;
		velocity += rb.velocity;
		velocity += lastHandVel * Time.fixedDeltaTime;
		// Acceleration is only drawn for debugging; lastVelocity is saved after UpdatePosition for
		// the next step's difference.
		Vector3 accel = (rb.velocity - lastVelocity) / Time.fixedDeltaTime;

		if (debug)
			Debug.DrawLine(transform.position, transform.position + accel * accellMultiplier);

		UpdatePosition();
		lastVelocity = rb.velocity;
	}

    /// <summary>
    /// Controllers 1 and 2 read joystick axes and aim up to 2 units from this object; any other
    /// value projects the mouse onto z = 0. macOS reads its own axis names.
    /// </summary>
    private void GetMousePos()
    {
        Vector3 joystickPos;
		if (GameMaster.operatingSystem == "Windows" || GameMaster.operatingSystem == "Linux" || GameMaster.operatingSystem == "Other") 
		{
			switch (GameMaster.controller)
			{
				case 1: //using PS4
						joystickPos = new Vector3(Input.GetAxisRaw("JoyHorizontal"), Input.GetAxisRaw("JoyVertical"), 0);
						Player3D.mousePos = transform.position + joystickPos * 2f;
					break;

				case 2: //using Xbox
						joystickPos = new Vector3(Input.GetAxisRaw("JoyHorizontalXB"), Input.GetAxisRaw("JoyVerticalXB"), 0);
						Player3D.mousePos = transform.position + joystickPos * 2f;
					break;

				default: //Not using Controller
						Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
						Plane zeroPlane = new Plane(Vector3.forward, Vector3.zero);

						float distanceFromCamera;
						zeroPlane.Raycast(mouseRay, out distanceFromCamera);

						Player3D.mousePos = mouseRay.GetPoint(distanceFromCamera);
						// Clamps the aim to 2 units from the body: a mouse 5 units to the right
						// becomes 2 units to the right.
						Player3D.mousePos = Vector3.ClampMagnitude(Player3D.mousePos - transform.position, 2) + transform.position;
					break;
			}
		} else if (GameMaster.operatingSystem == "MacOS")
		{
			switch (GameMaster.controller)
			{
				case 1: //using PS4
						joystickPos = new Vector3(Input.GetAxisRaw("JoyHorizontalMac"), Input.GetAxisRaw("JoyVerticalMac"), 0);
						Player3D.mousePos = transform.position + joystickPos * 2f;
					break;

				case 2: //using Xbox
						joystickPos = new Vector3(Input.GetAxisRaw("JoyHorizontalXBMac"), Input.GetAxisRaw("JoyVerticalXBMac"), 0);
						Player3D.mousePos = transform.position + joystickPos * 2f;
					break;

				default: //Not using Controller
						Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
						Plane zeroPlane = new Plane(Vector3.forward, Vector3.zero);

						float distanceFromCamera;
						zeroPlane.Raycast(mouseRay, out distanceFromCamera);

						Player3D.mousePos = mouseRay.GetPoint(distanceFromCamera);
						Player3D.mousePos = Vector3.ClampMagnitude(Player3D.mousePos - transform.position, 2) + transform.position;
					break;
			}
		} else {//For other OS
				switch (GameMaster.controller)
			{
				case 1: //using PS4
						joystickPos = new Vector3(Input.GetAxisRaw("JoyHorizontal"), Input.GetAxisRaw("JoyVertical"), 0);
						Player3D.mousePos = transform.position + joystickPos * 2f;
					break;

				case 2: //using Xbox
						joystickPos = new Vector3(Input.GetAxisRaw("JoyHorizontalXB"), Input.GetAxisRaw("JoyVerticalXB"), 0);
						Player3D.mousePos = transform.position + joystickPos * 2f;
					break;

				default: //Not using Controller
						Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
						Plane zeroPlane = new Plane(Vector3.forward, Vector3.zero);

						float distanceFromCamera;
						zeroPlane.Raycast(mouseRay, out distanceFromCamera);

						Player3D.mousePos = mouseRay.GetPoint(distanceFromCamera);
						Player3D.mousePos = Vector3.ClampMagnitude(Player3D.mousePos - transform.position, 2) + transform.position;
					break;
			}
		}
    }

	private void UpdatePosition()
	{
		lastHandVel = Vector3.zero;
		RaycastHit hit;
		Vector3 deltaDistance = velocity * Time.fixedDeltaTime;
		if(Physics.SphereCast(hand.position - velocity.normalized * rayPreDist, sphereCastRadius, velocity.normalized, out hit, deltaDistance.magnitude + rayPreDist - sphereCastRadius, layerMask))
		{
			if (hit.collider.isTrigger == true)
				Debug.Log("Player colliding with trigger! CAN YOU PLEASE FIX YOUR DANG BROKEN GAME! IT IS LITTTTTEWALLY UNPLAYABLE!! CHANGE THE LAYER ALREADY!!");

			Vector3 force = velocity;
			// The cosine of the angle to the reversed normal, times speed, gives the speed into
			// the surface, pointed outward: velocity (5, -10, 0) into a floor with normal (0, 1,
			// 0) gives (0, 10, 0).
			Vector3 normalForce = Mathf.Cos(Vector3.SignedAngle(force.normalized, -hit.normal, Vector3.forward) * Mathf.Deg2Rad) * force.magnitude * hit.normal;


			if (debug)
			{
				Debug.Log("hit");
				Debug.Log("Normal: " + normalForce.magnitude + " | Force: " + force.magnitude + " | Angle: " + Vector3.Angle(force.normalized, -hit.normal) + " | Angle: " + Vector3.Angle(force.normalized, -hit.normal));

				DrawDir(hand.position, force * Time.fixedDeltaTime, Color.red);
				DrawDir(hand.position, normalForce * Time.fixedDeltaTime, Color.blue);
				DrawDir(hand.position, (normalForce + force) * Time.fixedDeltaTime, Color.green);
			}

			lastHandVel += hit.normal * force.magnitude;
			hand.position = hit.point + hit.normal * sphereCastRadius;


			if(!colliding)
			{
				SlapSound(normalForce.magnitude);
				colliding = true;
			}

			// Pushes the body away from the surface; a hit rigidbody gets the opposite force at
			// the contact point.
			rb.AddForce(normalForce);

			// Adding normalForce cancels the inward part and leaves the slide: the (5, -10, 0)
			// example slides by (5, 0, 0) times the step time.
			SlideRay((normalForce + force) * Time.fixedDeltaTime, hit.collider, normalForce, hit.point);


			if (hit.rigidbody != null)
				hit.rigidbody.AddForceAtPosition(-normalForce, hit.point);


		}
		else
		{
			if(colliding)
			{
				
				
				colliding = false;
			}

			// With no hit, the hand moves the step's distance less one radius, never backward: a
			// 0.005 step with radius 0.01 leaves it in place.
			hand.position += deltaDistance.normalized * Mathf.Max(0, deltaDistance.magnitude - sphereCastRadius);

		}
	}

	private void SlideRay(Vector3 dir, Collider col, Vector3 normalForce, Vector3 point)
	{
		// The slide shrinks with the hit surface's dynamic friction: a friction of 0.6 leaves 40%
		// of it.
		dir = dir * (1 - col.material.dynamicFriction);

		RaycastHit hit;
		if (Physics.SphereCast(hand.position - dir.normalized * rayPreDist, sphereCastRadius, dir.normalized, out hit, dir.magnitude + rayPreDist - sphereCastRadius, layerMask))
			hand.position = hit.point + hit.normal * sphereCastRadius;
		else
			hand.position += dir.normalized * Mathf.Max(0, dir.magnitude - sphereCastRadius);
	}

	private void SlapSound(float intensity)
	{
		audioSource.clip = slapSound.AudioClip;
		audioSource.volume = slapSound.Volume * intensity;
		// Squaring makes soft contacts much quieter: Volume 0.5 at intensity 1 gives 0.5, then
		// 0.25.
		audioSource.volume *= audioSource.volume;
		audioSource.pitch = slapSound.Pitch;
		audioSource.Play();

	}


	void DrawDir(Vector3 start, Vector3 direction, float duration)
	{
		Debug.DrawLine(start, start + direction.normalized * duration);
	}
	void DrawDir(Vector3 start, Vector3 direction)
	{
		Debug.DrawLine(start, start + direction);
	}
	void DrawDir(Vector3 start, Vector3 direction, Color color)
	{
		Debug.DrawLine(start, start + direction, color);
	}

}
