using UnityEngine;

public class Jump : MonoBehaviour
{
	public float jumpStrength = 2; // Vertical jump speed
	
    // Event raised when the transform jumps
    public event System.Action Jumped;
	
	new private Rigidbody rigidbody;
	[SerializeField, Tooltip("Prevents jumping when the transform is in mid-air.")]
	private GroundCheck groundCheck;

    /// <summary>
    /// Runs in the editor when the component is added or reset, and picks the first GroundCheck in
    /// children.
    /// </summary>
    void Reset() {
		groundCheck = GetComponentInChildren<GroundCheck>();
    }
	
    void Awake() {
		rigidbody = GetComponent<Rigidbody>();
    }

    void LateUpdate() {
		if ( Input.GetButtonDown("Jump")) { // Jump button was pressed this frame
			// Without a groundCheck the jump is always allowed, even in mid-air.
			if (!groundCheck || groundCheck.isGrounded){ // Jump when there is no groundCheck or it is grounded
				// Force is 100 × jumpStrength, e.g. 200 at the default of 2, applied in the
				// default Force mode.
				rigidbody.AddForce(Vector3.up * 100 * jumpStrength);
				Jumped?.Invoke();
			}
		}
    }
}
