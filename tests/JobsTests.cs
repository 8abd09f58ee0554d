// One test a job of ../shared/jobs.md, then the rules and branches that they rest on. Each test builds the
// example's scene (Scene.Build) and plays the engine: it sets a frame's input and sends the messages. The
// stand-in keeps static state, so the tests stay in this one class, which runs them one at a time.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so this constructor runs before every test and each
/// test starts from a fresh scene with reset input and time.
/// </summary>
public class JobsTests
{
	readonly Car car;
	readonly Car2 car2;

	public JobsTests()
	{
		Scene.Build();
		car = Scene.car;
		car2 = Scene.car2;
	}

	static Touch Hold(string button) { return Scene.Press(button, TouchPhase.Stationary); }

	/// <summary>
	/// Replaces the whole touch array, so any finger not passed counts as lifted; with no arguments
	/// it plays a frame with no touch. Only the touch truck gets this FixedUpdate.
	/// </summary>
	void TouchStep(params Touch[] touches)
	{
		Input.touches = touches;
		car.gameObject.SendMessage("FixedUpdate");
	}

	/// <summary>
	/// dynamic lets one helper read the four wheel fields of both Car and Car2. Each wheel must
	/// match to three decimal places.
	/// </summary>
	static void Drives(dynamic truck, float torque, float brake)
	{
		foreach(WheelCollider wheel in new WheelCollider[] { truck.frontRight, truck.frontLeft, truck.backRight, truck.backLeft })
		{
			Assert.Equal(torque, wheel.motorTorque, 3);
			Assert.Equal(brake, wheel.brakeTorque, 3);
		}
	}

	static void At(double x, double y, double z, Vector3 v)
	{
		Assert.Equal(x, v.x, 3);
		Assert.Equal(y, v.y, 3);
		Assert.Equal(z, v.z, 3);
	}

	/// <summary>
	/// The tag doubles as the object's name.
	/// </summary>
	static Collision Hit(string tag) { return new Collision { gameObject = new GameObject(tag) { tag = tag } }; }

	[Fact]
	public void TouchDriving()
	{
		// Expected: gaz Stationary or Moved gives torque 20 and no brake; gaz Ended brakes at 500;
		// firen gives -20; and with no touch the truck brakes at 500.
		Assert.Equal(-0.05f, car.rigidbody.centerOfMass.y);
		Assert.Same(Scene.level, car.gameScript);
		TouchStep(Hold("gaz"));
		Drives(car, 20, 0);
		TouchStep(Scene.Press("gaz", TouchPhase.Moved));
		Drives(car, 20, 0);
		TouchStep(Scene.Press("gaz", TouchPhase.Ended));
		Drives(car, 0, 500);
		TouchStep(Hold("firen"), Hold("leftdir"));
		Drives(car, -20, 0);
		// One frame of leftdir moves the steer from 0 to -1, and one frame of rightdir brings it
		// back to 0.
		Assert.Equal(-1, car.frontLeft.steerAngle, 3);
		TouchStep();
		Drives(car, 0, 500);
		TouchStep(Hold("rightdir"));
		Assert.Equal(0, car.frontRight.steerAngle, 3);
	}

