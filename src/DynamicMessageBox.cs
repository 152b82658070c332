/*
 * Fills a title and body text from a WindTurbinePartInfo, first with the Inspector one at Start;
 * UpdateBG fits the background height to the text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 动态信息窗口，显示配件说明的补充描述
/// </summary>
public class DynamicMessageBox : MonoBehaviour
{
    public TMP_Text titleText;
    public TMP_Text messageText;
    public RectTransform backgroundRect;
    public WindTurbinePartInfo windTurbinePartInfo;

    // Start is called before the first frame update
    void Start()
    {
        ShowInfo(windTurbinePartInfo);
    }
    public void ShowInfo(WindTurbinePartInfo info)
    {
        titleText.text = info.titleName;
        messageText.text = info.desc;

    }

    void UpdateBG()
    {
        Vector2 newSize = new Vector2(backgroundRect.sizeDelta.x, messageText.preferredHeight + 20);

        // Treats position.y as the rect's center: y 300 and height 100 put the top at 350, and a
        // preferred text height of 180 gives height 200 and center 250.
        float topEdgeY = backgroundRect.position.y + backgroundRect.sizeDelta.y / 2;

        backgroundRect.sizeDelta = newSize;

        Vector3 newPos = new Vector3(backgroundRect.position.x, topEdgeY - backgroundRect.sizeDelta.y / 2, backgroundRect.position.z);
        backgroundRect.position = newPos;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
