/*
 * Controls the turbine in the assembly scene. OnEnable gathers active PartObj children, loads part
 * descriptions from a Resources asset and subscribes events. Each description title shows its
 * parts in detail, the install events mark part groups as installed, and others stop the rotor or
 * restore part display. OnDisable removes the same delegates, and Update spins the rotor and box
 * while their flags are set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 用在风力机组装场景的风力机
/// </summary>
public class WindTurbineContr : MonoBehaviour
{
    public float rotateSpeed = 5;
    public float boxRotateSpeed = 5;
    [Header("所有零部件")]
    public PartObj[] partObj;

    [Header("风力机部件信息")]
    public List<WindTurbinePartInfo> windTurbinePartInfos;

    [Header("叶片旋转")]
    // 旋转轴的物体，用于确认方向
    public Transform wheel;
    public Transform axisObj;
    public bool isBladeRoate;

    [Header("箱体旋转")]
    // 旋转轴的物体，用于确认方向
    public Transform box;
    public Transform boxAxisObj;
    public bool isBoxRotate;
    public bool isForShow;

    public List<EquipPartGroupInfo> equipPartGroupInfos;
    // 记下每个事件注册的委托，OnDisable 才能移除同一个实例
    private readonly Dictionary<string, UnityAction> listeners = new Dictionary<string, UnityAction>();
    private void Awake()
    {
    }
    private void OnEnable()
    {
        // A show turbine ignores the speed slider; the removal in OnDisable does nothing when no
        // handler was added.
        if (!isForShow)
        {
            SliderContr.SliderValueChanged += ChangeBladeRotateSpeed;
        }
        partObj = GetComponentsInChildren<PartObj>(false);

        // Reloaded on each enable; the asset's list replaces the Inspector list, so the
        // subscriptions and GetWTPartInfo both use the asset's entries.
        WindTrubinePartInfoSO wTPartInfoSO = Resources.Load<WindTrubinePartInfoSO>("New Wind Trubine Part Info SO");
        windTurbinePartInfos = wTPartInfoSO.windTurbinePartInfos;

        // Each title name is both the event name and the lookup key for SetPartShowEffet; the loop
        // variable is captured per iteration.
        foreach (var part in windTurbinePartInfos)
        {
            // 有这个信息的时候，找到对应部件的种类，让对应部件设置成相应的模式
            EventManager.StartListening(part.titleName, listeners[part.titleName] = () => SetPartShowEffet(part.titleName));


        }
        rotateSpeed = 5;
        boxRotateSpeed = 5;

        EventManager.StartListening("关闭粒子效果", OnStopRotate);
        EventManager.StartListening("离开风力机介绍", listeners["离开风力机介绍"] = () => SetHighlightMode(false));

        #region 组装数据统计
        EventManager.StartListening("已安装塔架", listeners["已安装塔架"] = () => SetEquipObj("已安装塔架"));
        EventManager.StartListening("已安装叶片", listeners["已安装叶片"] = () => SetEquipObj("已安装叶片"));
        EventManager.StartListening("已安装轮毂", listeners["已安装轮毂"] = () => SetEquipObj("已安装轮毂"));

        EventManager.StartListening("已安装机箱", listeners["已安装机箱"] = () => SetEquipObj("已安装机箱"));

        #endregion
    }

    // 设置已经装备的物体的状态改变
    private void SetEquipObj(string paName)
    {
        foreach (var pg in this.equipPartGroupInfos)
        {
            // Matches the event name exactly, so an entry reacts only when its partOfName equals
            // one of the four install event names.
            if (paName == pg.partOfName)
            {
                foreach (var p in pg.partObjs)
                {
                    // HasEquipt then keeps these parts out of the Hover and OnEquipt states in
                    // PartObj.
                    p.SetPartObjState(PartObjState.HasEquipt);
                }
                pg.isEquipped = true;
            }
        }
    }
    private void OnDisable()
    {
        SliderContr.SliderValueChanged -= ChangeBladeRotateSpeed;
        foreach (var part in windTurbinePartInfos)
        {
            EventManager.StopListening(part.titleName, listeners[part.titleName]);
        }
        EventManager.StopListening("关闭粒子效果", OnStopRotate);
        EventManager.StopListening("离开风力机介绍", listeners["离开风力机介绍"]);
        EventManager.StopListening("已安装塔架", listeners["已安装塔架"]);
        EventManager.StopListening("已安装叶片", listeners["已安装叶片"]);
        EventManager.StopListening("已安装轮毂", listeners["已安装轮毂"]);
        EventManager.StopListening("已安装机箱", listeners["已安装机箱"]);
    }

    // 调节旋转速度
    private void ChangeBladeRotateSpeed(float value)
    {
        this.isBladeRoate = true;
        // A slider value of 10 gives 40, and any slider change restarts a stopped rotor.
        this.rotateSpeed = value * 4;
    }

    // 停止旋转，机舱
    private void OnStopRotate()
    {
        this.isBladeRoate = false;
    }

    private void SetHighlightMode(bool state)
    {
        for (int i = 0; i < partObj.Length; i++)
        {
            // In PartObj, OnIsNotDetail draws the outline and OnPartDetail the original material;
            // both replace even HasEquipt.
            if (state)
            {
                this.partObj[i].SetPartObjState(PartObjState.OnIsNotDetail);
            }
            else
            {
                this.partObj[i].SetPartObjState(PartObjState.OnPartDetail);
            }
        }

    }

    public WindTurbinePartInfo GetWTPartInfo(string name)
    {
        foreach (var windTurbinePartInfo in windTurbinePartInfos)
        {
            if (name == windTurbinePartInfo.titleName)
            {
                return windTurbinePartInfo;
            }
        }
        // Returns the first entry whose title matches, or null; the title events always pass a
        // name taken from this list.
        return null;
    }

    /// <summary>
    /// 设置指定风力机特定部分的展示模式
    /// </summary>
    /// <param name="name"></param>
    public void SetPartShowEffet(string name)
    {
        WindTurbinePartInfo w = GetWTPartInfo(name);
        string[] n = w.partNames;

        // Parts listed under the title keep their own material while every other part is outlined.
        foreach (var p in partObj)
        {
            // 找到这个集合里面name在哪，

            if (n.Contains(p.partOfName))
            {
                p.SetPartObjState(PartObjState.OnPartDetail);
            }
            else
            {
                p.SetPartObjState(PartObjState.OnIsNotDetail);
            }
        }
    }

    void Update()
    {
        if (isBladeRoate)
        {
            wheel.Rotate(axisObj.up * Time.deltaTime * rotateSpeed);
        }
        if (isBoxRotate)
        {
            box.Rotate(boxAxisObj.up * Time.deltaTime * boxRotateSpeed);
        }
    }
}

/// <summary>
/// titleName is the event name and lookup key, partNames are matched against PartObj.partOfName,
/// and desc is the body text DynamicMessageBox shows.
/// </summary>
[System.Serializable]
public class WindTurbinePartInfo
{
    public string titleName;
    public string[] partNames;
    [TextArea(8, 10)]
    public string desc;
}

[System.Serializable]
public class EquipPartGroupInfo
{
    public bool isEquipped;
    public string partOfName;
    public PartObj[] partObjs;
    // 塔架、叶片、轮毂、箱体
}

// 用在风力机展示场景的风力机
public class WindTurbineForShow : MonoBehaviour
{
    public float rotateSpeed = 5;

    [Header("叶片旋转")]
    // 旋转轴的物体，用于确认方向
    public Transform wheel;
    public Transform axisObj;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins every frame, with no on/off flag or slider link.
        this.wheel.Rotate(axisObj.up * Time.deltaTime * rotateSpeed);

    }
}
