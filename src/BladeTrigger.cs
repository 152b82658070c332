/*
 * When this trigger collider meets an object tagged Plane, the assigned BladeContr switches to its
 * broken blade and the contact is logged.
 */
using UnityEngine;

public class BladeTrigger : MonoBehaviour
{
    public BladeContr bladeContr;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Plane"))
        {
            bladeContr.SetBrokenBlade(true);
            Debug.Log("other.gameObject:" + other.gameObject.name + "--ThisObj:" + gameObject.name);
        }
    }
}
