/*
 * Logs a message from each of three methods. Awake wraps SomeFunction in a UnityAction held in
 * someListener, and the enable and disable hooks are empty.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventTest : MonoBehaviour
{
    UnityAction someListener;

    void Awake()
    {
        someListener = new UnityAction(SomeFunction);
    }

    void OnEnable()
    {
       
    }

    void OnDisable()
    {
        
    }

    void SomeFunction()
    {
        Debug.Log("Some Function was called!");
    }

    void SomeOtherFunction()
    {
        Debug.Log("Some Other Function was called!");
    }
    void SomeThirdFunction()
    {
        Debug.Log("Some Third Function was called!");
    }


}
