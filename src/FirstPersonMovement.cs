using UnityEngine;

public class FirstPersonMovement : MonoBehaviour
{
    public float speed = 5;

    void Update()
    {
        // Walks along the character's facing with the Horizontal and Vertical axes.
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        transform.position += transform.rotation * move * speed * Time.deltaTime;
    }
}
