using UnityEngine;

/// <summary>
/// Has no behaviour beyond the empty Unity callbacks.
/// </summary>
public class SliderListener : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
