/*
 * Checks the edge rules behind the job tests: the label parser is called directly, and the other
 * tests start the game and assert wrap-around, reverting, exclusive selection and single handling
 * through component state after each command.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on, through the example's scene.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void InflowLabelsConvertFromTheirFirstTwoCharacters()
    {
        Assert.Equal(15f, ToggleListenner.ConvertToFloat("15°"));
        // A one-character label has no two characters to take and throws; "5度" has two, but they
        // are not a number, hence FormatException.
        Assert.Throws<ArgumentException>(() => ToggleListenner.ConvertToFloat("5"));
        Assert.Throws<FormatException>(() => ToggleListenner.ConvertToFloat("5度"));
    }

    [Fact]
    public void PagesAndQuestionsWrapAtBothEnds()
    {
        StartGame();
        // Previous from page 1 wraps to page 3 and next from 3 back to 1; questions wrap the same
        // way.
        Run("click 风力机认知", "click 风力机介绍", "click 上一页");
        Assert.True(Shown("第3页") && !Shown("第1页"));
        Run("click 下一页");
        Assert.True(Shown("第1页") && !Shown("第3页"));
        Run("click 考核", "click 测试", "click 上一题");
        Assert.Equal("第3/3题", Get<TMP_Text>("题号").text);
        Assert.Equal("偏航系统", Get<TMP_Text>("选项A内容").text);
        Run("click 下一题");
        Assert.Equal("第1/3题", Get<TMP_Text>("题号").text);
    }

    [Fact]
    public void InstalledPartKeepsItsStateUntilNormal()
    {
        StartGame();
        // A card dropped on the wrong part only highlights it: Hover with the highlight material,
        // nothing equipped, no clone, and after 0.5 s back to OnEquipt.
        Run("click 风力机认知", "click 组装风力机", "drag 叶片卡片 轮毂部件");
        Assert.Equal(PartObjState.Hover, Get<PartObj>("轮毂部件").partObjState);
        Assert.Equal("高亮描边材质", Get<MeshRenderer>("轮毂部件").material.name);
        Assert.DoesNotContain(Get<WindTurbineContr>("风力机").equipPartGroupInfos, g => g.isEquipped);
        Assert.Null(GameObject.Find("叶片模型(Clone)"));
        Run("wait 0.5");
        Assert.Equal(PartObjState.OnEquipt, Get<PartObj>("轮毂部件").partObjState);

        // Once installed, the hub keeps HasEquipt through wrong drops and reopening assembly, and
        // only the intro menu sets it back to Normal.
        Run("drag 轮毂卡片 轮毂部件", "drag 塔架卡片 轮毂部件", "click 组装风力机");
        Assert.Equal(PartObjState.HasEquipt, Get<PartObj>("轮毂部件").partObjState);
        Run("click 风力机介绍");
        Assert.Equal(PartObjState.Normal, Get<PartObj>("轮毂部件").partObjState);
    }

    [Fact]
    public void MenusKeepOneGroupOpenAndOneButtonSelected()
    {
        StartGame();
        Run("click 风力机认知");
        Assert.True(Shown("风力机介绍") && !Shown("实验原理"));
        Run("click 实验");
        Assert.True(Shown("实验原理") && !Shown("风力机介绍"));
        Run("click 实验");
        Assert.False(Shown("实验原理"));
        Run("click 风力机认知");
        Assert.True(Shown("风力机介绍"));

        Run("click 海上风力机场景按钮", "click 陆地风力机场景按钮");
        var selected = new[] { "实验场景按钮", "海上风力机场景按钮", "陆地风力机场景按钮" }.Where(n => Get<BaseButtonContr>(n).onSelected);
        Assert.Equal(new[] { "陆地风力机场景按钮" }, selected);
    }

    [Fact]
    public void AccidentTurbineHandlesEachClickOnceAfterSwitching()
    {
        StartGame();
        var up = Get<Rigidbody>("上部");
        Run("click 实验", "click 实验原理", "click 常见事故选项卡", "click 基础事故", "wait 3.2");
        float once = up.velocity.magnitude;
        Assert.True(once > 1);
        // Leaving and reopening the accident tab must not make one click act twice: the released
        // part's speed must match the first run to two decimals.
        Run("click 风速选项卡", "click 常见事故选项卡", "click 基础事故", "wait 3.2");
        Assert.Equal(once, up.velocity.magnitude, 2);
    }
}
