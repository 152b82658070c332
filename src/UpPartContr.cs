using UnityEngine;

public class UpPartContr : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The contacts are only logged; the ground event fires on the tag alone, once per new
    /// collision.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            Debug.Log("This object's collider that hit something: "
                + contact.thisCollider.name);


            Debug.Log("Other object's collider that was hit: " +
                 contact.otherCollider.name);

            //This is the collider of the object that this collided with.
        }
        // Raises the shared touchdown event that WindTrubineForBroken handles with OnFallDown.
        if(collision.gameObject.tag== "Plane")
        {
            EventManager.TriggerEvent("风力机触地");
        }


    }
}
