/*
 * Base for panels that host switchable child panels like tabs. OnInit can zero the local position
 * and fills childPanels from active children when none are set. OnEnable subscribes one event per
 * child panel name, whose handler switches to that child, and OnDisable removes the same
 * delegates. Switching hides every other child, waits one frame, and only then shows the named
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 基础面板脚本
/// </summary>
public abstract class BasePanel : MonoBehaviour
{
    
    //是否需要调整位置，主要使用在子面板中，使用Reactive Transform需要调整位置为设置好的位置。
    public bool NeedRetargeting = true;
    /// <summary>
    /// Serves as the event name and as the exact-match key when switching.
    /// </summary>
    public string panelName;
    //面板状态
    public bool panelState;

    //第一版本的设置原因是，把当前物体关闭时，使用getcompoennt获取不到组件

    public BasePanel[] childPanels;
    // 记下每个子面板名称注册的委托，关闭时才能移除同一个实例
    private readonly Dictionary<string, UnityAction> childListeners = new Dictionary<string, UnityAction>();
    // 切换子面板，同一级面板默认删除，再进行添加面板
    public void SwitchChildPanelByName(string _panelName)
    {

        if (childPanels != null)
        {
            StartCoroutine(ActivateDeactivateObjectsCoroutine(_panelName));
        }

    }

    /// <summary>
    /// 通过先改变状态为不激活，一帧后，再对指定的进行激活实现，隐藏灰色大模板覆盖页面下方
    /// 设置反应延时导致的动画效果
    /// </summary>
    /// <param name="_panelName"></param>
    /// <returns></returns>
    IEnumerator ActivateDeactivateObjectsCoroutine(string _panelName)
    {

        foreach (BasePanel basePanel in childPanels)
        {
            if (basePanel.panelName != _panelName)
            {
                basePanel.gameObject.SetActive(false);
            }
        }
        // If no child carries the name, all children stay hidden after this point.
        yield return null;

        foreach (BasePanel basePanel in childPanels)
        {
            if (basePanel.panelName == _panelName)
            {
                basePanel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 初始化面板脚本，使用Resources快捷加载时使用
    /// </summary>
    public virtual void OnInit()
    {

        //面板打开时，位置进行重置；使用resources快捷创建时使用
        if(NeedRetargeting) transform.localPosition = Vector3.zero;

        // 获取子面板脚本
        if(childPanels == null)
        {
            // GetComponentsInChildren also searches this object, so the array includes this panel
            // itself; passing false skips inactive children.
            childPanels = GetComponentsInChildren<BasePanel>(false);
        }

    }

    protected virtual void OnEnable()
    {
        // 监听所有子面板名称的事件触发，实现可以切换选项卡的功能
        foreach (BasePanel panel in childPanels)
        {
            // foreach gives each iteration its own panel variable, so each lambda switches to its
            // own child's name.
            EventManager.StartListening(panel.panelName, childListeners[panel.panelName] = () => SwitchChildPanelByName(panel.panelName));
        }
        Debug.Log("PanelName"+panelName);

    }
    /// <summary>
    /// Removes the delegates that OnEnable stored under each child panel name.
    /// </summary>
    protected virtual void OnDisable()
    {
        // 移除所有子面板名称的事件触发，关闭物体后，不可以触发这些面板的打开
        foreach (BasePanel panel in childPanels)
        {
            EventManager.StopListening(panel.panelName, childListeners[panel.panelName]);
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
