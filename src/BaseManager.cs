/*
 * Gives each derived manager a single shared instance. Instance looks for an existing component in
 * the scene, or creates a new GameObject named after the type and adds the component to it. Awake
 * keeps the first instance across scene loads and destroys the GameObject of any later duplicate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//范型
public abstract class BaseManager<T> : MonoBehaviour where T : BaseManager<T>
{
    //单例
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject managerObject = new GameObject(typeof(T).Name);
                    _instance = managerObject.AddComponent<T>();
                     
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // The whole duplicate GameObject is destroyed, not just this component.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
