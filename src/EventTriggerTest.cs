/*
 * Maps the Q, O, P and X keys to the events "test", "Spawn", "Destroy" and "Junk", fired through
 * EventManager on the frame each key goes down.
 */
using UnityEngine;

public class EventTriggerTest : MonoBehaviour
{


    void Update()
    {
        if (Input.GetKeyDown("q"))
        {
            EventManager.TriggerEvent("test");
        }

        if (Input.GetKeyDown("o"))
        {
            EventManager.TriggerEvent("Spawn");
        }

        if (Input.GetKeyDown("p"))
        {
            EventManager.TriggerEvent("Destroy");
        }

        if (Input.GetKeyDown("x"))
        {
            EventManager.TriggerEvent("Junk");
        }
    }
}
