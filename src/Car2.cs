/*
 * Keyboard version of the car controller: the Vertical axis drives all four wheels forward or
 * backward, Horizontal steers the front wheels, and Space brakes. Update also lets F couple or
 * uncouple a trailer when the objects tagged guide and hook are close. It flags a crash when the
 * car tips over or hits an obstacle and passes it to the game script.
 */
using UnityEngine;

public class Car2 : MonoBehaviour {

	public WheelCollider frontRight;
	public WheelCollider frontLeft;
	public WheelCollider backRight;
	public WheelCollider backLeft;
	/// <summary>
	/// Height of the centre of mass, applied once in Start.
	/// </summary>
	public float cogPos = -0.05f;
	public float maxAngle;
	public float maxTorque;
	public int brakeTorque;

	[HideInInspector]
	public float wheelAngle;
	public float turnSpeed;

	[HideInInspector]
	public bool lostObj = false, crashed = false,outOfTime = false, clear = false;
	public bool pause = false;
	[HideInInspector]
	public game gameScript;

	
	void Start () 
	{
		rigidbody.centerOfMass = new Vector3(0, cogPos, 0);
		gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	}

	void FixedUpdate () 
	{
		// As in the touch controller, a 500 brake holds on every step unless the drive branch
		// below releases it.
		int safeBreak = 500;
		backLeft.brakeTorque = safeBreak;
		backRight.brakeTorque = safeBreak;
		frontLeft.brakeTorque = safeBreak;
		frontRight.brakeTorque = safeBreak;

	
		//brake test
	    if (Input.GetKey (KeyCode.Space) || clear == true)
		{
		  backLeft.brakeTorque = brakeTorque; 
		  backRight.brakeTorque = brakeTorque;
	      frontLeft.brakeTorque = brakeTorque;
		  frontRight.brakeTorque = brakeTorque;
		  backLeft.motorTorque = 0;
		  backRight.motorTorque = 0;
		  frontLeft.motorTorque = 0;
		  frontRight.motorTorque = 0;
		}	
		//gaz kontrolu

		else if (Input.GetAxis("Vertical") != 0 && crashed == false && lostObj == false && outOfTime == false && clear == false)
		{	
			backRight.brakeTorque = 0;
			backLeft.brakeTorque = 0;
			frontRight.brakeTorque = 0;
			frontLeft.brakeTorque = 0;

			// Negative axis values give negative torque, so this branch also reverses; axis -1
			// with maxTorque 5000 and a 0.02 s step gives -100.
			backRight.motorTorque = maxTorque * Input.GetAxis("Vertical") * Time.deltaTime;
			backLeft.motorTorque = maxTorque * Input.GetAxis("Vertical") * Time.deltaTime;
			frontRight.motorTorque = maxTorque * Input.GetAxis("Vertical") * Time.deltaTime;
			frontLeft.motorTorque = maxTorque * Input.GetAxis("Vertical") * Time.deltaTime;
		}
		else 
		{	
			backRight.motorTorque = 0;
			backLeft.motorTorque = 0;
			frontLeft.motorTorque = 0;
			frontRight.motorTorque = 0;
			
		}
		
		if (Input.GetAxis("Horizontal") != 0)
		{	float axis = Input.GetAxis("Horizontal");
			// Only the sign of the axis is used: the angle moves at turnSpeed per second and is
			// pulled back to maxAngle once it reaches or passes it.
			if(axis < 0)
				if(wheelAngle <= -maxAngle)
					wheelAngle = -maxAngle;
				else
					wheelAngle -= turnSpeed * Time.deltaTime;

			if(axis > 0)
				if(wheelAngle >= maxAngle)
					wheelAngle =  maxAngle;
				else
					wheelAngle += turnSpeed * Time.deltaTime;

			frontRight.steerAngle = wheelAngle;
			frontLeft.steerAngle = wheelAngle;	
		}
	}

	void Update () 
	{
		if(Input.GetKeyDown("f") && GameObject.FindGameObjectWithTag("guide") != null)
		{	
			GameObject guide = GameObject.FindGameObjectWithTag("guide");
			GameObject hook = GameObject.FindGameObjectWithTag("hook");
			float distance = Vector3.Distance(guide.transform.position,hook.transform.position);
		
			// Within 0.3 units the F key toggles the link: a non-kinematic guide gets
			// MakeConnection, a kinematic one DisconnectTrailer.
			if(distance < 0.3f)
			{
				if(!guide.rigidbody.isKinematic)
					guide.GetComponent<Guide>().MakeConnection();
				else
					guide.GetComponent<Guide>().DisconnectTrailer();
			}
		}
		
		// A tilt of more than 60 degrees counts as a crash.
		if(Vector3.Dot(transform.up, Vector3.up) < 0.5f)
				Crashed();
	}

	void OnCollisionEnter(Collision col)
	{
		string colliderTag = col.gameObject.tag;
	
		if(colliderTag == "cone" || colliderTag == "baricade" || colliderTag == "crate" || colliderTag == "fence" || colliderTag == "pole" || colliderTag == "wall" || colliderTag == "block" )
			Crashed();	
	}

	public void Crashed()
	{
		crashed = true;
		if(gameScript != null)
			gameScript.Crashed();
	}

	public void LostObject()
	{	
		lostObj = true;
		if(gameScript != null)
			gameScript.CargoLost();
	}

	public void OutOfTime()
	{	
		outOfTime = true;
	}
	public void Pauses()
	{	
		pause = true;
		if(gameScript != null)
			gameScript.Pause();
	}

	public void Clear()
	{
		clear = true;
	}
}
