/*
 * While the right mouse button is held, the cursor is locked and smoothed mouse motion is added to
 * an accumulated look angle. The pitch turns this transform and the yaw turns the character.
 * Releasing the button unlocks the cursor.
 */
using UnityEngine;

public class FirstPersonLook : MonoBehaviour
{
	[SerializeField]
	Transform character;
	public float sensitivity = 2;
	public float smoothing = 1.5f;

	/// <summary>
	/// Kept between presses, so the view continues from where the last drag left it.
	/// </summary>
	Vector2 velocity;
	Vector2 frameVelocity;
	
	void Reset() {
		// Get the character from the FirstPersonMovement in parents.
		character = GetComponentInParent<FirstPersonMovement>().transform;
	}

	void Start()
	{
	}
	
	void Update() {
		if (Input.GetMouseButton(1))
		    {
			    Cursor.lockState = CursorLockMode.Locked;
				// Get smooth velocity.
				Vector2 mouseDelta = Vector2.Scale(new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y")), Vector2.one * sensitivity);
				// With smoothing 1.5 the step is about 0.67, so each frame moves two thirds of the
				// way toward the new mouse delta.
				frameVelocity = Vector2.Lerp(frameVelocity, mouseDelta, 1 / smoothing);
				velocity += frameVelocity;
				// This limits the pitch to straight up or straight down.
				velocity.y = Mathf.Clamp(velocity.y, -90, 90);
		
				// Rotate camera up-down and controller left-right from velocity.
				transform.localRotation = Quaternion.AngleAxis(-velocity.y, Vector3.right);
				character.localRotation = Quaternion.AngleAxis(velocity.x, Vector3.up);
		    }

		if (Input.GetMouseButtonUp(1)) {
		    Cursor.lockState = CursorLockMode.None;
	    }
	}
}
