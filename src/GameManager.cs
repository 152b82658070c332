/*
 * Holds the scene list and runs scene changes as a chain of events. LoadScene stores the target
 * name in loadTargetSceneName and fires "过场UI开始". UIManager answers with its fade and fires
 * "粒子隧道开始"; ParticleManager then runs the tunnel and fires "切换场景", which reaches SwitchScene with
 * the stored name. Each handler is kept in listeners so that OnDisable can remove the same
 * delegate it added.
 */
using RayFire;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// Describes one switchable scene: the name SwitchScene matches against, the root object it shows
/// or hides, and an optional button whose state follows that scene.
/// </summary>
[System.Serializable]
public class SceneInfo
{
    public string SceneName;    //场景名称
    public GameObject SceneObject;      //场景对应的GameObject
    public BaseButtonContr baseButton;
}

public class GameManager : BaseManager<GameManager>
{
    //各个场景集合
    public SceneInfo[] sceneInfos;

    /// <summary>
    /// Set by LoadScene and read later by the "切换场景" handler, so the scene shown is the last one
    /// requested before the tunnel ends.
    /// </summary>
    public string loadTargetSceneName; // 加载目标场景的名称


    //风力机组
    public GameObject normalWindTrubine;

    public GameObject brokenWindTrubine;

    // 记下每个事件注册的委托，OnDisable 才能移除同一个实例
    private readonly Dictionary<string, UnityAction> listeners = new Dictionary<string, UnityAction>();


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    //切换正常风力机和事故风力机
    private void SwitchWindTrubine(bool isNormal)
    {
        normalWindTrubine.SetActive(isNormal);
        brokenWindTrubine.SetActive(!isNormal);
    }


    protected override void Awake()
    {
        base.Awake();
    }

    private void OnInit()
    {
        LoadScene("实验场景");  //实验场景
    }

    private void OnEnable()
    {
        // The dictionary indexer overwrites any earlier entry, so re-enabling replaces the stored
        // delegate instead of failing on a duplicate key.
        EventManager.StartListening("游戏开始", listeners["游戏开始"] = () => LoadScene("实验场景"));                  //实验场景

        EventManager.StartListening("实验场景", listeners["实验场景"] = () => LoadScene("实验场景"));

        EventManager.StartListening("海上风力机场景", listeners["海上风力机场景"] = () => LoadScene("海上风力机场景"));

        EventManager.StartListening("陆地风力机场景", listeners["陆地风力机场景"] = () => LoadScene("陆地风力机场景"));

        EventManager.StartListening("切换场景", listeners["切换场景"] = () => SwitchScene(loadTargetSceneName));

        EventManager.StartListening("切换正常风力机", listeners["切换正常风力机"] = () => SwitchWindTrubine(true));

        EventManager.StartListening("切换事故风力机", listeners["切换事故风力机"] = () => SwitchWindTrubine(false));

    }

    private void OnDisable()
    {
        EventManager.StopListening("游戏开始", listeners["游戏开始"]);                  //实验场景

        EventManager.StopListening("实验场景", listeners["实验场景"]);

        EventManager.StopListening("海上风力机场景", listeners["海上风力机场景"]);

        EventManager.StopListening("陆地风力机场景", listeners["陆地风力机场景"]);

        EventManager.StopListening("切换场景", listeners["切换场景"]);

        EventManager.StopListening("切换正常风力机", listeners["切换正常风力机"]);

        EventManager.StopListening("切换事故风力机", listeners["切换事故风力机"]);
    }

    public void LoadScene(string sceneName)
    {
        // Loading the experiment scene resets the UI to its default panels before the transition
        // starts.
        if (sceneName == "实验场景")
        {
            UIManager.Instance.StartGame();
        }

        loadTargetSceneName = sceneName;

        if (sceneName == "陆地风力机场景")
        {

            UIManager.Instance.InRoamMode(true);

        }

        EventManager.TriggerEvent("过场UI开始");        //启动过场UI
    }

    public void SwitchScene(string sceneName)
    {
        // Every entry whose name matches is shown and its button set on; all others are hidden and
        // their buttons set off, so an unknown name hides every scene.
        foreach (SceneInfo sceneInfo in sceneInfos)
        {
            if (sceneInfo.SceneName == sceneName)
            {
                sceneInfo.SceneObject.SetActive(true);
                if (sceneInfo.baseButton != null)
                {
                    sceneInfo.baseButton.SetState(true);
                }

                // Entering the land scene hides the roam-mode objects. Returning to the experiment
                // scene shows them again and resets the panels through UIManager.
                if (sceneName == "陆地风力机场景")
                {
                    UIManager.Instance.InRoamMode(true);
                }

                if (sceneName == "实验场景")
                {
                    UIManager.Instance.InRoamMode(false);
                }

            }
            else
            {
                sceneInfo.SceneObject.SetActive(false);
                
                if (sceneInfo.baseButton != null)
                {
                    sceneInfo.baseButton.SetState(false);
                }
            }
        }
    }

    private void StartGame()
    {
        UIManager.Instance.StartGame();
    }


}
