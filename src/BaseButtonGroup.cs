/*
 * Keeps one selected button among the BaseButtonContr components under this object. Start collects
 * them and deselects each. Every button's click calls ButtonClicked, which selects that button by
 * reference and deselects the rest. OnDisable remembers the selected one, if any, and OnEnable
 * selects it again.
 */
using UnityEngine;

public class BaseButtonGroup : MonoBehaviour
{

    /// <summary>
    /// Starts empty so OnDisable and ButtonClicked do nothing before Start has filled it.
    /// </summary>
    BaseButtonContr[] buttonStateContrs = new BaseButtonContr[0];

    BaseButtonContr currentContr;
    public  string defalutButton;
    

    void Init()
    {
        buttonStateContrs = GetComponentsInChildren<BaseButtonContr>();
        foreach (var button in buttonStateContrs)
        {
            button.SetState(false);
        }
    }

    private void OnDisable()
    {
        foreach (var button in buttonStateContrs)
        {
            if (button.onSelected)
            {
                currentContr = button;
            }
        }
    }
    private void OnEnable()
    {
        if (currentContr != null)
        {
            currentContr.SetState(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void ButtonClicked(BaseButtonContr _baseButtonContr)
    {

        foreach (var button in buttonStateContrs)
        {
            if(_baseButtonContr == button)
            {
                button.SetState(true);
            }
            else
            {
                button.SetState(false);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
