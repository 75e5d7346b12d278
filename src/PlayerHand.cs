/*
 * Each physics step turns this object toward the mouse on the z = 0 plane and places a target up
 * to 2 units ahead. A probe then moves from its position toward the target. A blocking surface
 * stops the probe and pushes the player; an object in the way is pushed toward the target;
 * otherwise the probe reaches the target.
 */
using UnityEngine;

public class PlayerHand : MonoBehaviour
{
    [SerializeField] private Rigidbody player;
    [SerializeField] private Transform targetHand;

    public Transform col;

    public float maxVel;
    public float pushMultiplier;
    public float maxPushDist;
    public LayerMask layerMask;
    public LayerMask objectMask;

    public float objectForce;
    public Vector3 mousePos = Vector3.zero;

	private void FixedUpdate()
	{
		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		Plane zeroPlane = new Plane(Vector3.forward, Vector3.zero);

		float distanceFromCamera;
		zeroPlane.Raycast(mouseRay, out distanceFromCamera);

		mousePos = mouseRay.GetPoint(distanceFromCamera);

		Vector3 toPoint = mousePos - transform.position;

		// RotateTowards takes radians, so 100 times a 0.02 step allows 2 radians of turn per step.
		float targetAngle = 100f * Time.deltaTime;

		Vector3 newDir = Vector3.RotateTowards(transform.right, toPoint, targetAngle, 0.0f);

		// The turned right vector becomes the forward axis, and the target is placed along that
		// axis.
		transform.rotation = Quaternion.LookRotation(newDir);

		float distance = Mathf.Clamp(Vector3.Distance(transform.position, mousePos),0,2);
		targetHand.localPosition = new Vector3(0, 0, distance);

		


		RaycastHit hit;

		if (Physics.Raycast(col.position, (targetHand.position - col.position).normalized, out hit, Vector3.Distance(col.position, targetHand.position), layerMask)) 
		{
			Debug.DrawLine(col.position, hit.point, Color.blue);
			Debug.DrawLine(hit.point, targetHand.position, Color.red);

			Vector3 forceA = (col.position - targetHand.position).normalized * pushMultiplier;
			Vector3 forceB = (hit.normal).normalized * pushMultiplier;
			Vector3 forceC = Vector3.zero;

			// Takes the per-axis maximum of the push back from the target and the surface normal,
			// with z left at 0: (0.6, 0.8) and (0, 1) give (0.6, 1).
			if (forceA.x > forceB.x)
				forceC.x = forceA.x;
			else
				forceC.x = forceB.x;

			if(forceA.y > forceB.y)
				forceC.y = forceA.y;
			else
				forceC.y = forceB.y;

			player.AddForce(forceC);

			col.position = hit.point;
		} else if (Physics.Raycast(col.position, (targetHand.position - col.position).normalized, out hit, Vector3.Distance(col.position, targetHand.position), objectMask))
		{
			Debug.DrawLine(col.position, hit.point, Color.yellow);
			Debug.DrawLine(hit.point, targetHand.position, Color.red);

			if (hit.collider.GetComponent<Rigidbody>())
			{
				Rigidbody body = hit.collider.GetComponent<Rigidbody>();
				// The push grows with the distance left between the hit point and the target.
				body.AddForceAtPosition((targetHand.position - hit.point) * objectForce, hit.point);
			}

			col.position = hit.point;

		}
		else
		{

			Debug.DrawLine(col.position, targetHand.position, Color.green);	
			col.position = targetHand.position;
		}
	}

}
