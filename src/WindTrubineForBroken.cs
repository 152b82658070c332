/*
 * Plays accident scenes on a wind turbine and puts it back. Awake records the start pose of the
 * main, up and down parts. OnEnable resets and subscribes the four accident events, each routed
 * through OnBeforeExcuteBroken, which runs the scene after three seconds. The scenes blow off the
 * up part, topple the tower shell, break a random blade or start a fire. A touchdown event freezes
 * the up part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// 用在破坏场景的风力机上
public class WindTrubineForBroken : MonoBehaviour
{
    /// <summary>
    /// ResetAll sets this to 50 each time, so the Inspector value holds only until the first reset.
    /// </summary>
    public float rotateSpeed = 10f;
    public Transform explosionPoint;
    public Transform explosionPointForAll;

    public Rigidbody upRb;
    public Rigidbody downRb;

    // 旋转轴的物体，用于确认方向
    public Transform axisObj;
    public Transform wheel;
    public bool isBladeRoate;

    public ParticleSystem smoke;
    public ParticleSystem fire;

    public GameObject outside;

    public Transform upPart;
    public Transform downPart;
    public Transform mainPart;


    Vector3 upStartPos;
    Quaternion upStartRot;            

    Vector3 downStartPos;
    Quaternion downStartRot;

    Vector3 mainStartPos;
    Quaternion mainStartRot;

    /// <summary>
    /// Read with the same random index as brokenBladeContrs, so the two arrays must line up and
    /// this one needs at least as many entries.
    /// </summary>
    public BladeContr[] bladeContrs;

    public BrokenBladeContr[] brokenBladeContrs;

    private UnityAction fallDownAction;
    private UnityAction fireAction;
    private UnityAction bladeBrokenAction;
    private UnityAction allFallDownAction;

    private void Awake()
    {
        upStartPos = upPart.position;
        upStartRot = upPart.rotation;

        downStartPos = downPart.position;
        downStartRot = downPart.rotation;

        mainStartPos = mainPart.position;
        mainStartRot = mainPart.rotation;
    }

    private void OnEnable()
    {
        ResetAll();
        // Raised by UpPartContr when the up part hits an object tagged Plane.
        EventManager.StartListening("风力机触地", OnFallDown);
        // 委托只创建一次，OnDisable 才能移除同一个实例
        if (fallDownAction == null)
        {
            fallDownAction = () => OnBeforeExcuteBroken(StartFallDown);
            fireAction = () => OnBeforeExcuteBroken(OnFire);
            bladeBrokenAction = () => OnBeforeExcuteBroken(OnBladeBroken);
            allFallDownAction = () => OnBeforeExcuteBroken(OnAllFallDown);
        }
        EventManager.StartListening("基础事故", fallDownAction);
        EventManager.StartListening("机舱着火", fireAction);
        EventManager.StartListening("叶片事故", bladeBrokenAction);
        EventManager.StartListening("塔筒事故", allFallDownAction);

    }
    private void OnDisable()
    {
        EventManager.StopListening("风力机触地", OnFallDown);
        EventManager.StopListening("基础事故", fallDownAction);
        EventManager.StopListening("机舱着火", fireAction);
        EventManager.StopListening("叶片事故", bladeBrokenAction);
        EventManager.StopListening("塔筒事故", allFallDownAction);

    }
    // Start is called before the first frame update
    void Start()
    {

    }
    /// <summary>
    /// Every accident first stops the one before, resets the turbine, then waits three seconds
    /// before playing, so the learner sees it intact.
    /// </summary>
    public void OnBeforeExcuteBroken(UnityAction action)
    {
        // Also cancels a scene still waiting its three seconds and any running fire or slow-down
        // ramp, so none can change rotateSpeed after the reset.
        StopAllCoroutines();
        ResetAll();
        StartCoroutine(OnWaitAndExcute(3, action));

    }

    IEnumerator OnWaitAndExcute(int waitSecond, UnityAction action)
    {
        yield return new WaitForSeconds(waitSecond);
        action();
    }

    public void ResetAll()
    {

        mainPart.position = mainStartPos;
        mainPart.rotation = mainStartRot;

        upPart.position = upStartPos;
        upPart.rotation = upStartRot;

        downPart.position = downStartPos;
        downPart.rotation = downStartRot;

        // Undoes StartFallDown and OnAllFallDown: the shell mesh shows again and the Rigidbody
        // added to the shell is removed.
        outside.GetComponent<MeshRenderer>().enabled = true;
        if (outside.GetComponent<Rigidbody>() != null)
        {
            Destroy(outside.GetComponent<Rigidbody>());
        }


        isBladeRoate = true;
        rotateSpeed = 50;
        this.smoke.Stop();
        this.fire.Stop();
        this.smoke.gameObject.SetActive(false);
        this.fire.gameObject.SetActive(false);

        upRb.isKinematic = true;
        downRb.isKinematic = true;

        foreach (var bladecontr in bladeContrs)
        {
            bladecontr.SetBrokenBlade(false);

        }
        foreach (var brokenbladeContr in brokenBladeContrs)
        {
            // The original blade piece is shown again before its controller is hidden, so it is
            // visible once the controller is activated.
            brokenbladeContr.OnResetPos();
            brokenbladeContr.gameObject.SetActive(false);
        }
    }

    public void OnAllFallDown()
    {

        // With the default 0.02-second fixed step, a one-step force of 100000 on mass 200 adds
        // about 10 units per second of speed backwards.
        Rigidbody outSideRB = outside.AddComponent<Rigidbody>();
        outSideRB.isKinematic = false;
        outSideRB.useGravity = true;
        outSideRB.mass = 200;
        outSideRB.AddForce(-transform.forward * 100000);
        StartCoroutine(SlowlyStopRotate());

    }

    public void OnBladeBroken()
    {
        // Integer Random.Range excludes the upper bound, so with three controllers the index is 0,
        // 1 or 2.
        int index = Random.Range(0, brokenBladeContrs.Length);
        bladeContrs[index].SetHide();
        brokenBladeContrs[index].gameObject.SetActive(true);
        brokenBladeContrs[index].BrokenBlade();
        StartCoroutine(SlowlyStopRotate());
    }

    public void OnFire()
    {
        var smokeMain = smoke.main;
        smokeMain.startSize = 0.2f;
        this.smoke.gameObject.SetActive(true);
        this.fire.gameObject.SetActive(true);
        this.smoke.Play();
        this.fire.Play();
        StartCoroutine(Fireing());
    }

    IEnumerator Fireing()
    {
        var smokeMain = smoke.main;
        float time = 0;
        while (time < 10)
        {
            time += Time.deltaTime;
            // Both ramps are linear over 10 seconds: at 5 seconds smoke size is 1.1 and speed 25;
            // the lines after the loop set the exact end values.
            smokeMain.startSize = Mathf.Lerp(0.2f, 2f, time / 10);
            rotateSpeed = Mathf.Lerp(50, 0, time / 10);
            yield return null;
        }
        smokeMain.startSize = 2f;
        rotateSpeed = 0;
    }

    // 进行爆炸试验
    public void StartFallDown()
    {

        // While the tower still shows, the up part is intact and its pose becomes the reset pose;
        // after a fall the reset pose is kept.
        if (outside.GetComponent<MeshRenderer>().enabled)
        {
            upStartPos = upPart.position;
            upStartRot = upPart.rotation;
        }
        upRb.isKinematic = false;
        downRb.isKinematic = true;
        outside.GetComponent<MeshRenderer>().enabled = false;

        // The force falls off over a radius of 10 around explosionPoint, and downRb stays
        // kinematic so only the up part moves.
        upRb.AddExplosionForce(100000, explosionPoint.position, 10);
    }

    public void OnFallDown()
    {
        upRb.isKinematic = true;
        StartCoroutine(SlowlyStopRotate());

    }

    IEnumerator SlowlyStopRotate()
    {
        float time = 0;
        while (time < 1)
        {
            time += Time.deltaTime;
            // Always starts at 50 whatever the current speed; at half a second the speed is 25.
            rotateSpeed = Mathf.Lerp(50, 0, time / 1);
            yield return null;
        }
        rotateSpeed = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            // The V key runs the fall at once, without the reset and three-second wait of the
            // event path.
            StartFallDown();
        }

        if (isBladeRoate)
        {
            // rotateSpeed acts in degrees per second, since the unit vector axisObj.up is scaled
            // by it and by frame time.
            wheel.Rotate(axisObj.up * Time.deltaTime * rotateSpeed);
        }




    }
}
