using UnityEngine;

public class BackCameraManager : MonoBehaviour
{
	private tk2dCamera backCamera;

	// Use this for initialization
	void Start ()
	{
		backCamera = GetComponent<tk2dCamera> ();
		// Full-screen viewport from (0,0) to (1,1).
		backCamera.CameraSettings.rect = new Rect (0f, 0f, 1f, 1f);

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
