/*
 * Snaps this object to the position and rotation of startPos whenever the "摄像头归位" event fires
 * while the component is enabled.
 */
using UnityEngine;

public class ResetCamera : MonoBehaviour
{
    public Transform startPos;      //摄像机的起始点，复位用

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

}
