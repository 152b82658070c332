/*
 * Asset type listing quiz questions, created from the Create menu entry testProblem.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName= "testProblem")]
public class TestList : ScriptableObject
{

    public List<TestSO> testSOs;
}
[System.Serializable]
public class TestSO
{
    [TextArea(2, 3)]
    public string question;

    public ChooseType rightChoose ;

    public List<ChooseOption> rightChooses;

    /// <summary>
    /// Each newly constructed question starts with four options, A to D, each with an empty
    /// description.
    /// </summary>
    public TestSO()
    {
        rightChooses = new List<ChooseOption>()
        {
            new ChooseOption(ChooseType.A,""),
            new ChooseOption(ChooseType.B,""),
            new ChooseOption(ChooseType.C,""),
            new ChooseOption(ChooseType.D,"")
        };
    }
}

/// <summary>
/// Pairs an option letter with its text.
/// </summary>
[System.Serializable]
public class ChooseOption
{
    public ChooseType chooseType;
    public string chooseDesc;
    public ChooseOption(ChooseType chooseType, string chooseDesc)
    {
        this.chooseType = chooseType;
        this.chooseDesc = chooseDesc;
    }
}
