// The start: plays the engine's part for the scripts in src/. Scene.Build lays out the game's scene with the
// names, tags and inspector values that the scripts look up and sends Start; Main plays a few frames of
// input through SendMessage and prints what the scripts computed. The tests build the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the built scene's parts in static fields so Main and the tests reach them after Build.
/// Each Build overwrites them, so references kept from an earlier build point at objects that
/// GameObject.Find no longer returns.
/// </summary>
public static class Scene
{
	public static Car car;
	public static Car2 car2;
	public static game level;
	public static CameraChanger changer;
	public static GameObject mainCamera, hook, guide;
	/// <summary>
	/// One Wheel per WheelAt call, in call order. Indexes 0 to 3 are the car's front right, front
	/// left, back right and back left wheels; 4 to 7 are the same for car2.
	/// </summary>
	public static List<Wheel> wheels = new List<Wheel>();

	public static void Build()
	{
		// Each reset undoes state that the previous scene or test left behind. ClearScene empties
		// the list that Find and FindGameObjectWithTag search first to last, so an old "gaz" or
		// "game" object can't win a lookup. Time.timeScale goes back to 1 because game.Pause sets
		// it to 0.
		GameObject.ClearScene();
		wheels.Clear();
		Screen.width = 1280;
		Screen.height = 800;
		Time.deltaTime = 0.02f;
		Time.timeScale = 1;
		Input.touches = new Touch[0];
		Input.keys.Clear();
		Input.keysDown.Clear();
		Input.axes.Clear();
		Input.click = null;

		// Button rects are pixels from the bottom left of the 1280 by 800 screen. So "gaz" covers
		// x 1160 to 1260 and y 20 to 120, and the two top-left buttons sit at y 680.
		new GameObject("ground");
		Button("gaz", 1160, 20);
		Button("firen", 1040, 20);
		Button("leftdir", 20, 20);
		Button("rightdir", 140, 20);
		Button("solyon", 20, 680);
		Button("sagyon", 140, 680);
		// Tagged "game" so that a lookup by tag finds it; the tests expect the car's gameScript to
		// be this component.
		level = new GameObject("level") { tag = "game" }.AddComponent<game>();

		// The rigidbody property returns null when no Rigidbody is present, and the tests read
		// car.rigidbody.centerOfMass after Start.
		GameObject truck = new GameObject("truck") { tag = "car" };
		truck.AddComponent<Rigidbody>();
		car = truck.AddComponent<Car>();
		// The wheel colliders sit one unit either side of the truck's centre line and two units
		// fore and aft; car2's use the same offsets around its x of 10.
		car.frontRight = WheelAt(1, 2);
		car.frontLeft = WheelAt(-1, 2);
		car.backRight = WheelAt(1, -2);
		car.backLeft = WheelAt(-1, -2);
		car.maxAngle = 30;
		car.maxTorque = 1000;
		car.brakeTorque = 2000;
		car.turnSpeed = 50;

		GameObject truck2 = new GameObject("truck2");
		truck2.transform.position = new Vector3(10, 0, 0);
		truck2.AddComponent<Rigidbody>();
		car2 = truck2.AddComponent<Car2>();
		car2.frontRight = WheelAt(11, 2);
		car2.frontLeft = WheelAt(9, 2);
		car2.backRight = WheelAt(11, -2);
		car2.backLeft = WheelAt(9, -2);
		car2.maxAngle = 30;
		car2.maxTorque = 1000;
		car2.brakeTorque = 2000;
		car2.turnSpeed = 50;
		// The guide starts 0.2 behind the hook; the tests expect F to hitch at this gap and to do
		// nothing at 0.5.
		hook = new GameObject("hook") { tag = "hook" };
		hook.transform.position = new Vector3(10, 1, -3);
		guide = new GameObject("guide") { tag = "guide" };
		guide.transform.position = new Vector3(10, 1, -3.2f);
		guide.AddComponent<Rigidbody>();
		guide.AddComponent<Guide>();

		// Scene.Showing needs exactly one of the four cameras enabled; after Start the tests
		// expect the main camera alone to show.
		mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<CameraControl>();
		changer = mainCamera.AddComponent<CameraChanger>();
		changer.mainCamera = mainCamera.AddComponent<Camera>();
		changer.frontCamera = new GameObject("front camera").AddComponent<Camera>();
		changer.leftCamera = new GameObject("left camera").AddComponent<Camera>();
		changer.rightCamera = new GameObject("right camera").AddComponent<Camera>();

		// Start goes out only after every object exists, so any lookup by name or tag made in
		// Start sees the whole scene. The level, wheels and guide get no Start message here.
		foreach(GameObject scripted in new[] { truck, truck2, mainCamera })
			scripted.SendMessage("Start");
	}

