/*
 * Drives the Bloom override of a URP Volume through a two-stage flash: a 0.5-second ramp to
 * intensity 10 and threshold 0, then straight into a 3-second ramp back to the starting values.
 * The flash starts on the "过曝场景" event from EventManager or when Space is released. When the first
 * coroutine finishes it calls OnOverExposureSet, which starts the recovery, and the recovery ends
 * by logging a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class BloomController : MonoBehaviour
{
    public Volume volume;                               //URP 体积组件

    private Bloom bloom;

    private float initialIntensity = 1f;                //初始HDR效果强度
    private float initialThreshold = 1f;                //初始HDR效果范围


    private void OnEnable()
    {
        EventManager.StartListening("过曝场景", StartOverExposure);
    }
    private void OnDisable()
    {
        EventManager.StopListening("过曝场景", StartOverExposure);
    }

    /// <summary>
    /// The initial values 1 and 1 are written only when the profile holds a Bloom override; both
    /// coroutines write through this field.
    /// </summary>
    void Start()
    {
        // 从体积组件中探查Bloom
        if (volume.profile.TryGet(out bloom))
        {
            // 设置初始值
            bloom.intensity.value = initialIntensity;
            bloom.threshold.value = initialThreshold;
        }
    }

     void Update()
    {
        // 过曝
        if (Input.GetKeyUp(KeyCode.Space))
        {
            StartOverExposure();
        }
    }

    public void StartOverExposure()
    {
        // 开始Bloom过曝
        StartCoroutine(AdjustBloomForOverExposure());
    }
    /// <summary>
    /// 开始Bloom恢复
    /// </summary>
    public void StartRecoverExposure()
    {
        // 开始Bloom过曝恢复
        StartCoroutine(AdjustBloomForRecoverExposure());
    }


    private IEnumerator AdjustBloomForOverExposure()
    {
        float time = 0;
        // 逐步升高亮度并把阈值降为0
        // 这是过曝的情况
        while (time < 0.5f)
        {
            // The Lerp fraction runs from 0 toward 1 over half a second, so at time 0.25 intensity
            // is 5.5 and threshold is 0.5.
            bloom.intensity.value = Mathf.Lerp(initialIntensity, 10f, time / 0.5f); // 最大亮度
            bloom.threshold.value = Mathf.Lerp(initialThreshold, 0f, time / 0.5f); // 阈值为0

            time += Time.deltaTime;
            yield return null;
        }
        // 过曝的最终值
        bloom.intensity.value = 10;
        // The loop exits once time passes 0.5, and its last step used a fraction below 1, so the
        // exact end values are written here.
        bloom.threshold.value = 0;

        // 在亮度设置好后立即开始恢复
        OnOverExposureSet();
    }

    private IEnumerator AdjustBloomForRecoverExposure()
    {
        float time = 0;

        // 逐步恢复到初始状态
        while (time < 3f)
        {
            // Lerp 从10降到初始亮度，从0升到初始阈值
            bloom.intensity.value = Mathf.Lerp(10f, initialIntensity, time / 3f);
            bloom.threshold.value = Mathf.Lerp(0f, initialThreshold, time / 3f);

            time += Time.deltaTime;
            yield return null;
        }

        // 确保亮度和阈值恢复到初始值
        bloom.intensity.value = initialIntensity;
        bloom.threshold.value = initialThreshold;



        // 在亮度恢复后触发恢复完成事件
        OnExposureRecovered();
    }

    private void OnOverExposureSet()
    {
        // 这个函数会在过曝亮度设置完成后被调用
        Debug.Log("Over exposure has been set.");

        StartRecoverExposure();
    }

    private void OnExposureRecovered()
    {
        // 这个函数会在恢复到初始亮度后被调用
        Debug.Log("Exposure has been recovered.");
    }



}
