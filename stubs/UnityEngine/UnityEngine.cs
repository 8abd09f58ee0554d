// A plain stand-in for the Unity engine (a host that can't be had here), so that the scripts in src/ build
// and run: only the types and members that src/, example/ and tests/ call, following Unity's conventions
// (y up, degrees, Euler angles applied z, then x, then y). No physics engine, renderer or player loop: the
// caller plays the engine, builds the scene, sets the screen, time and input of a frame and sends the
// messages with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3
{
	public float x, y, z;
	public static readonly Vector3 up = new Vector3(0, 1, 0), zero = new Vector3(0, 0, 0);
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static float Distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt(Dot(a - b, a - b)); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
}

public struct Quaternion
{
	public float x, y, z, w;
	public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion operator *(Quaternion a, Quaternion b)
	{
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
		return new Vector3(r.x, r.y, r.z);
	}

	// Degrees about y of the rotation about x of the rotation about z.
	public static Quaternion Euler(float x, float y, float z)
	{
		return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
	}

	static Quaternion Axis(float degrees, float x, float y, float z)
	{
		double half = degrees * Math.PI / 360;
		float s = (float)Math.Sin(half);
		return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
	}

	// Each angle from 0 to 360, as Unity gives them.
	public Vector3 eulerAngles
	{
		get
		{
			double sinX = Math.Clamp(2 * (w * x - y * z), -1, 1);
			return new Vector3(Degrees(Math.Asin(sinX)), Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
				Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		}
	}

	internal static float Degrees(double radians) { return (float)((radians * 180 / Math.PI + 360) % 360); }
}

// Only the translation, rotation and scale that TRS takes.
public struct Matrix4x4
{
	Vector3 translation, scale;
	Quaternion rotation;

	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
	{
		return new Matrix4x4 { translation = pos, rotation = q, scale = s };
	}

	// The point that this matrix carries to p.
	internal Vector3 Unmap(Vector3 p)
	{
		Vector3 v = new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w) * (p - translation);
		return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
	}
}

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
}

public class GameObject
{
	static readonly List<GameObject> made = new List<GameObject>();
	readonly List<Component> components = new List<Component>();
	public string name, tag = "Untagged";
	public Transform transform;

	public GameObject(string name)
	{
		this.name = name;
		made.Add(this);
		transform = AddComponent<Transform>();
	}

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T { gameObject = this };
		components.Add(component);
		Call(component, "Awake", new object[0]);
		return component;
	}

	// Calls the named method, private ones included, of each component that has it.
	public void SendMessage(string methodName, object value = null)
	{
		foreach (Component component in components.ToArray())
			Call(component, methodName, value == null ? new object[0] : new[] { value });
	}

	static void Call(Component component, string methodName, object[] args)
	{
		MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (method != null)
			method.Invoke(component, args);
	}

	public static GameObject Find(string name) { return made.Find(o => o.name == name); }
	public static GameObject FindGameObjectWithTag(string tag) { return made.Find(o => o.tag == tag); }

	// Not Unity's: forgets every object made, so that a caller can build a new scene.
	public static void ClearScene() { made.Clear(); }
}

public class Component
{
	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class Camera : Behaviour { }

public class Transform : Component
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Transform parent;
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
	public Vector3 up { get { return rotation * Vector3.up; } }

	// Turns forward (z) towards the target, with no roll.
	public void LookAt(Transform target)
	{
		Vector3 d = target.position - position;
		rotation = Quaternion.Euler(-Quaternion.Degrees(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Quaternion.Degrees(Math.Atan2(d.x, d.z)), 0);
	}
}

public class Rigidbody : Component
{
	public Vector3 centerOfMass;
	public bool isKinematic;
}

// rpm is set by the caller, as the engine's physics would.
public class WheelCollider : Component
{
	public float brakeTorque, motorTorque, steerAngle, radius, suspensionDistance, rpm;
}

public class GUITexture : Behaviour
{
	// Screen pixels from the bottom left, as touches are.
	public Rect screenRect;
	public Rect GetScreenRect() { return screenRect; }
	public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
}

public class Collision
{
	public GameObject gameObject;
}

public struct RaycastHit
{
	public Vector3 point;
}

public static class Physics
{
	// The ground, the plane y = 0, is the one collider.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
	{
		hitInfo = new RaycastHit();
		Vector3 unit = direction * (1 / Vector3.Distance(direction, Vector3.zero));
		float distance = -origin.y / unit.y;
		if (!(distance >= 0 && distance <= maxDistance))
			return false;
		hitInfo.point = origin + unit * distance;
		return true;
	}
}

public class Texture { }
public class Texture2D : Texture { }
public class GUISkin { }

public class GUIStyle
{
	public static implicit operator GUIStyle(string styleName) { return new GUIStyle(); }
}

public static class GUI
{
	public static GUISkin skin;
	public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

	// Pressed when this frame's click lands inside the rect as the matrix places it on the screen (GUI y
	// runs down from the top).
	public static bool Button(Rect position, Texture image, GUIStyle style)
	{
		if (Input.click == null)
			return false;
		return position.Contains(matrix.Unmap(new Vector3(Input.click.Value.x, Screen.height - Input.click.Value.y, 0)));
	}
}

public static class Screen
{
	public static int width, height;
}

public static class Time
{
	public static float deltaTime, timeScale = 1;
}

public enum TouchPhase { Moved, Stationary, Ended }

public enum KeyCode { Space }

public struct Touch
{
	public Vector2 position;
	public TouchPhase phase;
}

// The caller sets a frame's input in the fields; positions are screen pixels from the bottom left.
public static class Input
{
	public static Touch[] touches = new Touch[0];
	public static List<KeyCode> keys = new List<KeyCode>();
	public static List<string> keysDown = new List<string>();
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static Vector2? click;

	public static int touchCount { get { return touches.Length; } }
	public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
	public static float GetAxis(string axisName) { return axes.GetValueOrDefault(axisName); }
}

public static class Mathf
{
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Sin(float f) { return (float)Math.Sin(f); }
}

public static class Debug
{
	public static void Log(object message) { Console.WriteLine(message); }
}

public class HideInInspector : Attribute { }
