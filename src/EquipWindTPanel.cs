using UnityEngine;

public class EquipWindTPanel : BasePanel
{
    /// <summary>
    /// Announces leaving this panel every time it is disabled, after BasePanel's own disabling.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.TriggerEvent("离开组装风力机");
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
