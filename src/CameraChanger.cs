/*
 * Switches the view between four cameras with one on-screen button, cycling main, front, left,
 * right and back to main. Start leaves only the main camera on, and each click in OnGUI advances
 * the whichCamera counter before changeView swaps to the next camera when the counter and the
 * enabled camera agree.
 */
using UnityEngine;

public class CameraChanger : MonoBehaviour 
{
	
    public GUISkin skin;
    public Camera mainCamera;
	public Camera rightCamera;
    public Camera leftCamera;
    public Camera frontCamera;
    /// <summary>
    /// Click counter within one cycle, where 1 means the main camera; changeView resets it to 1
    /// after the fifth state.
    /// </summary>
    public int whichCamera = 1;

    public Texture2D cameraTexture;

    public float originalWidth = 1280f;
    public float originalHeight = 800f;
    private Vector3 scale;
	
    void Start()
    {
        mainCamera.GetComponent<Camera>().enabled = true;
        frontCamera.GetComponent<Camera>().enabled = false;
        leftCamera.GetComponent<Camera>().enabled = false;
        rightCamera.GetComponent<Camera>().enabled = false;
    }
 
    void OnGUI() 
    {
        GUI.skin = skin;

        // GUI coordinates are laid out for a 1280x800 screen and stretched to the real one, e.g.
        // 640x400 gives a scale of 0.5 on both axes.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;

        // Saved so the scaling below applies only to this button and is restored after it.
        Matrix4x4 svMat = GUI.matrix; 
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        
        // Placed in 1280x800 units, so it stays in the top-right corner at any resolution.
        if(GUI.Button(new Rect(1160, 20, 100, 99), cameraTexture, "Camera"))
        {
            whichCamera++;
            changeView();
        }
        GUI.matrix = svMat;
    }
    
    public void changeView()
    {

        // The checks are not chained with else, but only one can match per click: going from 1 to
        // 2 turns the front camera on, and the next check needs 3.
        if (mainCamera.GetComponent<Camera>().enabled == true && whichCamera == 2)
        {
            mainCamera.GetComponent<Camera>().enabled = false;
            frontCamera.GetComponent<Camera>().enabled = true;
        }
        if (frontCamera.GetComponent<Camera>().enabled == true && whichCamera == 3)
        {
            frontCamera.GetComponent<Camera>().enabled = false;
            leftCamera.GetComponent<Camera>().enabled = true;
        }
        if (leftCamera.GetComponent<Camera>().enabled == true && whichCamera == 4)
        {
            leftCamera.GetComponent<Camera>().enabled = false;
            rightCamera.GetComponent<Camera>().enabled = true;
        }
        if (rightCamera.GetComponent<Camera>().enabled == true && whichCamera == 5)
        {
            rightCamera.GetComponent<Camera>().enabled = false;
            mainCamera.GetComponent<Camera>().enabled = true;
            whichCamera = 1;
        }
    }
	
}
