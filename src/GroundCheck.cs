using UnityEngine;

#if UNITY_EDITOR

[ExecuteInEditMode] // Execute edit mode to draw ground check gizmos
#endif
public class GroundCheck : MonoBehaviour
{
    // Event raised when ground check becomes true
    public event System.Action Grounded;

    const float OriginOffset = 0.001f; // Ray origin offset from BotY

	[Tooltip("Maximum distance from the ground.")]
	public float distanceThreshold = 0.15f;
	[Tooltip("Whether this transform is grounded now.")]
	public bool isGrounded = true;

    // World position raycast is fired from
    Vector3 RaycastOrigin => transform.position + Vector3.up * OriginOffset;
    float RaycastDistance => distanceThreshold + OriginOffset; // Origin is slightly above

    // Fire raycast after other Updates are finished
    void LateUpdate()
    {
		// Fire raycast down to detect ground
		var grounded = Physics.Raycast(RaycastOrigin, Vector3.down, RaycastDistance);
        if (grounded && !isGrounded) // False -> True
            Grounded?.Invoke();

        isGrounded = grounded;
    }

    // Draw ground check as a line
    void OnDrawGizmosSelected()
    {
        Debug.DrawLine(RaycastOrigin, RaycastOrigin + Vector3.down * RaycastDistance, isGrounded? Color.white : Color.red);
    }
}
