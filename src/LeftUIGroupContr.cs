/*
 * Runs a menu of main buttons that each open a drop-down of sub-buttons. Start hides every
 * drop-down and hooks each main button to ShowButtonInfo with its group name. ShowButtonInfo
 * closes all groups first and then toggles the clicked one, so at most one drop-down is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 用于控制左侧的功能按钮
/// </summary>
public class LeftUIGroupContr : MonoBehaviour
{
    public List<ButtonGroup> buttonGroups;
    void Start()
    {
        InitButton();
    }

    private void ShowButtonInfo(string name)
    {
        CloseAllDropDownButtons();
        foreach (var buttonGroup in buttonGroups)
        {
            if (buttonGroup.btnName == name)
            {
                // isOpen still holds the state from before this click, since the close above only
                // hides buttons: clicking an open group leaves it closed, and clicking a closed
                // one opens it and selects its main button.
                if (buttonGroup.isOpen)
                {
                    buttonGroup.isOpen = false;
                    buttonGroup.btnNormal.GetComponent<BaseButtonContr>().SetState(false);
                }
                else
                {
                    buttonGroup.isOpen = true;
                    foreach (var btn in buttonGroup.buttons)
                    {
                        btn.gameObject.SetActive(true);
                    }
                    buttonGroup.btnNormal.GetComponent<BaseButtonContr>().SetState(true);
                }
            }
            else
                buttonGroup.isOpen = false;
        }
    }

    private void CloseAllDropDownButtons()
    {
        foreach (ButtonGroup buttonGroup in buttonGroups)
        {
            buttonGroup.btnNormal.GetComponent<BaseButtonContr>().SetState(false);
            foreach (var btn in buttonGroup.buttons)
            {
                btn.gameObject.SetActive(false);
            }
        }
    }

    // 初始化所有按钮的事件
    private void InitButton()
    {
        CloseAllDropDownButtons();
        foreach (ButtonGroup btnG in buttonGroups)
        {
            btnG.btnNormal.onClick.AddListener(() => ShowButtonInfo(btnG.btnName));

        }

    }
}

/// <summary>
/// Inspector data for one group; btnNormal must carry a BaseButtonContr, since its state is set
/// through GetComponent.
/// </summary>
[System.Serializable]
public class ButtonGroup
{
    public string btnName;
    public bool isOpen;
    public Button btnNormal;
    public List<Button> buttons;

}
