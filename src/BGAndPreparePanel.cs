using UnityEngine;

public class BGAndPreparePanel : BasePanel
{
    public override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// Raises the leave event every time this panel is hidden, after BasePanel has handled its own
    /// disabling.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.TriggerEvent("离开风力机介绍");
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
