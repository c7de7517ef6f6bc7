/*
 * Zooms an orthographic camera by multiplying its size by a damped factor, clamped to the zoom
 * range.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class CameraZoom : MonoBehaviour {

	new Camera camera;
	[MinMaxSlider(2.0f, 5.0f, true)]
	public Vector2 zoom;
	public float zoomSpeed = 2.0f;
	float curZoom = 3.42f;
	public static CameraZoom Instance;

	void Awake ()
	{
		Instance = this;
	}

	void Start () {
		camera = GetComponent<Camera>();
	}
	
	public void OnZoom (float zoomValue)
	{
		// Shrinks the factor's distance from 1 by zoomSpeed: with speed 2, 1.4 becomes 1.2 and 0.6
		// becomes 0.8.
		zoomValue = zoomValue > 1.0f ? (zoomValue - 1.0f) / zoomSpeed + 1.0f : 1.0f - (1.0f - zoomValue) / zoomSpeed;
		curZoom = Mathf.Clamp (curZoom * zoomValue, zoom.x, zoom.y);
		camera.orthographicSize = curZoom;
	}

}
