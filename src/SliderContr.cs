/*
 * Passes a Slider's value changes on to the static SliderValueChanged event. It also updates a
 * text label with the value followed by a level suffix.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SliderContr : MonoBehaviour
{
    public Slider slider;
    // 声明一个静态事件
    public static event OnSliderValueChanged SliderValueChanged;

    // 声明一个委托类型
    public delegate void OnSliderValueChanged(float value);
    public TMP_Text text;
    void Start()
    {
        // 获取组件
        slider = GetComponent<Slider>();
        // 注册滑动条的值改变事件
        slider.onValueChanged.AddListener(OnValueChanged);
    }

    // 滑动条的值改变时触发的事件
    private void OnValueChanged(float value)
    {
        // With no subscribers, neither the label nor the event is updated.
        if (SliderValueChanged!=null)
        {
            text.text =  slider.value.ToString()+"级";
            SliderValueChanged.Invoke(value);
        }
    }
}
