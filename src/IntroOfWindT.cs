/*
 * On enable, a listener is registered for each part entry in windTurbineContr under that part's
 * titleName, and it shows that part's info in the message box. The listeners are kept in
 * partListeners so that OnDisable can remove exactly those delegates and empty the list. Because
 * of this, turning the object off and on again does not stack duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IntroOfWindT : MonoBehaviour
{
    public WindTurbineContr windTurbineContr;
    public DynamicMessageBox dynamicMessageBox;
    private readonly List<KeyValuePair<string, UnityAction>> partListeners = new List<KeyValuePair<string, UnityAction>>();
    private void OnEnable()
    {
        foreach (var windTurbinePartInfo in windTurbineContr.windTurbinePartInfos)
        {
            // The foreach variable is new on each pass, so each listener shows its own part's
            // title.
            UnityAction listener = () => { 
                
                ShowInfo(windTurbinePartInfo.titleName); };
            partListeners.Add(new KeyValuePair<string, UnityAction>(windTurbinePartInfo.titleName, listener));
            EventManager.StartListening(windTurbinePartInfo.titleName, listener);
        }
    }
    void ShowInfo(string message)
    {
        // The title is used as the key for the info lookup.
        dynamicMessageBox.ShowInfo(windTurbineContr.GetWTPartInfo(message));
    }
    private void OnDisable()
    {
        foreach (var partListener in partListeners)
        {
            EventManager.StopListening(partListener.Key, partListener.Value);
        }
        partListeners.Clear();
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
