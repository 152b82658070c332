/*
 * Runs three particle effects driven by EventManager events, a slider and a toggle: a wind-speed
 * stream (speedP), a set of rotor particles (rotatePs) and a tunnel (throughP). Awake hides the
 * stream and rotor particles and builds two seven-key gradients from the inspector colours. Slider
 * changes set the stream's simulation speed and blend each rotor system's colour between those
 * gradients, while toggle changes move the stream to a new angle. The tunnel coroutine drives the
 * scene switch: after 8 seconds it fires the scene-change and over-exposure events, then restores
 * the tunnel and fires the camera reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public ParticleSystem speedP;        // 粒子系统的引用

    public ParticleSystem[] rotatePs;       // 特殊场景下播放的粒子


    /// <summary>
    /// Angle in degrees about the emitter's Y axis, used whenever a stream is started; toggle
    /// changes pass their own angle instead.
    /// </summary>
    public float angle = 15;

    public ParticleSystem throughP;

    private int playParticleCount;

    /// <summary>
    /// In SetSpeedPPos, lifeTime becomes the stream's start lifetime and length sets its distance
    /// from the first rotor emitter.
    /// </summary>
    [Header("风量粒子特效属性")]
    public float lifeTime = 50f;
    public float length = 300f;
    

    ParticleSystem.MainModule effectParticleMain;
    /// <summary>
    /// Seven colours each for the start and end gradients, keyed in order at 0, 0.14, 0.28 and so
    /// on up to 0.84.
    /// </summary>
    [Header("ColorStart")]
    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
    public Color color5;
    public Color color6;
    public Color color7;

    [Header("ColorEnd")]
    public Color color8;
    public Color color9;
    public Color color10;
    public Color color11;
    public Color color12;
    public Color color13;
    public Color color14;

    Gradient gradientStart = new Gradient();
    Gradient gradientEnd = new Gradient();


    private void PlaySpeedParticle()
    {

        speedP.gameObject.SetActive(true);
        speedP.Play();
        SetSpeedPPos(angle);
    }
    private void PlaySpeedAndRotateParticle()
    {
        speedP.gameObject.SetActive(true);
        speedP.Play();
        foreach (ParticleSystem rotateP in rotatePs)
        {
            rotateP.gameObject.SetActive(true);
            rotateP.Play();
        }

        // Starting the rotor particles resets their colour to the start gradient, whatever the
        // slider last set.
        UpdateParticleSystemsColor(0);       //速度重置为0
        SetSpeedPPos(angle);
    }
    private void StopPlayParticle()
    {
        speedP.Stop();
        speedP.gameObject.SetActive(false);
        foreach (ParticleSystem rotateP in rotatePs)
        {
            rotateP.Stop();
            rotateP.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the stream length units out from rotatePs[0], along that emitter's forward direction
    /// turned _angle degrees about its Y axis, and aims it back at the emitter. With angle 15 and
    /// length 300 it sits 300 units away, 15 degrees off the emitter's forward. rotatePs needs at
    /// least one entry.
    /// </summary>
    private void SetSpeedPPos(float _angle)     //设置风速粒子特效的位置
    {
        Debug.Log("来流攻角：" + _angle);
        ParticleSystem.MainModule speedMain = speedP.main;
        
        Quaternion emitterRotation = rotatePs[0].transform.rotation;

        Quaternion angleRotation = Quaternion.Euler(0, _angle, 0);

        // The emitter's rotation is applied once, to its local forward turned by the angle.
        Vector3 newposition = rotatePs[0].transform.position + emitterRotation * angleRotation * Vector3.forward * length;

        speedP.transform.position = newposition;

        speedP.transform.LookAt(rotatePs[0].transform);

        speedMain.startLifetime = lifeTime;
    }

    private void OnEnable()
    {
        SliderContr.SliderValueChanged += SetSpeed;

        ToggleListenner.onToggleValueChanged += SetSpeedPPos;
        EventManager.StartListening("播放速度旋转粒子效果", PlaySpeedAndRotateParticle);

        EventManager.StartListening("播放速度粒子效果", PlaySpeedParticle);

        EventManager.StartListening("关闭粒子效果", StopPlayParticle);

        EventManager.StartListening("粒子隧道开始", PlayThroughParticle);

    }
    /// <summary>
    /// Slider values are scaled by 0.1 for the colour blend, so 5 gives a halfway blend, and any
    /// value of 10 or more gives the end gradient because the lerps clamp.
    /// </summary>
    private void SetSpeed(float value)
    {
        ParticleSystem.MainModule speedMain = speedP.main;
        speedMain.simulationSpeed = value;


        UpdateParticleSystemsColor(value * 0.1f);
    }


    private void OnDisable()
    {
        EventManager.StopListening("播放速度旋转粒子效果", PlaySpeedAndRotateParticle);

        EventManager.StopListening("播放速度粒子效果", PlaySpeedParticle);

        EventManager.StopListening("关闭粒子效果", StopPlayParticle);

        EventManager.StopListening("粒子隧道开始", PlayThroughParticle);

        SliderContr.SliderValueChanged -= SetSpeed;

        ToggleListenner.onToggleValueChanged -= SetSpeedPPos;
    }

    private void PlayThroughParticle()
    {
        throughP.gameObject.SetActive(true);
        throughP.Play();

        StartCoroutine(AdjustForTroughParticle());

    }

    private IEnumerator AdjustForTroughParticle()
    {
        ParticleSystem.MainModule throughMain = throughP.main;

        float currentSpeed = throughMain.simulationSpeed;

        // The tunnel runs 5 faster than its current speed, and the speed is put back when it stops.
        float targetspeed = currentSpeed + 5;

        float time = 0;

        // Writes the raised speed every frame for 8 seconds before handing over to the scene
        // change.
        while (time < 8)
        {
            throughMain.simulationSpeed = targetspeed;
            time += Time.deltaTime;
            yield return null;
        }
        //切换场景并触发过曝
        EventManager.TriggerEvent("切换场景");

        // UnityEvent listeners run synchronously inside TriggerEvent, so the new scene is already
        // shown when the bloom flash begins.
        EventManager.TriggerEvent("过曝场景");

        // 等待2秒
        yield return new WaitForSeconds(2);

        // 关闭粒子系统
        throughP.Stop();
        throughMain.simulationSpeed = currentSpeed;
        throughP.gameObject.SetActive(false);
        // Fired after the 2-second wait, so the camera scripts return to their start poses once
        // the tunnel is hidden.
        EventManager.TriggerEvent("摄像头归位");
    }

    void Awake()
    {
        // Falls back to a scene object named "ParticleLine" when no stream is assigned.
        if (speedP == null) {
            speedP = GameObject.Find("ParticleLine").GetComponent<ParticleSystem>();
        }


        speedP.gameObject.SetActive(false);

        foreach (ParticleSystem rotateP in rotatePs)
        {
            rotateP.gameObject.SetActive(false);
        }



        gradientStart.SetKeys(
            new GradientColorKey[]
            {
            new GradientColorKey(color1, 0.0f),
            new GradientColorKey(color2, 0.14f),
            new GradientColorKey(color3, 0.28f),
            new GradientColorKey(color4, 0.42f),
            new GradientColorKey(color5, 0.56f),
            new GradientColorKey(color6, 0.7f),
            new GradientColorKey(color7, 0.84f),
            },
            new GradientAlphaKey[]
            {
            new GradientAlphaKey(1.0f, 0.0f),
            new GradientAlphaKey(1.0f, 1.0f),
            }
        );

        gradientEnd.SetKeys(
        new GradientColorKey[]
        {
            new GradientColorKey(color8, 0.0f),
            new GradientColorKey(color9, 0.14f),
            new GradientColorKey(color10, 0.28f),
            new GradientColorKey(color11, 0.42f),
            new GradientColorKey(color12, 0.56f),
            new GradientColorKey(color13, 0.7f),
            new GradientColorKey(color14, 0.84f),
        },
        new GradientAlphaKey[]
        {
            new GradientAlphaKey(1.0f, 0.0f),
            new GradientAlphaKey(1.0f, 1.0f),
        });


    }

    // Start is called before the first frame update
    void Start()
    {

    }
    /// <summary>
    /// Gives each rotor system i a two-key gradient built from keys i and i + 1 of the blended
    /// start and end gradients, with the last system reusing its own key. rotatePs may hold at most
    /// seven systems, one for each key.
    /// </summary>
    public void UpdateParticleSystemsColor(float blendFactor)
    {
        int keyNumber = rotatePs.Length;

        for (int i = 0; i < keyNumber; i++)
        {
            ParticleSystem.ColorOverLifetimeModule overLifetime = rotatePs[i].colorOverLifetime;
            overLifetime.enabled = true;
            Gradient overLifetimeGradient = new Gradient();

            overLifetimeGradient.SetKeys(
                InterpolateGradientColorKeys(gradientStart.colorKeys, gradientEnd.colorKeys, blendFactor, i),
            InterpolateGradientAlphaKeys(gradientStart.alphaKeys, gradientEnd.alphaKeys, blendFactor));

            overLifetime.color = new ParticleSystem.MinMaxGradient(overLifetimeGradient);
        }

    }

    GradientColorKey[] InterpolateGradientColorKeys(GradientColorKey[] startKeys, GradientColorKey[] endKeys, float factor, int Key)
    {
        GradientColorKey[] resultKeys = new GradientColorKey[2];

        // For example, with Key 2 and factor 0.5 the first colour is halfway between color3 and
        // color10, and the second is halfway between color4 and color11 and placed at time 0.8.
        Color startColor = Color.Lerp(startKeys[Key].color, endKeys[Key].color, factor);
        int nextKey = Key;
        if (Key + 1 < startKeys.Length)
        {
            nextKey = Key + 1;
        }
        Color endColor = Color.Lerp(startKeys[nextKey].color, endKeys[nextKey].color, factor);

        resultKeys[0] = new GradientColorKey(startColor, 0.0f);
        resultKeys[1] = new GradientColorKey(endColor, 0.8f);

        return resultKeys;
    }


    GradientAlphaKey[] InterpolateGradientAlphaKeys(GradientAlphaKey[] startKeys, GradientAlphaKey[] endKeys, float factor)
    {
        // Keys are paired by index and keep the start gradient's times; both gradients have alpha
        // 1 at each end, so the result is fully opaque.
        GradientAlphaKey[] resultKeys = new GradientAlphaKey[startKeys.Length];

        for (int i = 0; i < startKeys.Length; i++)
        {
            float alpha = Mathf.Lerp(startKeys[i].alpha, endKeys[i].alpha, factor);
            resultKeys[i] = new GradientAlphaKey(alpha, startKeys[i].time);
        }

        return resultKeys;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("k"))
        {
            EventManager.TriggerEvent("PlayParticle");
        }
    }

}
