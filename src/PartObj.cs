/*
 * Gives a model part a display state and picks its material from that state every frame. Outside
 * calls and two assembly events set the state through SetPartObjState, where HasEquipt blocks only
 * OnEquipt and Hover. Update turns a Hover lasting over half a second into OnEquipt, then applies
 * the highlight, outline or original material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PartObj : MonoBehaviour
{
    private Material defaultMat;
    public Material outlineMat;
    public Material highlightOutlineMat;
    public string partOfName;
    private float HoverTime;
    private MeshRenderer meshRenderer;
    public PartObjState partObjState;
    // 记下每个事件注册的委托，OnDisable 才能移除同一个实例
    private readonly Dictionary<string, UnityAction> listeners = new Dictionary<string, UnityAction>();

    private void OnEnable()
    {
        // 订阅事件
        EventManager.StartListening("组装风力机", listeners["组装风力机"] = () => SetPartObjState(PartObjState.OnEquipt));
        EventManager.StartListening("离开组装风力机", listeners["离开组装风力机"] = () => SetPartObjState(PartObjState.Normal));
    }
    private void OnDisable()
    {
        // 取消订阅
        EventManager.StopListening("组装风力机", listeners["组装风力机"]);
        EventManager.StopListening("离开组装风力机", listeners["离开组装风力机"]);
    }

    public void SetPartObjState(PartObjState _partObjState)
    {
        switch (_partObjState)
        {
            // Values with no case leave the state unchanged.
            default:
                return;
            case PartObjState.Normal:
                partObjState = _partObjState;
                break;
            case PartObjState.OnPartDetail:
                partObjState = _partObjState;
                break;
            case PartObjState.OnEquipt:
                if (partObjState != PartObjState.HasEquipt)
                {
                    partObjState = _partObjState;
                }
                break;
            case PartObjState.Hover:
                if (partObjState != PartObjState.HasEquipt)
                {
                    partObjState = _partObjState;
                    // The timer restarts on each accepted Hover, so the half-second count in
                    // Update begins from this call.
                    HoverTime = 0;
                }
                break;
            case PartObjState.HasEquipt:
                partObjState = _partObjState;
                break;
            case PartObjState.OnIsNotDetail:
                partObjState = _partObjState;
                break;
        }
    }

    /// <summary>
    /// Sets the state directly, skipping the checks in SetPartObjState; the material follows on the
    /// next Update.
    /// </summary>
    public void SetAlreadyEquip()
    {
        partObjState = PartObjState.HasEquipt;
    }
    void OnInit()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // Reading Renderer.material gives this renderer its own material instance, and that is
        // what Normal, OnPartDetail and HasEquipt restore.
        defaultMat = meshRenderer.material;
    }

    void Start()
    {
        // Start puts any state set before the first frame back to Normal.
        partObjState = PartObjState.Normal;
    }
    private void Awake()
    {
        OnInit();
    }
    void Update()
    {
        if (partObjState == PartObjState.Hover)
        {
            HoverTime += Time.deltaTime;
            // With 0.016-second frames the total first passes 0.5 on the 32nd frame.
            if (HoverTime > 0.5f)
            {
                Debug.Log("SetHoverState:" + false.ToString());
                SetPartObjState(PartObjState.OnEquipt);
            }
        }

        switch (partObjState)
        {
            // Values with no case keep whatever material is set.
            default:
                return;
            case PartObjState.Hover:
                meshRenderer.material = highlightOutlineMat;
                break;
            case PartObjState.Normal:
                meshRenderer.material = defaultMat;
                break;
            case PartObjState.OnPartDetail:
                meshRenderer.material = defaultMat;
                break;
            case PartObjState.OnEquipt:
                meshRenderer.material = outlineMat;
                break;
            case PartObjState.HasEquipt:
                meshRenderer.material = defaultMat;
                break;
            case PartObjState.OnIsNotDetail:
                meshRenderer.material = outlineMat;
                break;
        }
    }
}
