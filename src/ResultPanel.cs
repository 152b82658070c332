using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour
{
    public GameObject resultInfoPanel;
    public Button showResultInfoButton;
    /// <summary>
    /// Registered in Awake, once per object, so repeated enables do not stack click handlers.
    /// </summary>
    private void Awake()
    {
        showResultInfoButton.onClick.AddListener(()=> {
            ShowResultInfo(true);
        });
    }
    private void OnEnable()
    {
        // Each time the panel opens, the button shows and the info panel hides.
        ShowResultInfo(false);
    }
    private void OnDisable()
    {
       
    }
    /// <summary>
    /// The button and the info panel are always in opposite states.
    /// </summary>
    void ShowResultInfo(bool isSHow)
    {
        showResultInfoButton.gameObject.SetActive(!isSHow);
        resultInfoPanel.SetActive(isSHow);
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
