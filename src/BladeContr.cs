using UnityEngine;

public class BladeContr : MonoBehaviour
{

    public GameObject brokenBlade;
    public GameObject normalBlade;

    /// <summary>
    /// Hides both the intact and the broken blade, used when a separate falling copy stands in for
    /// this blade.
    /// </summary>
    public void SetHide()
    {
        this.brokenBlade.SetActive(false);
        this.normalBlade.SetActive(false);
    }

    /// <summary>
    /// Exactly one of the two blade models is active after this call, never both.
    /// </summary>
    public void SetBrokenBlade(bool breakState)
    {
        if (breakState)
        {
            this.brokenBlade.SetActive(true);
            this.normalBlade.SetActive(false);
        }
        else
        {
            this.brokenBlade.SetActive(false);
            this.normalBlade.SetActive(true);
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
