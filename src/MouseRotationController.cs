/*
 * While the right mouse button is held, locks the cursor and turns the object by mouse movement,
 * unlocking the cursor on release. Snaps the object back to startPos on the "摄像头归位" event.
 */
using UnityEngine;

public class MouseRotationController : MonoBehaviour
{
    public float rotationSpeed = 100f;

    public Transform startPos;

    private void OnEnable()
    {
        EventManager.StartListening("摄像头归位", resetPos);

    }
    private void OnDisable()
    {
        EventManager.StopListening("摄像头归位", resetPos);
    }
    private void resetPos()
    {
        transform.position = startPos.position;
        transform.rotation = startPos.rotation;

    }

    void Update()
    {
        if (Input.GetMouseButton(1))
        {
            Cursor.lockState = CursorLockMode.Locked;
            // Gives degrees for this frame: with rotationSpeed 100, an axis value of 0.5 and a
            // 0.02-second frame, the turn is 1 degree.
            float rotationX = Input.GetAxis("Mouse X") * rotationSpeed * Time.deltaTime;

            float rotationY = Input.GetAxis("Mouse Y") * rotationSpeed * Time.deltaTime;
            // Yaw turns about world up and pitch about the object's own right axis.
            transform.Rotate(Vector3.up, -rotationX, Space.World);

            transform.Rotate(Vector3.right, rotationY, Space.Self);
        }
        if (Input.GetMouseButtonUp(1))
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
