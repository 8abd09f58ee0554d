/*
 * Places and spins a wheel mesh to follow its WheelCollider, raycasting down to find the ground.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
	public WheelCollider wCollider;
	public float sus;
	private float wheelRotation;

	// Use this for initialization
	public void Awake () 
	{
		wheelRotation = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		RaycastHit hit;
		Vector3 hitPos;
		
		if(Physics.Raycast(wCollider.transform.position, -wCollider.transform.up, out hit, wCollider.radius + wCollider.suspensionDistance + sus))
		{
			hitPos = hit.point + wCollider.transform.up * wCollider.radius;
		}
		
		else
		{
			// With no ground hit, the wheel hangs at full suspension travel.
			hitPos = wCollider.transform.position - wCollider.transform.up * wCollider.suspensionDistance;
		}
		
		transform.position = hitPos;
		transform.rotation = wCollider.transform.rotation * Quaternion.Euler(wheelRotation, wCollider.steerAngle, 0);
		// Degrees per second equal rpm times 360/60, so 100 rpm turns the mesh 600 degrees per
		// second.
		wheelRotation += wCollider.rpm * 6 * Time.deltaTime;
	}
}
