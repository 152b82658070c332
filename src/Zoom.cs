using UnityEngine;

#if UNITY_EDITOR
[ExecuteInEditMode] // Execute edit mode to preview zoom in editor
#endif
public class Zoom : MonoBehaviour
{
	public float defaultFOV = 60;
	public float maxZoomFOV = 15;
	public float sensitivity = 1;

	[Range(0,1)]
	public float currentZoom = 0;
	
	new private Camera camera;

	void Awake() {
		camera = GetComponent<Camera>();
		if (camera && currentZoom == 0) { // A zoomed preview's field of view is not the default
			defaultFOV = camera.fieldOfView;
		}
	}

	void Update() {
		// Increase zoom level by sensitivity
		currentZoom += Input.mouseScrollDelta.y * sensitivity * 0.05f; // Add 5% zoom per increment scaled by sensitivity
		currentZoom = Mathf.Clamp01(currentZoom); // Clamp to [0,1]

		// Apply zoom to camera
		camera.fieldOfView = Mathf.Lerp(defaultFOV, maxZoomFOV, currentZoom);
	}
}
