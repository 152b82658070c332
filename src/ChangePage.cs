/*
 * Shows one panel at a time from the panels list and cycles forward or backward through it with
 * wraparound. currentIndex holds the shown panel; Next or Pre moves it, then ShowPanel activates
 * only that entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using static UnityEngine.Rendering.DebugUI;

/// <summary>
/// 
/// 挂载在滚动视图上
/// 
/// 用于切换总体/构造/工作原理页面，对应按键按下切换
/// 
/// </summary>
public class ChangePage : MonoBehaviour
{
    public List<GameObject> panels;
    public int currentIndex;

    // 切换到下一个面板
    public void Next()
    {
        currentIndex += 1;
        // Wraps past the end: with three panels, index 2 becomes 3 and is reset to 0.
        if (currentIndex == panels.Count)
        {
            currentIndex = 0;
        }
        ShowPanel(currentIndex);
    }

    // 切换到上一个面板
    public void Pre()
    {
        currentIndex -= 1;
        // Wraps past the start: index 0 becomes -1 and is set to the last panel.
        if (currentIndex < 0)
        {
            currentIndex = panels.Count - 1;
        }
        ShowPanel(currentIndex);
    }

    private void ShowPanel(int index)
    {
        // 只显示目标面板，隐藏其余面板
        for (int i = 0; i < panels.Count; i++)
        {
            if (i == index)
            {
                panels[i].SetActive(true);
            }
            else
            {
                panels[i].SetActive(false);
            }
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
