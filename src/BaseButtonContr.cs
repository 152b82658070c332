/*
 * Drives a UI button's selected look and wires its clicks. Awake caches the Button and Image on
 * this object, shows the normal state, then adds click listeners: one raises the event named in
 * eventName when a name is set, and one reports the click to a BaseButtonGroup on this object or a
 * parent. That group then calls SetState on each of its buttons. SetState swaps the background
 * sprite when the Image already has one and otherwise tints its color, and shows the icon only
 * while selected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮基础脚本
/// </summary>
public class BaseButtonContr : MonoBehaviour
{

    Image image;
    [HideInInspector]
    public Button btn;

    public string eventName;
    public Image icon;
    public Sprite normalIcon;
    public Sprite selectedIcon;

    public Sprite normalBG;
    public Sprite selectedBG;
    public Color normalColor;
    public Color selectedColor;
    /// <summary>
    /// Mirrors the last SetState call; BaseButtonGroup reads it on disable to remember which button
    /// was selected.
    /// </summary>
    public bool onSelected;
    private BaseButtonGroup baseButtonGroup;

    public void SetState(bool isSelected)
    {

        onSelected = isSelected;
        if (isSelected)
        {
            if (image.sprite != null)
            {
                image.sprite = selectedBG;
            }
            else
            {
                image.color = selectedColor;
            }

            if (icon != null)
            {
                icon.gameObject.SetActive(true);
            }
        }
        else
        {
            try
            {
                if (image.sprite != null)
                {
                    image.sprite = normalBG;
                }
                else
                {
                    image.color = normalColor;
                }
            }
            catch (System.Exception e )
            {

                Debug.LogError(e.ToString()+"----------" + gameObject.name);
            }
          

            if (icon != null)
            {
                icon.gameObject.SetActive(false);
            }
        }
    }

    private void Awake()
    {
        OnInit();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnInit()
    {

        btn = GetComponent<Button>();
        image = GetComponent<Image>();
        // Must follow the caching above, since SetState reads image; it runs before any listener
        // is added.
        SetState(false);
        if (eventName != "")
        {
            btn.onClick.AddListener(() => EventManager.TriggerEvent(eventName));
        }


        baseButtonGroup = GetComponentInParent<BaseButtonGroup>();
        if (baseButtonGroup != null)
        {
            btn.onClick.AddListener(() => baseButtonGroup.ButtonClicked(this));
        }


    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
