/*
 * Shows one question at a time from testList, filling the question text, one option slot per
 * optionInfos entry and a position counter. Next and Previous share _index and wrap around at both
 * ends. Start shows the first question, so the list must not be empty.
 */
using TMPro;
using UnityEngine;

public class TestPanel : BasePanel
{
    public TestList testList;
    public TMP_Text questionDesc;
    public TMP_Text numDescText;
    public OptionInfo[] optionInfos;
    
    int _index;

    void ShowNumberText()
    {
        // The count is shown one-based: _index 2 of 5 questions shows 3 of 5.
        numDescText.text = "第" + (_index + 1) + "/" + testList.testSOs.Count + "题";
    }
    public void SetQuestionInfoByIndex(int index)
    {
        questionDesc.text = testList.testSOs[index].question;
        for (int i = 0; i < optionInfos.Length; i++)
        {
            // This reads rightChooses[i] for every slot, so each question needs at least as many
            // choices as there are slots.
            optionInfos[i].SetOptionInfo(false, testList.testSOs[index].rightChooses[i].chooseDesc);
        }

    }
    public void Next()
    {
        // From the last question it wraps to the first: with 5 questions, index 4 goes to 0.
        if (_index + 1 >= testList.testSOs.Count)
        {
            _index = 0;
        }
        else
        {
            _index++;
        }
        SetQuestionInfoByIndex(_index);
        ShowNumberText();
    }
    public void Previous()
    {
        // From the first question it wraps to the last: index 0 goes to Count - 1.
        if (_index - 1 < 0)
        {
            _index = testList.testSOs.Count - 1 ;
        }
        else
        {
            _index--;
        }
        SetQuestionInfoByIndex(_index);
        ShowNumberText();
    }
    // Start is called before the first frame update
    void Start()
    {
        _index = 0;
        SetQuestionInfoByIndex(_index);
        ShowNumberText();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
