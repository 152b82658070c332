using UnityEngine;

public class StructuralResponseAnalysisPanel : BasePanel
{
    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.TriggerEvent("关闭粒子效果");
        
    }
    /// <summary>
    /// Starts the rotating particle effect; OnDisable stops particles so they never outlive this
    /// panel.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        EventManager.TriggerEvent("播放速度旋转粒子效果");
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