	static void Button(string name, float x, float y)
	{
		new GameObject(name).AddComponent<GUITexture>().screenRect = new Rect(x, y, 100, 100);
	}

	static WheelCollider WheelAt(float x, float z)
	{
		WheelCollider collider = new GameObject("wheel collider").AddComponent<WheelCollider>();
		collider.transform.position = new Vector3(x, 0.5f, z);
		collider.radius = 0.4f;
		collider.suspensionDistance = 0.2f;
		Wheel visual = new GameObject("wheel").AddComponent<Wheel>();
		visual.wCollider = collider;
		visual.sus = 0.1f;
		wheels.Add(visual);
		return collider;
	}

	// A touch in the middle of the named button.
	public static Touch Press(string button, TouchPhase phase)
	{
		// For "gaz" this gives the rect (1160, 20, 100, 100) and so a touch at (1210, 70). An
		// unknown name throws, because Find then returns null.
		Rect r = GameObject.Find(button).guiTexture.GetScreenRect();
		return new Touch { position = new Vector2(r.x + r.width / 2, r.y + r.height / 2), phase = phase };
	}

	public static string Showing()
	{
		// Single throws unless exactly one camera is enabled.
		return new[] { changer.mainCamera, changer.frontCamera, changer.leftCamera, changer.rightCamera }.Single(c => c.enabled).gameObject.name;
	}
}

public static class Program
{
	static void Main()
	{
		// The steps share one scene, so each sees what the earlier ones left: keys, axes and
		// touches stay set until they are cleared.
		Scene.Build();
		Car car = Scene.car;
		Input.touches = new[] { Scene.Press("gaz", TouchPhase.Stationary), Scene.Press("leftdir", TouchPhase.Stationary) };
		car.gameObject.SendMessage("FixedUpdate");
		Show("Car, gas held and left steer", car.frontRight);
		Input.touches = new Touch[0];
		car.gameObject.SendMessage("FixedUpdate");
		Show("Car, no touch", car.frontRight);

		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = -1;
		Scene.car2.gameObject.SendMessage("FixedUpdate");
		Show("Car2, Vertical 1 and Horizontal -1", Scene.car2.frontRight);

		// The same "f" stays in keysDown for both Updates, so the second Update reads as a second
		// press. The first is expected to hitch and the second to unhitch, which is why the second
		// line checks parent for null.
		Input.keysDown.Add("f");
		Scene.car2.gameObject.SendMessage("Update");
		Console.WriteLine("F at the hook: kinematic " + Scene.guide.rigidbody.isKinematic + ", parent " + Scene.guide.transform.parent.gameObject.name);
		Scene.car2.gameObject.SendMessage("Update");
		Console.WriteLine("F again: kinematic " + Scene.guide.rigidbody.isKinematic + ", parent " + (Scene.guide.transform.parent == null ? "none" : "hook"));
		Input.keysDown.Clear();

		// Given in pixels from the bottom left, GUI.Button flips y to 800 - 760 = 40 from the top,
		// so this clicks near the top right corner. The click is cleared afterwards so that later
		// OnGUI calls press nothing.
		Input.click = new Vector2(1200, 760);
		Scene.mainCamera.SendMessage("OnGUI");
		Input.click = null;
		Console.WriteLine("Camera button pressed: " + Scene.Showing() + " shows");

		// Touches are still empty from the earlier reset, so no orbit button is held during this
		// Update.
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		Scene.mainCamera.SendMessage("Update");
		Console.WriteLine("Orbit camera, truck turned 90 degrees: at " + Scene.mainCamera.transform.position);

		car.frontRight.rpm = 100;
		Scene.wheels[0].gameObject.SendMessage("Update");
		Scene.wheels[0].gameObject.SendMessage("Update");
		Console.WriteLine("Front right wheel at 100 rpm, two frames: at " + Scene.wheels[0].transform.position + ", rotation " + Scene.wheels[0].transform.eulerAngles);

		// The new "cone" object joins the scene list like any other object.
		car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("cone") { tag = "cone" } });
		Console.WriteLine("Hit a cone: crashed " + car.crashed + ", game told " + Scene.level.crashed);
		// Called directly rather than through SendMessage. Time.timeScale stays wherever Pauses
		// leaves it until the next Build.
		car.LostObject();
		car.Pauses();
		Console.WriteLine("LostObject and Pauses: cargo lost " + Scene.level.cargoLost + ", paused " + Scene.level.paused + ", time scale " + Time.timeScale);
	}

	static void Show(string what, WheelCollider wheel)
	{
		Console.WriteLine(what + ": torque " + wheel.motorTorque + ", brake " + wheel.brakeTorque + ", steer " + wheel.steerAngle);
	}
}
