/*
 * Owns the UI panels and the black transition screen. A "过场UI开始" event shows the black panel at
 * full opacity, fires "粒子隧道开始" to start the tunnel, and fades the panel out over 5 seconds.
 * StartGame switches on only the default panels and hides the cover page. InRoamMode hides or
 * restores a set of objects for roaming and resets the panels when roaming ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : BaseManager<UIManager>
{
    public BasePanel[] bpanels;      //所有panel
    public BasePanel[] defaultPanel;

    public GameObject coverPage;         //远处视角时的封面

    public CanvasGroup blackPanel;

    public GameObject[] roamModeHidingObjs;

    private void OnEnable()     //启动黑幕
    {
        EventManager.StartListening("过场UI开始", CoverPanelStart);
    }
    private void OnDisable()
    {
        EventManager.StopListening("过场UI开始", CoverPanelStart);
    }

    private void CoverPanelStart()
    {
        blackPanel.gameObject.SetActive(true);
        blackPanel.alpha = 0;

        StartCoroutine(ChangeBlackPanel());
    }
    private IEnumerator ChangeBlackPanel()
    {
        float time = 0f;

        blackPanel.alpha = 1f;                              //先黑起来
        // The tunnel listener runs inside this call, before the fade loop's first frame.
        EventManager.TriggerEvent("粒子隧道开始");          //启动粒子隧道    


        while(time < 5)
        {
            // The fraction time/5 takes alpha from 1 to 0, so at 2.5 seconds alpha is 0.5.
            blackPanel.alpha = Mathf.Lerp(1, 0, time / 5);          //渐渐亮去
            time += Time.deltaTime;
            yield return null;
        }

        blackPanel.alpha = 0;
    }


    /// <summary>
    /// 开始第一个视角的UI面板
    /// </summary>
    public void StartGame()
    {
        foreach (BasePanel b in bpanels)
        {
            // Panels listed in defaultPanel but missing from bpanels are never switched on.
            if( defaultPanel.Contains(b) )
            {
                b.gameObject.SetActive(true);              //打开
            }
            else
            {
                b.gameObject.SetActive(false);              //关闭全部
            }
            
        }
        coverPage.SetActive(false);
    }

    /// <summary>
    /// 开始风力机内游览UI，关掉摄像机可以交互的UI
    /// </summary>
    public void InRoamMode(bool state)
    {
        // 当状态为true时，隐藏指定的对象
        if (state)
        {
            foreach (var obj in roamModeHidingObjs)
            {
                obj.SetActive(false);
            }
        }
        // 当状态为false时，显示指定的对象
        else
        {
            foreach (var obj in roamModeHidingObjs)
            {
                obj.SetActive(true); // 显示对象
            }
            StartGame(); // 游戏开始
        }

    }

    public void JumpScene(string sceneName)
    {
        GameManager.Instance.LoadScene(sceneName);
    }






    protected override void Awake()
    {
        base.Awake();

        // Only children that are active at Awake are collected, and each gets OnInit once here.
        bpanels = GetComponentsInChildren<BasePanel>(false);

        foreach (BasePanel b in bpanels)
        {
            b.OnInit();
        }


        blackPanel.alpha = 0f;
    }

    public void QuitGame()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {

    }


}
