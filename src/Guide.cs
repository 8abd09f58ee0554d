using UnityEngine;

/// <summary>
/// The trailer's tow guide (tag "guide", with a Rigidbody). While hitched it sits on the truck's hook, the
/// hook is its parent and its rigidbody is kinematic.
/// </summary>
public class Guide : MonoBehaviour {

	public void MakeConnection()
	{
		Transform hook = GameObject.FindGameObjectWithTag("hook").transform;
		transform.position = hook.position;
		transform.parent = hook;
		rigidbody.isKinematic = true;
	}

	public void DisconnectTrailer()
	{
		transform.parent = null;
		rigidbody.isKinematic = false;
	}
}
