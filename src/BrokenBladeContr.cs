/*
 * Throws a detached copy of a blade piece when the blade breaks. Start makes the original piece
 * kinematic. BrokenBlade clones it, lets the clone fall under gravity after an upward impulse,
 * hides the original and destroys the clone three seconds later. OnResetPos shows the original
 * again.
 */
using UnityEngine;

public class BrokenBladeContr : MonoBehaviour
{
    public Rigidbody upBladeRB;
    public Transform upBlade;

    Vector3 upStartPos;
    Quaternion upRot;

    void Start()
    {
        upStartPos = upBlade.position;
        upRot = upBlade.rotation;
        upBladeRB.isKinematic = true;

    }

    public void OnResetPos()
    {
        upBladeRB.gameObject.SetActive(true);
    }

    public void BrokenBlade()
    {
        // 创建blade的复制对象
        GameObject bladeCopyObj = Instantiate(upBladeRB.transform.gameObject);
        bladeCopyObj.SetActive(true);
        bladeCopyObj.transform.position = upBladeRB.transform.position;
        bladeCopyObj.transform.rotation = upBladeRB.transform.rotation;

        // 获取Rigidbody组件
        Rigidbody bladeCopyRigidbody = bladeCopyObj.GetComponent<Rigidbody>();
        // The clone copies the kinematic flag set in Start, so it is turned off here for the force
        // and gravity to act.
        bladeCopyRigidbody.isKinematic = false;
        bladeCopyRigidbody.useGravity = true;

        // 测试力
        bladeCopyRigidbody.AddForce(transform.up * 20, ForceMode.Impulse);

        // 隐藏原始对象
        upBladeRB.gameObject.SetActive(false);

        // 一段时间后销毁复制对象
        Destroy(bladeCopyObj, 3f);

    }
    // Update is called once per frame
    void Update()
    {

    }
}