	[Fact]
	public void KeyboardDriving()
	{
		car2.cogPos = -0.3f;
		car2.gameObject.SendMessage("Start");
		Assert.Equal(-0.3f, car2.rigidbody.centerOfMass.y);
		// Half reverse on the axis is expected to give half the touch truck's torque, -10.
		// Steering moves one degree a frame, as it does on the touch truck.
		Input.axes["Vertical"] = -0.5f;
		Input.axes["Horizontal"] = 1;
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, -10, 0);
		Assert.Equal(1, car2.frontLeft.steerAngle, 3);
		// With the axes cleared, the truck is expected to brake at 500 while the steer stays at 1
		// rather than returning to 0.
		Input.axes.Clear();
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, 0, 500);
		Assert.Equal(1, car2.frontRight.steerAngle, 3);
	}

	[Fact]
	public void SteeringIsCappedAtMaxAngle()
	{
		// At one degree a frame, 40 frames would reach -40 uncapped, and the 80 frames back would
		// pass +30 after 60. Both trucks are expected to stop at maxAngle 30; each loop plays a
		// frame of the touch truck through TouchStep and of car2 through the axis.
		for(int i = 0; i < 40; i++)
		{
			TouchStep(Hold("leftdir"));
			Input.axes["Horizontal"] = -1;
			car2.gameObject.SendMessage("FixedUpdate");
		}
		Assert.Equal(-30, car.frontLeft.steerAngle, 3);
		Assert.Equal(-30, car2.frontLeft.steerAngle, 3);
		for(int i = 0; i < 80; i++)
		{
			TouchStep(Hold("rightdir"));
			Input.axes["Horizontal"] = 1;
			car2.gameObject.SendMessage("FixedUpdate");
		}
		Assert.Equal(30, car.frontRight.steerAngle, 3);
		Assert.Equal(30, car2.frontRight.steerAngle, 3);
	}

	[Fact]
	public void SpaceBrakesFullyOverTheGas()
	{
		// Space stays held for both trucks' frames and must win over the gas, leaving no torque
		// and the full brakeTorque of 2000.
		Input.keys.Add(KeyCode.Space);
		TouchStep(Hold("gaz"));
		Drives(car, 0, 2000);
		Input.axes["Vertical"] = 1;
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, 0, 2000);
	}

	[Fact]
	public void CrashDetection()
	{
		// A 70 degree roll about z is expected to count as a crash; afterwards the truck ignores
		// full gas and brakes at 500.
		car2.transform.rotation = Quaternion.Euler(0, 0, 70);
		car2.gameObject.SendMessage("Update");
		Assert.True(car2.crashed);
		Assert.True(Scene.level.crashed);
		Input.axes["Vertical"] = 1;
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, 0, 500);

		car.gameObject.SendMessage("OnCollisionEnter", Hit("wall"));
		Assert.True(car.crashed);
		TouchStep(Hold("gaz"));
		Drives(car, 0, 500);
	}

	[Fact]
	public void OnlyObstaclesAndTiltsOverSixtyDegreesCrash()
	{
		// The tags "road" and "Untagged" and 50 degree tilts about x or z must not crash; a 70
		// degree pitch and a "block" hit must.
		car.gameObject.SendMessage("OnCollisionEnter", Hit("road"));
		car2.gameObject.SendMessage("OnCollisionEnter", Hit("Untagged"));
		car.transform.rotation = Quaternion.Euler(50, 0, 0);
		car2.transform.rotation = Quaternion.Euler(0, 0, -50);
		car.gameObject.SendMessage("Update");
		car2.gameObject.SendMessage("Update");
		Assert.False(car.crashed || car2.crashed || Scene.level.crashed);

		car.transform.rotation = Quaternion.Euler(70, 0, 0);
		car.gameObject.SendMessage("Update");
		car2.gameObject.SendMessage("OnCollisionEnter", Hit("block"));
		Assert.True(car.crashed && car2.crashed);
	}

	[Theory]
	[InlineData("LostObject", 500)]
	[InlineData("Pauses", 500)]
	[InlineData("OutOfTime", 500)]
	[InlineData("Clear", 2000)]
	public void LevelEventsStopTheTouchTruck(string levelEvent, float brake)
	{
		// Each event is sent, then the gas is held. Clear brakes at the full 2000 and the other
		// events at 500; only LostObject marks the cargo lost, and only Pauses pauses and sets
		// Time.timeScale to 0.
		car.gameObject.SendMessage(levelEvent);
		TouchStep(Hold("gaz"));
		Drives(car, 0, brake);
		Assert.Equal(levelEvent == "LostObject", Scene.level.cargoLost);
		Assert.Equal(levelEvent == "Pauses", Scene.level.paused);
		Assert.Equal(levelEvent == "Pauses" ? 0 : 1, Time.timeScale);
	}

	[Fact]
	public void LevelEventsOfTheKeyboardTruck()
	{
		Input.axes["Vertical"] = 1;
		car2.LostObject();
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, 0, 500);
		// lostObj is cleared by hand before the next event. Pauses must still reach the level,
		// which keeps cargoLost from before.
		car2.lostObj = false;
		car2.Pauses();
		Assert.True(Scene.level.cargoLost && Scene.level.paused);
		car2.OutOfTime();
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, 0, 500);
		car2.Clear();
		car2.gameObject.SendMessage("FixedUpdate");
		Drives(car2, 0, 2000);
	}

	[Fact]
	public void TrailerHitch()
	{
		// "f" stays in keysDown for both Updates, so the second is a second press. The first
		// hitches the guide, moving it 0.2 onto the hook at z -3, and the second unhitches it.
		Input.keysDown.Add("f");
		car2.gameObject.SendMessage("Update");
		Assert.True(Scene.guide.rigidbody.isKinematic);
		Assert.Same(Scene.hook.transform, Scene.guide.transform.parent);
		At(10, 1, -3, Scene.guide.transform.position);
		car2.gameObject.SendMessage("Update");
		Assert.False(Scene.guide.rigidbody.isKinematic);
		Assert.Null(Scene.guide.transform.parent);
	}

	[Fact]
	public void FTooFarFromTheHookDoesNothing()
	{
		// 0.5 from the hook instead of Build's 0.2, and F must leave the guide unhitched.
		Scene.guide.transform.position = new Vector3(10, 1, -3.5f);
		Input.keysDown.Add("f");
		car2.gameObject.SendMessage("Update");
		Assert.False(Scene.guide.rigidbody.isKinematic);
		Assert.Null(Scene.guide.transform.parent);
	}

	[Fact]
	public void CameraCycling()
	{
		Assert.Equal("Main Camera", Scene.Showing());
		// On this 640 by 400 screen, the click at (605, 375) from the bottom left lands at y 25
		// from the top in GUI terms. It stays set, so each of the four OnGUI calls is a press,
		// stepping through front, left, right and back to main, with whichCamera back at 1. A
		// click in the middle presses nothing.
		Screen.width = 640;
		Screen.height = 400;
		Input.click = new Vector2(605, 375);
		string[] seen = Enumerable.Range(0, 4).Select(i => { Scene.mainCamera.SendMessage("OnGUI"); return Scene.Showing(); }).ToArray();
		Assert.Equal(new[] { "front camera", "left camera", "right camera", "Main Camera" }, seen);
		Assert.Equal(1, Scene.changer.whichCamera);
		Input.click = new Vector2(320, 200);
		Scene.mainCamera.SendMessage("OnGUI");
		Assert.Equal("Main Camera", Scene.Showing());
		Assert.Equal(1, Scene.changer.whichCamera);
	}

	[Fact]
	public void OrbitCamera()
	{
		// One frame of sagyon is expected to put the camera 2 from the truck, at height 2 and
		// angle 0.02 - 1.57 = -1.55 radians, about (1.04, 2, -1.0). It should look straight at the
		// truck: its forward vector's dot with the offset equals the offset's length. One frame of
		// solyon takes theta back to 0.
		car.transform.position = new Vector3(1, 0, 1);
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.touches = new[] { Hold("sagyon") };
		Scene.mainCamera.SendMessage("Update");
		double angle = 0.02 - 1.57;
		Vector3 at = Scene.mainCamera.transform.position;
		At(1 + 2 * Math.Cos(angle), 2, 1 + 2 * Math.Sin(angle), at);
		Vector3 toTruck = car.transform.position - at;
		Vector3 forward = Scene.mainCamera.transform.rotation * new Vector3(0, 0, 1);
		Assert.Equal(Vector3.Distance(toTruck, Vector3.zero), Vector3.Dot(forward, toTruck), 3);

		Input.touches = new[] { Hold("solyon") };
		Scene.mainCamera.SendMessage("Update");
		Assert.Equal(0, Scene.mainCamera.GetComponent<CameraControl>().theta, 4);
	}

	[Fact]
	public void WheelVisuals()
	{
		// wheels[0] is the touch truck's front right wheel. With steer 20 and 100 rpm, two Updates
		// are expected to give angles (12, 20, 0) and a position 0.1 below the collider. After the
		// collider moves to y 5, the wheel sits at 4.8.
		Wheel wheel = Scene.wheels[0];
		car.frontRight.steerAngle = 20;
		car.frontRight.rpm = 100;
		wheel.gameObject.SendMessage("Update");
		wheel.gameObject.SendMessage("Update");
		At(1, 0.4, 2, wheel.transform.position);
		At(12, 20, 0, wheel.transform.eulerAngles);

		car.frontRight.transform.position = new Vector3(1, 5, 2);
		wheel.gameObject.SendMessage("Update");
		At(1, 4.8, 2, wheel.transform.position);
	}
}
