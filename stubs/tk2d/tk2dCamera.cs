// Stand-in for 2D Toolkit (tk2d) camera and button: plain holders of the settings the game reads and writes.
using UnityEngine;

public class tk2dCameraSettings
{
	public Rect rect = new Rect(0, 0, 1, 1);
}

public class tk2dCamera : MonoBehaviour
{
	tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

	public tk2dCameraSettings CameraSettings { get { return cameraSettings; } }
}

public class tk2dButton : MonoBehaviour
{
}
