/*
 * Lets the user drag a temporary copy of a prefab from a UI element and drop it on one chosen 3D
 * part. On pointer down the copy is spawned and FollowMouse runs each frame: it keeps the copy
 * under the pointer and raycasts from the pointer, recording the last hit object that has a
 * PartObj. Update ages that record and clears it after 0.2 s without a new hit. On pointer up the
 * following stops, the EquipTriggerEvent name is fired through EventManager only if the recorded
 * object is targetArea, and the copy is destroyed either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject objectToSpawn;
    public float distanceToScreen = 100f;
    private GameObject spawnedObject;
    public Transform targetArea;
    public string EquipTriggerEvent;
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector3 spawnPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // This z is replaced at once, because StartCoroutine runs FollowMouse's first pass, which
        // moves the copy, before it returns.
        spawnPosition.z = 0;
        // 在鼠标点击的位置生成 3D 物体
        spawnedObject = Instantiate(objectToSpawn, spawnPosition, Quaternion.identity);

        // 开始物体跟随鼠标移动
        StartCoroutine(FollowMouse());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // 停止跟随鼠标
        StopAllCoroutines();

        // 判断物体是否在目标区域上方，触发动作
        if (IsOverTargetArea())
        {
           TriggerAction();
        }
       
        Destroy(spawnedObject);
    }

    IEnumerator FollowMouse()
    {
        while (true)
        {
            // 使物体跟随鼠标移动

            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceToScreen);
            // The z of distanceToScreen is a depth in front of the camera, so the copy sits 100
            // units out along the pointer's ray by default.
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
            // 使物体跟随鼠标移动
            if (spawnedObject != null)
            {
                spawnedObject.transform.position =  mouseWorldPos;
            }
            // 从摄像机发射一条射线
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // 检查射线是否击中了有 PartObj 组件的物体
                if (hit.collider.gameObject.GetComponent<PartObj>() != null)
                {
                    hit.collider.gameObject.GetComponent<PartObj>().SetPartObjState(PartObjState.Hover);
                    dectectObj = hit.collider.gameObject;
                    // Each fresh hit restarts the 0.2 s window that Update counts down.
                    detectObjTime = 0;
                }
                   
                Debug.Log("Hit " + hit.collider.gameObject.name);
            }
            yield return null;
        }
    }
    private GameObject dectectObj;
    private float detectObjTime;
    void Update()
    {
        if(dectectObj!=null)
        {
            detectObjTime += Time.deltaTime;
            // A short gap in hits within 0.2 s keeps the last target, so a drop right after the
            // ray briefly misses still counts.
            if (detectObjTime > 0.2f)
            {
                dectectObj = null;
            }
        }
    }

    bool IsOverTargetArea()
    {
        // The transform must be targetArea itself; a hit on one of its children does not match.
        return dectectObj!= null && dectectObj.transform == targetArea;
    }

    void TriggerAction()
    {
        EventManager.TriggerEvent(EquipTriggerEvent);
    }
}
