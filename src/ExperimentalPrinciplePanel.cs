/*
 * While this panel is active it plays a particle effect and listens for five named events. One of
 * them switches the scene to the accident turbine and the other four switch it back to the normal
 * one. On disable it stops the effect, restores the normal turbine and removes the same listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class ExperimentalPrinciplePanel : BasePanel
{
    private UnityAction accidentAction;
    private UnityAction normalAction;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The delegates are built once and kept, so OnDisable passes StopListening the very
        // instances that OnEnable registered.
        if (accidentAction == null)
        {
            accidentAction = () => { SwitchAccident(true); };
        }
        if (normalAction == null)
        {
            normalAction = () => { SwitchAccident(false); };
        }
        EventManager.TriggerEvent("播放速度粒子效果");
        EventManager.StartListening("常见事故", accidentAction);
        EventManager.StartListening("来流攻角", normalAction);
        EventManager.StartListening("风速", normalAction);
        EventManager.StartListening("材料", normalAction);
        EventManager.StartListening("叶片类型", normalAction);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.TriggerEvent("关闭粒子效果");
        // Restoring the normal turbine here means an accident view chosen on this panel does not
        // stay after leaving it.
        EventManager.TriggerEvent("切换正常风力机");
        EventManager.StopListening("常见事故", accidentAction);
        EventManager.StopListening("来流攻角", normalAction);
        EventManager.StopListening("风速", normalAction);
        EventManager.StopListening("材料", normalAction);
        EventManager.StopListening("叶片类型", normalAction);
    }
    public void SwitchAccident(bool accident)
    {
        if (accident)
        {
            EventManager.TriggerEvent("切换事故风力机");
        }
        else
        {
            EventManager.TriggerEvent("切换正常风力机");
        }
    }
    public override void OnInit()
    {
        base.OnInit();
    }
}
