/*
 * On Start, this hooks every Toggle under the ToggleGroup on this object. When a toggle turns on,
 * the first two characters of its child Text label are parsed as a float. That number is then sent
 * through the static onToggleValueChanged event.
 */
using System ;
using UnityEngine;
using UnityEngine.UI;

public class ToggleListenner : MonoBehaviour
{
    private Toggle  toggle;
    public ToggleGroup toggleGroup;
    // 声明一个静态事件
    public static event ToggleListennerListener onToggleValueChanged;

    // 声明一个委托类型
    public delegate void ToggleListennerListener(float value);

    void Start()
    {
        // This replaces any group set in the inspector with the one on this object.
        toggleGroup = GetComponent<ToggleGroup>();
        Toggle[] toggles = toggleGroup.GetComponentsInChildren<Toggle>();
        foreach (var toggle in toggles)
        {
            // The lambda ignores isOn and passes the toggle it captured; each pass gets its own
            // toggle.
            toggle.onValueChanged.AddListener((isOn) => OnToggleChanged(toggle));
        }

    }
    void OnToggleChanged(Toggle  changedToggle)
    {
        // A toggle turning off is ignored, so in a group only the newly selected toggle raises the
        // event.
        if (changedToggle.isOn)
        {
            // 这个 Toggle 是选中的 Toggle
            onToggleValueChanged(ConvertToFloat(changedToggle.transform.GetComponentInChildren<Text>().text));
            Debug.Log("Active Toggle: " + changedToggle.name);
        }
    }
    /// <summary>
    /// For example "12abc" gives "12" and returns 12. It throws FormatException if the two
    /// characters do not parse, and ArgumentException for text shorter than two.
    /// </summary>
    public static float ConvertToFloat(string text)
    {
        if (text.Length >= 2)
        {
            string firstTwoChars = text.Substring(0, 2);
            float result;
            if (float.TryParse(firstTwoChars, out result))
            {
                return result;
            }
            else
            {
                throw new FormatException("前两个字符无法转换成浮点数");
            }
        }
        else
        {
            throw new ArgumentException("字符串长度小于2，无法获取前两位字符");
        }
    }
    void Update()
    {
        
    }
}
