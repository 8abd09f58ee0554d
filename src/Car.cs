/*
 * Drives a four-wheel car from on-screen touch buttons and reports crashes, lost cargo and pauses
 * to the scene's game script. Awake looks up the buttons by object name, and Start sets up the
 * body and the wheel brakes. On each physics step, FixedUpdate turns touches into steering and
 * into one of brake, forward, reverse or coast. Crashed, LostObject, OutOfTime, Clear and Pauses
 * set flags that FixedUpdate reads to stop driving.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	public WheelCollider frontRight;
	public WheelCollider frontLeft;
	public WheelCollider backRight;
	public WheelCollider backLeft;
	public float maxAngle;
	public float maxTorque;
	public int brakeTorque;
	[HideInInspector]
	public float wheelAngle;
	public float turnSpeed;

	[HideInInspector]
	public bool lostObj = false, crashed = false,outOfTime = false, clear = false;
	[HideInInspector]
	public game gameScript;

	[HideInInspector]
	public bool pause = false;

	public GUITexture gasButton, brakeButton, leftTurnButton, rightTurnButton;
	public float originalWidth = 1024f;
    public float originalHeight = 768f;
    private Vector3 scale;

	/// <summary>
	/// Latched touch inputs: motorGeriTouch is -1 while reversing, motorInputTouch is 1 while
	/// accelerating, and both are 0 otherwise.
	/// </summary>
	public int motorGeriTouch, motorInputTouch;

	public float brakePower = 200;

	public void Awake()
	{
		gasButton = GameObject.Find("gaz").guiTexture;
		brakeButton = GameObject.Find("firen").guiTexture;
		leftTurnButton = GameObject.Find("leftdir").guiTexture;
		rightTurnButton = GameObject.Find("rightdir").guiTexture;

		if(leftTurnButton == null)
			Debug.Log("left button NOT FOUND!!!");
		else
			Debug.Log("left button found...");

		if(rightTurnButton == null)
			Debug.Log("right button NOT FOUND!!!");
		else
			Debug.Log("right button found...");
		
		if(gasButton == null)
			Debug.Log("gas button NOT FOUND!!!");
		else
			Debug.Log("gas button found...");
	}

	void Start () 
	{
		// Moves the centre of mass slightly below the body origin.
		rigidbody.centerOfMass = new Vector3(0, -0.05f, 0);
		gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
		Debug.Log("selamun aleykum aziz din kardesim...");

		//base brake
		backRight.brakeTorque = brakeTorque * 0.5f;
		backLeft.brakeTorque = brakeTorque * 0.5f;
		frontRight.brakeTorque = brakeTorque * 0.5f;
		frontLeft.brakeTorque = brakeTorque * 0.5f;

		//zevbiyetli motor
		backRight.motorTorque = 0;
		backLeft.motorTorque = 0;
		frontLeft.motorTorque = 0;
		frontRight.motorTorque = 0;
	}

	void FixedUpdate () 
	{
		// Every step starts with a 500 brake on all wheels, and only the forward and reverse
		// branches below release it, so the car slows when coasting.
		int safeBreak = 500;
		backLeft.brakeTorque = safeBreak;
		backRight.brakeTorque = safeBreak;
		frontLeft.brakeTorque = safeBreak;
		frontRight.brakeTorque = safeBreak;

		//CAR CONTROLS FOR MOBILE

		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{ 	//accelaretor button initialization
				// Only a Stationary touch sets a flag, so a finger that keeps moving on the button
				// does not press it; any touch that ends, anywhere on screen, clears it.
				if(touch.phase == TouchPhase.Stationary && brakeButton.HitTest(touch.position))
				{  
					motorGeriTouch = -1; 
				}
				else if(touch.phase == TouchPhase.Ended && brakeButton != null) 
				{	
					motorGeriTouch = 0;
				}
				if(touch.phase == TouchPhase.Stationary && gasButton.HitTest(touch.position))
				{  
					motorInputTouch = 1; 
				}
				else if(touch.phase == TouchPhase.Ended && gasButton != null) 
				{	
					motorInputTouch = 0;
				}
				//Turning control
				if(leftTurnButton.GetScreenRect().Contains(touch.position))
				{	
					// The clamp applies only once the limit is reached, so the angle can pass
					// maxAngle by one step before snapping back; with turnSpeed 60 and a 0.02 s
					// step, that step is 1.2 degrees.
					if(wheelAngle <= -maxAngle)
						wheelAngle = -maxAngle;
					else
						wheelAngle -= turnSpeed * Time.deltaTime;
				
					frontRight.steerAngle = wheelAngle;
					frontLeft.steerAngle = wheelAngle;
				}
				else if(rightTurnButton.GetScreenRect().Contains(touch.position))
				{
					if(wheelAngle >= maxAngle)
						wheelAngle =  maxAngle;
					else
						wheelAngle += turnSpeed * Time.deltaTime;
					
					frontRight.steerAngle = wheelAngle;
					frontLeft.steerAngle = wheelAngle;
				}
			}
		}
		else 
		{
			// With no touches both drive flags drop to zero, while wheelAngle keeps its last
			// value.
			motorGeriTouch = 0;
			motorInputTouch = 0;
		}
		//Motor Control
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
		//baz hareket kontrolu
		else if(motorInputTouch !=0 && crashed == false && lostObj == false && outOfTime == false && clear == false && pause == false)
		{	
			backRight.brakeTorque = 0;
			backLeft.brakeTorque = 0;
			frontRight.brakeTorque = 0;
			frontLeft.brakeTorque = 0;
			
			// Torque scales with the step length, so maxTorque 5000 and a 0.02 s step give 100 per
			// wheel.
			backRight.motorTorque = (maxTorque * motorInputTouch * Time.deltaTime);
			backLeft.motorTorque = (maxTorque * motorInputTouch * Time.deltaTime );
			frontRight.motorTorque = (maxTorque * motorInputTouch * Time.deltaTime);
			frontLeft.motorTorque = (maxTorque * motorInputTouch * Time.deltaTime );
			
		}
		//geri gitme kontrolu
		else if(motorGeriTouch != 0 && crashed == false && lostObj == false && outOfTime == false && clear == false && pause == false )
		{
			backRight.brakeTorque = 0;
			backLeft.brakeTorque = 0;
			frontRight.brakeTorque = 0;
			frontLeft.brakeTorque = 0;
			
			backRight.motorTorque = (maxTorque * motorGeriTouch * Time.deltaTime);
			backLeft.motorTorque = (maxTorque * motorGeriTouch * Time.deltaTime);
			frontRight.motorTorque = (maxTorque * motorGeriTouch * Time.deltaTime);
			frontLeft.motorTorque = (maxTorque * motorGeriTouch * Time.deltaTime);
		}

		else 
		{	
			backRight.motorTorque = 0;
			backLeft.motorTorque = 0;
			frontLeft.motorTorque = 0;
			frontRight.motorTorque = 0;
			
		}
	}

	void Update () 
	{		
		// A dot product below 0.5 means the car's up axis is tilted more than 60 degrees from
		// vertical.
		if(Vector3.Dot(transform.up, Vector3.up) < 0.5f)
				Crashed();
	}

	void OnCollisionEnter(Collision col)
	{
		string colliderTag = col.gameObject.tag;
		
		// Hitting any object with one of these tags counts as a crash.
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
	//called when the level time is over
	public void OutOfTime()
	{	
		outOfTime = true;
	}
	//called when the mission pass the level 
	public void Clear()
	{
		clear = true;
	}
	
	public void Pauses()
	{	
		pause = true;
		if(gameScript != null)
			gameScript.Pause();
	}
}
