/*
 * Moves the camera toward named poses. Each CameraMovePose name is registered as an EventManager
 * event, and firing it makes SetPos select that pose. Update then eases the camera toward the pose
 * for duration seconds while looking at the pose's look target. The events "离开风力机介绍" and "摄像头归位"
 * cancel any move and snap the camera back to startPos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 
/// 挂载到摄像头上，摄像头自动移动到指定位置
/// 
/// </summary>
public class SmoothMovement : MonoBehaviour
{
    private Transform target;                   //终点位置
    private Transform lookAtTarget;             //摄像机观察的目标点
    public Transform startPos;                  //摄像机的起始点，复位用

    public float duration = 2f;                 //摄像机的移动的时间

    private float elapsedTime;
    public CameraMovePose[] cameraMovePoses;        //摄像机移动点集合

    /// <summary>
    /// Stores the per-pose delegates in the same order as cameraMovePoses, so OnDisable can remove
    /// each one by index with the delegate it registered.
    /// </summary>
    private readonly List<UnityAction> poseListeners = new List<UnityAction>();

    private void Start()
    {
        SetStartPos();
    }


    private void OnEnable()
    {
        SetStartPos();

        poseListeners.Clear();
        foreach (CameraMovePose cameraMovePose in cameraMovePoses)
        {
            UnityAction listener = () =>
            {
                SetPos(cameraMovePose._name);
            };
            poseListeners.Add(listener);
            EventManager.StartListening(cameraMovePose._name, listener);
        }

        EventManager.StartListening("离开风力机介绍", SetStartPos);

        EventManager.StartListening("摄像头归位", SetStartPos);



    }
    private void OnDisable()
    {
        for (int i = 0; i < poseListeners.Count && i < cameraMovePoses.Length; i++)
        {
            EventManager.StopListening(cameraMovePoses[i]._name, poseListeners[i]);
        }
        poseListeners.Clear();

        EventManager.StopListening("离开风力机介绍", SetStartPos);

        EventManager.StopListening("摄像头归位", SetStartPos);
    }


    //设置摄像头和目标位置
    public void SetPos(string _name)
    {
        // The loop does not stop at a match, so with duplicate names the last pose wins; an
        // unknown name leaves the current move untouched.
        foreach (CameraMovePose cameraMove in cameraMovePoses)
        {
            if (cameraMove._name == _name)
            {
                target = cameraMove._targetPos;
                lookAtTarget = cameraMove._lookTarget;
                elapsedTime = 0f;                               //新的移动重新计时
            }
        }
    }
    //设置摄像头迁到启动点
    public void SetStartPos()
    {
        target = null;                                  //停止正在进行的移动
        transform.position = startPos.position;       //复位
        transform.rotation = startPos.rotation;
    }

    private void Update()
    {
        if (target != null)
        {
            Vector3 direction = target.position - transform.position;
            // The Lerp fraction grows with the remaining distance: 10 units away, with duration 2
            // and a 0.02-second frame, gives 0.1, which is a 1-unit step.
            float speed = direction.magnitude / duration;

            transform.position = Vector3.Lerp(transform.position, target.position, speed * Time.deltaTime);
            transform.LookAt(lookAtTarget);

            elapsedTime += Time.deltaTime;
            // Whatever distance remains after duration seconds is closed in one jump.
            if (elapsedTime >= duration)
            {
                transform.position = target.position;           //防止溢出
                target = null;
                elapsedTime = 0f;
            }
        }
    }

}

/// <summary>
/// _name is both the event name registered with EventManager and the key that SetPos matches.
/// </summary>
[Serializable]
public class CameraMovePose
{
    //内容：
    //名字
    //摄像机的目标位置
    //摄像机的目标看向位置

    public string _name;
    public Transform _targetPos;
    public Transform _lookTarget;
}
