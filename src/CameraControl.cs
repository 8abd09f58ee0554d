/*
 * Orbits the main camera around the car tagged car, lets two touch buttons change the orbit angle,
 * and keeps the camera aimed at the car.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	public GameObject cam, car;
	public float height = 2, radius = 2;	
	public float theta;

	public GUITexture leftButton, rightButton;

	void Start()
	{
		cam = GameObject.Find("Main Camera");
		car = GameObject.FindGameObjectWithTag("car");
		leftButton = GameObject.Find("solyon").guiTexture;
		rightButton = GameObject.Find("sagyon").guiTexture;
	}

	void Update () 
	{
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{ 
				if(leftButton.GetScreenRect().Contains(touch.position))
					theta -= 1 * Time.deltaTime;
				else if(rightButton.GetScreenRect().Contains(touch.position))
					theta += 1 * Time.deltaTime;
				}
			}	

		// Car yaw in radians; subtracting it from theta makes the orbit turn with the car, so
		// theta 0 and yaw 0 put the camera radius units along +x and height units up.
		float carAngle = 3.14f * car.transform.eulerAngles.y / 180;
	  	Vector3 pos = car.transform.position;
     	pos.x += radius * Mathf.Cos(theta - carAngle);
     	pos.y += height;
     	pos.z += radius * Mathf.Sin(theta - carAngle);
        cam.transform.position = pos;
		//calculated in 2D for rotation but 3rd dimention differs due to the t track
        	cam.transform.LookAt(car.transform);
	}
}
