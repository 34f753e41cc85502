using UnityEngine;

/// <summary>
/// Fits the 2D cameras to the screen so the default 1920x1080 layout stays in view, and tells
/// every CameraAnchor to place itself again.
/// </summary>
public class ScreenManager : Singleton<ScreenManager> {

	public delegate void ScreenResizeAction();
	public static event ScreenResizeAction onScreenResize;

	public int DefaultWidth = 1920;
	public int DefaultHeight = 1080;
	public float DefaultSize = 5.0f;

	/// <summary>
	/// Size 5 at 16:9; a narrower screen gets a larger size, so the default width stays in view.
	/// </summary>
	public void Update2DCameras(int defaultWidth, int defaultHeight, int screenWidth, int screenHeight) {
		float defaultRatio = (float)defaultWidth / defaultHeight;
		float screenRatio = (float)screenWidth / screenHeight;
		float size = Mathf.Max (DefaultSize, DefaultSize * defaultRatio / screenRatio);

		foreach (Camera camera in Camera.allCameras) {
			if (camera.orthographic) {
				camera.orthographicSize = size;
			}
		}

		if (onScreenResize != null) {
			onScreenResize ();
		}
	}
}
