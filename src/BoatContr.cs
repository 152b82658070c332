using UnityEngine;

/// <summary>
/// Forward input pushes the body through physics, while turning sets the transform rotation
/// directly.
/// </summary>
public class BoatContr : MonoBehaviour
{

    public float paddleForce = 10f; // 向前的划水力度
    public float rotateForce = 10f; // 转向时的力度

    private Rigidbody boatRigidbody;

    void Start()
    {
        boatRigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        float moveForward = Input.GetAxis("Vertical");
        float turn = Input.GetAxis("Horizontal");

        // 前后移动逻辑
        Vector3 forwardMovement = transform.forward * moveForward;
        // Each frame adds the impulse of paddleForce over that frame, so thrust does not depend on
        // frame rate.
        boatRigidbody.AddForce(forwardMovement * paddleForce * Time.deltaTime, ForceMode.Impulse);

        // 转向逻辑
        transform.Rotate(0, turn * Time.deltaTime * rotateForce, 0);

    }
}
