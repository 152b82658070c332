/*
 * Shows one quiz option: Awake caches the Toggle and the first TMP_Text below it, so SetOptionInfo
 * must run after Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 选择题的部件
/// </summary>
public class OptionInfo : MonoBehaviour
{
    Toggle toggle;
    TMP_Text optionText;
    private void Awake()
    {
        optionText = GetComponentInChildren<TMP_Text>();
        toggle = GetComponent<Toggle>();
    }

    public void SetOptionInfo(bool isChoose ,string content)
    {
        this.toggle.isOn = isChoose;
        optionText.text = content;
    }
}
