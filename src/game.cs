using UnityEngine;

/// <summary>
/// The level's script, on the object tagged "game". The trucks tell it that the level is lost by a crash
/// or by losing the cargo, or that the player paused.
/// </summary>
public class game : MonoBehaviour {

	[HideInInspector]
	public bool crashed = false, cargoLost = false, paused = false;

	// Car calls this every frame while tilted; only the first call says so.
	public void Crashed()
	{
		if(!crashed)
			Debug.Log("crashed, level lost");
		crashed = true;
	}

	public void CargoLost()
	{
		cargoLost = true;
		Debug.Log("cargo lost, level lost");
	}

	public void Pause()
	{
		paused = true;
		Time.timeScale = 0;
		Debug.Log("paused");
	}
}
