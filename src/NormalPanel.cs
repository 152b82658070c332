using UnityEngine;

public class NormalPanel : BasePanel
{
    /// <summary>
    /// Defers only to BasePanel initialisation.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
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
