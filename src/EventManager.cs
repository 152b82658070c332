/*
 * Routes named events between components. Each name maps to one UnityEvent, created on the first
 * StartListening for that name, and TriggerEvent invokes every listener under that name. The
 * instance is found with FindObjectOfType the first time the static methods need it, and its
 * dictionary is built then. Listeners are removed by delegate, so callers must pass the same
 * delegate instance they registered.
 */
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private Dictionary<string, UnityEvent> eventDictionary;

    static private EventManager eventManager;

    static public EventManager instance
    {
        get
        {
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                if (!eventManager)
                {
                    Debug.LogError("There needs to be one active EventManger script on a GameObject in your scene.");
                }
                else
                {
                    eventManager.Init();
                }
            }
            return eventManager;
        }
    }

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
        Debug.Log("添加监听的事件：" + eventName);
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        // Returns early when no manager has been found yet, so unsubscribing never starts a scene
        // search.
        if (eventManager == null)
        {
            return;
        }
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        Debug.Log("触发事件:" + eventName);
        UnityEvent thisEvent = null;
        // A name with no listeners does nothing beyond the log line above.
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
            Debug.Log("发生事件:" + eventName);

        }
    }

}
